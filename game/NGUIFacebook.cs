/*
 * Wraps the Prime31 Facebook and FacebookAndroid calls into a login flow and social helpers. Init
 * calls FacebookAndroid.init, and 30 seconds later Update either logs in with read permissions or
 * treats the valid session as logged in. LoginSuccess, which is also subscribed to the listener's
 * login event, requests the user's id and name. That handler loads the photo, checks publish
 * permissions and fetches the app access token, and the token handler ends the flow by firing the
 * finished-init delegate. Each step refreshes m_fTimeOutTime; Update fires the timeout delegate
 * and removes the component after 30 seconds without progress. Friends, scores and photos are
 * fetched on request into m_dicFriends and reported through the other delegates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Prime31;
using SimpleJSON;
using System.IO;

public class NGUIFacebook : MonoBehaviour
{
	private string m_strUserID = string.Empty;
	private string m_strUserName = string.Empty;
	/// <summary>
	/// Stays "0" until a score entry for m_strAppID is found.
	/// </summary>
	private string m_strUserScore = "0";
	
	/// <summary>
	/// Keyed by friend id. It is cleared on each friends reply and filled by that handler or by the
	/// score handler, and Add throws if the same id arrives twice.
	/// </summary>
	private Dictionary< string, FriendsInfo > m_dicFriends = new Dictionary< string, FriendsInfo >();
	/// <summary>
	/// lFriendCount counts friends that have the app; lLoadedFriendCount counts score replies, and
	/// completion fires when it reaches lFriendCount.
	/// </summary>
	private long lFriendCount;
	private long lLoadedFriendCount;
	/// <summary>
	/// Kept from GetFriendInfo so that the asynchronous friends handler can read it.
	/// </summary>
	private bool bSameAppFriend;
	
	/// <summary>
	/// Becomes true only through LoginSuccess(true); a failed call leaves it false, so a later
	/// success still runs.
	/// </summary>
	private bool m_bRunLoginSuccess = false;
	/// <summary>
	/// These drive the single 30-second wait after Init; while m_bInitStart is true, the timeout
	/// check in Update is skipped.
	/// </summary>
	private bool m_bInitStart = false;
	private float m_fLoginStartTime = 0.0f;
	
	/// <summary>
	/// Set when the user request is sent and cleared when the app access token arrives;
	/// m_fTimeOutTime holds the time of the last progress.
	/// </summary>
	private bool m_bTimeOutStart = false;
	private float m_fTimeOutTime = 0.0f;
	
	private bool _canUserUseFacebookComposer;
	private bool _hasPublishPermission;
	private bool _hasPublishActions;
	
	public string m_strAppID = "YOUR_FACEBOOK_APP_ID";
	public string m_strSecretCode = "YOUR_FACEBOOK_APP_SECRET";
	
	public Texture2D m_ttPhotoDefault;
	
	public NGUIText m_text;
	/// <summary>
	/// Set only by the first Start; Get returns null before then, and a second component does not
	/// replace it.
	/// </summary>
	private static NGUIFacebook m_Instance;
	
	public FacebookEventListener m_facebookEventListener;

	public UITexture m_utUserPhotoUI;
	
	public bool m_bManageFriendLists = false;
	public bool m_bUseFacebookScore = false;
	private Texture2D m_ttUserPhoto;
	
	//Save File name.
	public static string screenshotFilename ="tempScreenshotFileName";
    /// <summary>
    /// Every delegate call is wrapped in try with an empty catch, so an unassigned delegate or a
    /// throwing handler is silently ignored.
    /// </summary>
    public NGUIFacebookStateDelegate OnFacebookStateMethod;
    public NGUIFacebookFinishedInitDelegate OnFacebookFinishedInitMethod;
    public NGUIFacebookLoadScoreFinishedDelegate OnFacebookLoadScoreFinishedMethod;
    public NGUIFacebookFinishedLoadinfFriendInfoDelegate OnFacebookFinishedLoadingFriendInfoMethod;
    public NGUIFacebookFinishedPhotoLoadingDelegate OnFacebookFinishedPhotoLoadingMethod;
    public NGUIFacebookLoadingFriendsCountDelegate OnFacebookLoadingFriendsMethod;
    public NGUIFacebookTimeOutDelegate OnFacebookTimeOutMethod;
	public static NGUIFacebook Get() 
	{
		return m_Instance; 
	}
	// Use this for initialization
	void Start () 
	{
		// Every instance subscribes, even one that does not become m_Instance; OnDestroy removes
		// the subscription, including on the timeout path.
		m_facebookEventListener.OnFacebookLoginMethod += LoginSuccess;
		if (m_Instance == null)
		{
			m_Instance = this;
		}
	}
	
	void OnDestroy()
	{
		m_facebookEventListener.OnFacebookLoginMethod -= LoginSuccess;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( m_bInitStart )
		{
			// Runs once, 30 seconds after Init, whatever happened in between. A valid session goes
			// to LoginSuccess, which returns at once if the listener already completed the login.
			if( ( Time.time - m_fLoginStartTime ) > 30.0f )
			{
				if( false == IsSessionValid() )
				{
					LoginWithReadPermissions();
					m_bInitStart = false;
				}
				else
				{
					LoginSuccess(true);
					m_bInitStart = false;
				}
			} 
		}
		else
		{
			if( m_bTimeOutStart )
			{
				// Every handler refreshes m_fTimeOutTime. If 30 seconds pass with no reply while the
				// login flow runs, the timeout delegate fires and this component is removed.
				if( ( Time.time - m_fTimeOutTime ) > 30.0f )
				{
                    try
                    {
                        OnFacebookTimeOutMethod();
                    }
                    catch
                    {
                    }
                    // Destroy(this) removes only this component and stops its coroutines; the
                    // GameObject stays.
                    Destroy(this);                    
				}
			}							
		}
	}
	//Facebook Init.
	
	public void Init()
	{
        try
        {
            OnFacebookStateMethod(m_text.GetText(0));            
        }
        catch
        {
        }
		InitFacebook();
		
		// The wait clock starts after InitFacebook has been called.
		m_fLoginStartTime = Time.time;
		m_bInitStart = true;
	}
	//Facebook logout
	public void LogOut()
	{
		FacebookAndroid.logout();
	}
	
	private void LoginSuccess( bool bSuccess )
	{
		// Runs only once after a successful login, whether it is triggered by the listener or by
		// the Update fallback.
		if( m_bRunLoginSuccess )
		return;
		
		m_bRunLoginSuccess = bSuccess;
		
		if( bSuccess )
		{
            try
            {
                OnFacebookStateMethod(m_text.GetText(1));
            }
            catch
            {
            }
			GetUserIDName();
		}
		else
		{
			if( false == IsSessionValid() )
			{
			}
		}
	}
	//Get users High Score From Leaderboard.
	public void GetUserScore( string strID )
	{
		// The reply goes to completionGetScoreHandler, which keeps the entry whose application id
		// equals m_strAppID.
		Facebook.instance.getScores( strID, completionGetScoreHandler );
	}
	//Post Score to High Score.
	public void SetUserScore( string strID, int nScore )
	{
		Facebook.instance.postScore(strID, nScore, completionHandler);
	}
	//Get FriendList Info -- ex: ID, name ...
	//bSame -- true : Friends from the same app
	//         false: All of Friends
	public void GetFriendInfo( bool bSameApp )
	{
		// Refreshes the progress time; it matters only while m_bTimeOutStart is set.
		m_fTimeOutTime = Time.time;
		bSameAppFriend = bSameApp;
		// The installed field is requested so that the handler can tell which friends have the
		// app.
		Facebook.instance.get("me/friends?fields=name,id,installed", completionFriendsHandler);
	}
	
	public void PostAchievement( string strAchievementURL )
	{
	}

	/// <summary>
	/// Returns the live dictionary, not a copy; the next friends reply clears and refills this same
	/// object.
	/// </summary>
	public Dictionary< string, FriendsInfo > GetFriendDic()
	{
		return m_dicFriends;
	}
	
	public string GetUserID()
	{
		return m_strUserID;
	}
	
	public string GetUserName()
	{
		return m_strUserName;
	}
	
	public string GetUserScore()
	{
		return m_strUserScore;
	}
	
	public void PostScreenShotImage( string strMessage)
	{	
		// CaptureScreenshot writes the file at the end of the frame, so the old file goes first and
		// the post waits for the new one.
		string filePath = Application.persistentDataPath + "/" + screenshotFilename;
		// File.Delete does not throw when the file is absent, so the first capture also works.
		File.Delete(filePath);
		Application.CaptureScreenshot(screenshotFilename);
		StartCoroutine( PostScreenShotFile( filePath, strMessage ) );
	}
	
	IEnumerator PostScreenShotFile( string filePath, string strMessage )
	{
		// Polls once per frame, with no time limit, until the capture appears.
		while( false == File.Exists(filePath) )
		{
			yield return null;
		}
		byte[] screenshot = File.ReadAllBytes(filePath);
		Facebook.instance.postImage(screenshot, strMessage, completionHandler);
	}
	
	public void PostMessage( string strMessage)
	{
		// Appends the current Time.deltaTime to the text; for example, "Hi" at 60 fps becomes
		// roughly "Hi0.01666667".
		Facebook.instance.postMessage( strMessage + Time.deltaTime, completionHandler );
	}
	
	public void PostMessageAndExtra( string strMessage, string strLinkURL, string strLinkName, string strLinkImageURL, string strLinkImageCaption)
	{
		Facebook.instance.postMessageWithLinkAndLinkToImage( strMessage + Time.deltaTime, strLinkURL, strLinkName, strLinkImageURL, strLinkImageCaption, completionHandler );
	}
	
	public void PostByDialog( string strLinkURL, string strLinkName, string strLinkImageURL, string strLinkImageCaption )
	{
		// The four values fill the dialog's link, name, picture and caption parameters.
		Dictionary<string,string> dicParams = new Dictionary<string, string>() { { "link", strLinkURL }, { "name", strLinkName }, { "picture", strLinkImageURL }, { "caption", strLinkImageCaption } };
		FacebookAndroid.showDialog( "stream.publish", dicParams );
	}
	private void InitFacebook()
	{
		FacebookAndroid.init(true);
	}
	
	private bool IsSessionValid()
	{
		return FacebookAndroid.isSessionValid();
	}
	
	private void LoginWithReadPermissions()
	{
		FacebookAndroid.loginWithReadPermissions(new[] {"email", "user_birthday"});
	}
	
	private string GetAccessToken()
	{
		return FacebookAndroid.getAccessToken();
	}
	
	private void GetUserIDName()
	{
		m_bTimeOutStart = true;
		m_fTimeOutTime = Time.time;
		// The timeout is armed before the request is sent, so a reply that never comes still ends
		// the flow.
		Facebook.instance.graphRequest("/me?fields=id,name", completionUserIDNameHandler);
	}
	
	public void GetUserPhoto( string strID, UITexture ttUserPhoto, Texture2D ttPhotoDefault, bool isFriend, bool isUseDic = false, int nPhotoSize = 100 )
	{
		// The coroutine belongs to this component and stops if the component is destroyed.
		StartCoroutine( SetPhotoToUITexture( strID.ToString(), ttUserPhoto, ttPhotoDefault, isFriend, isUseDic, nPhotoSize ) );
	}
	
	private void ReauthorizeWithPublishPermissions( bool bManageFriendlists )
	{
		m_fTimeOutTime = Time.time;
		// Counts the wanted permissions the session already holds, one per matching entry. With
		// manage_friendlists all three are needed, otherwise two; any shortfall asks for the full
		// set again.
		int nCount = 0;
		var perms = FacebookAndroid.getSessionPermissions();
		for( int i = 0 ; i < perms.Count ; i ++ )
		{
			if( perms[i].ToString().Equals( "publish_actions" ) )
			{
				nCount ++;
			}
			if( bManageFriendlists )
			{
				if( perms[i].ToString().Equals( "manage_friendlists" ) )
				{
					nCount ++;
				}
			}
			if( perms[i].ToString().Equals( "publish_stream" ) )
			{
				nCount ++;
			}
		}
		if( bManageFriendlists )
		{
			if( nCount < 3 )
			{
                try
                {
                    OnFacebookStateMethod(m_text.GetText(2));
                }
                catch
                {
                }
				FacebookAndroid.reauthorizeWithPublishPermissions(new[] { "publish_actions", "manage_friendlists","publish_stream" }, FacebookSessionDefaultAudience.EVERYONE );
			}			
		}
		else
		{
			if( nCount < 2 )
			{
				try
                {
                    OnFacebookStateMethod(m_text.GetText(2));
                }
                catch
                {
                }
				FacebookAndroid.reauthorizeWithPublishPermissions(new[] { "publish_actions", "publish_stream" }, FacebookSessionDefaultAudience.EVERYONE ); 
			}
		}
        // This state message is sent whether or not reauthorisation was requested, and before its
        // outcome is known.
        try
        {
            OnFacebookStateMethod(m_text.GetText(3));
        }
        catch
        {
        }
	}
	
	private void GetAppAccessToken( string strAppID, string strSecretCode )
	{
		m_fTimeOutTime = Time.time;
		// The handler for this request is the one that clears the timeout and reports that init
		// has finished.
		Facebook.instance.getAppAccessToken( strAppID, strSecretCode, completionAppAccessTokenHandler );
	}

    private void GetFriendScores(string strID, bool bSameApp)
	{
		// Scores are requested only in the same-app case.
		if( bSameApp )
		{
            Facebook.instance.getScores(strID, completionGetFriendSameAppScoreHandler);
		}
		else{}
	}
	
	void completionUserIDNameHandler( string error, object result )
	{
		m_fTimeOutTime = Time.time;
		if (error != null)
		{
			Debug.LogError (error);
			return;
		}
		// The reply is cast to Hashtable and turned into JSON so that SimpleJSON indexing can be
		// used; a reply of another type would throw here.
		Hashtable hashData = (Hashtable)result;
		
		string strData = hashData.toJson();
		JSONNode node = JSON.Parse( strData );

        m_strUserID = node["id"];
		m_strUserID = m_strUserID.Replace( "\"", "" );
		m_strUserName = node["name"];
		// HextoString reads the first character, so an empty name throws.
		m_strUserName = HextoString( m_strUserName.Replace( "\"", "" ) ) ;
		
		// Three requests leave from here: the photo, the permission check and the app access
		// token; only the token's handler ends the timeout.
		GetUserPhoto( m_strUserID.ToString(), m_utUserPhotoUI, m_ttPhotoDefault, false );
		
		ReauthorizeWithPublishPermissions( m_bManageFriendLists );

		GetAppAccessToken( m_strAppID, m_strSecretCode );	
	}
	
	void completionGetScoreHandler( string error, object result )
	{
		string strID = string.Empty;
		string strName = string.Empty;
		string strScore = string.Empty;

		if( error != null )
		{
			Debug.LogError (error);
			return;
		}
		Hashtable hashData = (Hashtable)result;
		
		string strData = hashData.toJson();
		JSONNode node = JSON.Parse( strData );
		
		bool dataFind = false;
		// Takes the first entry whose application id equals m_strAppID; strID and strName are
		// parsed, but only the score is kept.
		for( int i = 0; i < node["data"].Count ; i ++ )
		{
			strID = node["data"][i]["user"]["id"].ToString().Replace( "\"", "" );
            strName = HextoString(node["data"][i]["user"]["name"].ToString().Replace("\"", ""));
			strScore = node["data"][i]["score"].ToString().Replace( "\"", "" );
			string strGameID = node["data"][i]["application"]["id"].ToString().Replace( "\"", "" );
			if( strGameID.Equals( m_strAppID ) )
			{
				strScore = strScore.Replace( "\"", "" );
				dataFind = true;
				break;
			}
		}

		// Without a match, the previous m_strUserScore is kept and still reported.
		if( dataFind )
		{
			m_strUserScore = strScore;
		}

        try
        {
            // Reports m_strUserID, not the id that was passed to GetUserScore.
            OnFacebookLoadScoreFinishedMethod(m_strUserID,m_strUserScore);
        }
        catch
        {
        }
	}
	
	void completionFriendsHandler( string error, object result )
	{
		m_fTimeOutTime = Time.time;
		if( error != null )
		{
			Debug.LogError (error);
			return;
		}
		// Clearing on each reply makes repeated GetFriendInfo calls start from an empty set.
		if( m_dicFriends == null )
		{
			m_dicFriends = new Dictionary<string, FriendsInfo>();
		}
		else
		{
			m_dicFriends.Clear();
		}
		Hashtable hashData = (Hashtable)result;

		string strData = hashData.toJson();
		JSONNode node = JSON.Parse( strData );
		long lData = node["data"].Count;
		lFriendCount = 0;
		lLoadedFriendCount = 0;

		for( int i = 0; i < lData ; i ++ )
		{
			string strID = node["data"][i]["id"].ToString().Replace( "\"", "" );
			string strName = node["data"][i]["name"].ToString().Replace( "\"", "" );
			string strScore = "0";
			// The friend counts as having the app whenever this lookup is non-null; its value is
			// not examined.
			JSONNode nodeInstall = node["data"][i]["installed"];
			bool bFriendInstall = false;
			
			if( nodeInstall != null )
			{
				bFriendInstall = true;
			}
			// Friends without the app are skipped in both modes, so bSameApp false still yields
			// only app users, with score "0".
			if( bFriendInstall )
			{
				if( bSameAppFriend )
				{
					if( m_bUseFacebookScore )
					{
						// One score request per friend; the friend is added later, in
						// completionGetFriendSameAppScoreHandler, and only if a score for this app
						// comes back.
						GetFriendScores( strID, bSameAppFriend );
					}
					else
					{
						FriendsInfo fi = new FriendsInfo( strID, strName, strScore, "0" );
						m_dicFriends.Add( strID, fi );
						GetUserPhoto( strID, null, m_ttPhotoDefault, true );
					}
				}
				else
				{
					FriendsInfo fi = new FriendsInfo( strID,strName, "0", "0" );
					m_dicFriends.Add( strID, fi );
				}
				// Counts only app users, which matches the number of score requests sent in score
				// mode.
				lFriendCount ++;
			}
		}
		// Without Facebook scores, or without the same-app filter, completion fires now. In score
		// mode it fires from the score handler once all replies are in.
		if( m_bUseFacebookScore )
		{
			if( false == bSameAppFriend )
			{
                try
                {
                    OnFacebookFinishedLoadingFriendInfoMethod();
                }
                catch
                {
                }
    		}
    		else
    		{
    			try
                {
                    // No score requests are sent when no friend has the app, so completion must be
                    // reported here or it would never arrive.
                    if (lFriendCount == 0)
                    {
                        OnFacebookFinishedLoadingFriendInfoMethod();
                    }
                }
                catch
                {
                }
    		}
		}
		else
		{
			try
            {
                m_fTimeOutTime = Time.time;
                OnFacebookFinishedLoadingFriendInfoMethod();
            }
            catch
            {
            }
		}
	}
	
	void completionGetFriendSameAppScoreHandler( string error, object result )
	{
		m_fTimeOutTime = Time.time;
		string strID = string.Empty;
		string strName = string.Empty;
		string strScore = string.Empty;
		// Unlike the other handlers, this one parses the result before looking at error; the loop
		// condition skips the entries when error is set.
		Hashtable hashData = (Hashtable)result;

		string strData = hashData.toJson();
		JSONNode node = JSON.Parse( strData );
		
		bool dataFind = false;
		for( int i = 0; error == null && i < node["data"].Count ; i ++ )
		{
			strID = node["data"][i]["user"]["id"].ToString().Replace( "\"", "" );
			strName = node["data"][i]["user"]["name"].ToString().Replace( "\"", "" );
			strScore = node["data"][i]["score"].ToString().Replace( "\"", "" );
			string gameID = node["data"][i]["application"]["id"].ToString().Replace( "\"", "" );
			if( gameID.Equals( m_strAppID ) )
			{
				dataFind = true;
				strScore = strScore.Replace( "\"", "" );
				break;
			}
		}
		
		if( dataFind )
		{
			FriendsInfo fi = new FriendsInfo( strID, strName, strScore, "0" );
			m_dicFriends.Add( strID, fi );
			GetUserPhoto( strID, null, m_ttPhotoDefault, true );
		}
		// Every reply counts, even a failed or unmatched one, so completion still fires. Example:
		// three app friends mean three requests, and the finished delegate fires on the third
		// reply.
		lLoadedFriendCount ++;
        try
        {
            OnFacebookLoadingFriendsMethod(lFriendCount, lLoadedFriendCount);
        }
        catch
        {
        }
		if( lLoadedFriendCount >= lFriendCount )
		{
            try
            {
                m_fTimeOutTime = Time.time;
                OnFacebookFinishedLoadingFriendInfoMethod();
            }
            catch
            {
            }
		}
		if( error != null )
		{
			Debug.LogError (error);
		}
	}
	
	void completionAppAccessTokenHandler(string result)
	{
		m_fTimeOutTime = Time.time;
		// Last step of the login chain; from here on, Update no longer checks the timeout.
		m_bTimeOutStart = false;
        try
        {
            OnFacebookFinishedInitMethod();
        }
        catch
        {
        }
	}
	
	/// <summary>
	/// The overloads let one name match the plugin's differing callback signatures; the bool form
	/// logs its argument whatever its value is.
	/// </summary>
	void completionHandler( string error, object result)
	{
		if( error != null )
		{
			Debug.LogError (error);
		}
	}
	
	void completionHandler( string error )
	{
		if( error != null )
		{
			Debug.LogError (error);
		}
	}
	
	void completionHandler( bool error )
	{
		Debug.LogError( error );
	}

	IEnumerator SetPhotoToUITexture( string id, UITexture utUserPhotoUI, Texture2D defaultPhoto, bool isFriends, bool isUseDic = false, int nPhotoSize = 100 )
	{
		// The default texture is shown while the download runs.
		Texture2D ttUserPhoto = defaultPhoto;
		SetTextureUITexture( utUserPhotoUI, ttUserPhoto );
		WWW imageRequest = new WWW("http://graph.facebook.com/" + id + "/picture");
		yield return null;
		while (!imageRequest.isDone)
		{
			yield return null;
		}		
		// A result 8 pixels high or less is treated as unusable and replaced by the default.
		Texture2D ttDownloaded = new Texture2D( nPhotoSize, nPhotoSize, TextureFormat.RGB24 , false );
		imageRequest.LoadImageIntoTexture(ttDownloaded);
		imageRequest.Dispose();
		ttUserPhoto = ttDownloaded;
		if( ttUserPhoto.height <= 8 )
		{
			ttUserPhoto = defaultPhoto;
		}
		
		// Friend photos are stored and shown only when a target UITexture is given, and with
		// isUseDic only for ids already in m_dicFriends. The handlers pass null, so their
		// downloads are discarded.
		if( isFriends )
		{
			if( isUseDic )
			{
				if( null != m_dicFriends )
				{
					if( m_dicFriends.ContainsKey( id ) )
					{
						FriendsInfo fi;
						m_dicFriends.TryGetValue( id, out fi );
						if( utUserPhotoUI != null )
						{
							StaticFacebookInfo.m_dicPhoto.Add( id, ttUserPhoto );
							SetTextureUITexture( utUserPhotoUI, ttUserPhoto );
						}
					}
				}
			}
			else
			{
				if( utUserPhotoUI != null )
				{
					StaticFacebookInfo.m_dicPhoto.Add( id, ttUserPhoto );
					SetTextureUITexture( utUserPhotoUI, ttUserPhoto );
				}
			}
		}
		else
		{
			// The user's own photo is kept in m_ttUserPhoto even when there is no target texture.
			m_ttUserPhoto = ttUserPhoto;
			if( utUserPhotoUI != null )
			{
				StaticFacebookInfo.m_dicPhoto.Add( id, ttUserPhoto );
				SetTextureUITexture( utUserPhotoUI, m_ttUserPhoto );
			}
		}
	}

	/// <summary>
	/// For text starting with '&amp;', it splits on ';' and turns each piece except the last into
	/// one character, parsed as hex from the four characters at index 3. Example:
	/// "&amp;#x0041;&amp;#x0042;" gives "&amp;#x0041", "&amp;#x0042" and "", and returns "AB".
	/// Other text is returned unchanged, and '&amp;' text with no ';' returns null.
	/// </summary>
	public string HextoString( string Hexstr )
	{
		string[] hexstr;
		string strText = null;
		if( Hexstr[0].Equals('&') )
		{
			hexstr = Hexstr.Split( ';' );
		}
		else
		{
			return Hexstr;
		}			
		for( int index = 0 ; index < hexstr.Length - 1 ; index ++ )
		{
			hexstr[index] = hexstr[index].Substring( 3 , 4 );
			int nCharCode = int.Parse( hexstr[index], System.Globalization.NumberStyles.HexNumber );
			strText += ((char)nCharCode).ToString();
		}
		return strText;
	}
	
	/// <summary>
	/// Requires the app access token from GetAppAccessToken. The callback gets the scores reply only
	/// on success and null otherwise.
	/// </summary>
	public void GetAppUserScore( string appId, Action<string,object> completionHandler )
	{
		if( Facebook.instance.appAccessToken == null )
		{
			Debug.Log( "you must first retrieve the app access token before reading the scores" );
			return;
		}
		
		if( appId == null )
		{
			Debug.Log( "a valid appId is required to read the scores" );
			return;
		}

		// Both tokens travel as request parameters on the appId/scores path.
		var path = appId + "/scores";
		var parameters = new Dictionary<string,object>
		{
		     { "app_access_token", Facebook.instance.appAccessToken },
		     { "access_token", Facebook.instance.accessToken }
		};
		
		Facebook.instance.get(path, parameters, (error,obj) => {
			if( error == null && obj is Hashtable )
			{
				completionHandler( error, obj );
			}
			else
			{
				completionHandler( error, null );
			}
		});
	}
	
	public void SetTextureUITexture( UITexture utPhoto, Texture2D ttPhoto )
	{
		// A null target is ignored, which lets photo loads run without a UI element.
		if( utPhoto != null )
		{
			utPhoto.mainTexture = ttPhoto;
		}
	}
}
/// <summary>
/// Holds one friend's id, name and scores as strings parsed from replies; the handlers shown create
/// it with last score "0".
/// </summary>
public class FriendsInfo
{
	public string m_strID;
	public string m_strName;
	public string m_strScore;
	public string m_strLastScore;
	public long m_lOrder;
	public FriendsInfo()
	{
	}
	
	public FriendsInfo( string strID, string strName, string strScore, string strLastScore )
	{
		m_strID = strID;
		m_strName = strName;
		m_strScore = strScore;
		m_strLastScore = strLastScore;
	}
}
