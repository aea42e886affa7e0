/*
 * Drives the hub scene shown between games. The static ResultSceneType picks whether it opens on
 * the ranking, result or ready dialog. Its button handlers then move between those dialogs and
 * three buy dialogs by rewriting ResultSceneType and playing hide and show animations. Player
 * progress lives in PlayerPrefs: DoResult turns the last SCORE into bonus, level points and
 * Ssainpen, and SaveInfoToServer packs the saved values into an encrypted string sent through
 * m_db.GET. Every request carries a type number that comes back in OnRequestFinish: 0 registers a
 * user ID, 2 starts a game and 3 is a plain save. Two coroutines wait for shared
 * StaticFacebookInfo data before they show the weekly final ranking.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

/// <summary>
/// Unity calls Start once when the scene loads. Everything after that runs from the button,
/// animation, market, item and request callbacks that Start wires up.
/// </summary>
public class result : MonoBehaviour
{
    /// <summary>
    /// Being static, it keeps its value across scene loads. The scene that loads this one sets it
    /// to choose the opening dialog, and the Go and GetAdd handlers overwrite it as the visible
    /// dialog changes.
    /// </summary>
    public static ResultType ResultSceneType = ResultType.Ranking;

    public NGUISound		soundPlayer = null;
    public NGUIText		textMgr = null;
    public GameObject		m_goCharacterMgr = null;
    public Camera			m_mainCamera = null;
    public UILabel			m_lbHaveNotPen = null;
    public UILabel			m_lbHaveNotTicket = null;
    public UILabel			m_lbMax = null;
    public UILabel			m_lbRealyBuy = null;
    public UILabel			m_lbSetID = null;

    public GameObject 	m_goLevel = null;
    public GameObject 	m_goCoin = null;
    public GameObject 	m_goTimeItem = null;
    public GameObject 	m_goSsainpen = null;

    public GameObject 	m_goResultScore = null;
    public GameObject 	m_goLevelBouners = null;
    public GameObject 	m_goLevelExp = null;
    public GameObject 	m_goPlusSsainpen = null;

    public GameObject 	m_goBtMain = null;
    public GameObject 	m_goBtReady = null;
    public GameObject 	m_goBtAddCoin = null;
    public GameObject 	m_goBtAddSuhumpyo = null;
    public GameObject 	m_goBtAddSsainpen = null;
	public GameObject 	m_goBtRankingReady = null;

    public GameObject 	m_goBtReadyMain = null;
    public GameObject 	m_goBtReadyStart = null;

    public GameObject 	m_goResultDialog = null;
    public GameObject 	m_goRankingFacebookDialog = null;
	public GameObject 	m_goRankingDialog = null;
    public GameObject 	m_goReadyDialog = null;
    public GameObject 	m_goBuyCoinDialog = null;
    public GameObject 	m_goBuySsainpenDialog = null;
    public GameObject 	m_goBuySuhumpyoDialog = null;
    public GameObject 	m_goAlertDialog = null;
    public GameObject 	m_goBlack = null;
	public GameObject 	m_goMarketMgr = null;
    public GameObject 	m_goNewRecord = null;
    public GameObject 	m_goJaeSu = null;
    public ItemMgr		m_goItemMgr = null;
    public GameObject 	m_goInput = null;
    public UILabel 		m_lbID = null;
    public GameObject 	m_goItemDescription = null;

    public NGUIShowAndHide	m_nguiAddCharacter = null;

    private float			m_fCurrentScore = 0;
    private bool 			m_bLevelPointCount = false;
    private int 				m_nCurrentLevelPoint = 0;
    private int 				m_nLevelEXP = 0;
    /// <summary>
    /// Read as a float, so the divisions by 1250f and 4343f in DoResult keep their fractions until
    /// the final int cast.
    /// </summary>
    private float 			m_fTempScore = 0;
    private int 				m_nLevelBouners = 0;
    private int 				m_nLevelPoint = 0;
    private int 				m_nSsainpen = 0;

	public Texture2D	m_textrueAlpha = null;

    public Material		m_mtJaesu = null;
    public Texture2D	m_textureJaesu = null;
    public Texture2D	m_textureMak = null;
    public Texture2D	m_textureGrand = null;

    public DB					m_db = null;

	/// <summary>
	/// Registration request prefix. Start and SetID append the ID, then m_strUserName with the
	/// encoded name; only Start also appends m_strType with fb.
	/// </summary>
	public string			m_strInsertUserID = "http://game-server.example/app_api/score/getaplus/set_user.php?userid=";
	public string			m_strUserName = "&name=";
	public string			m_strType = "&type=";
	public string			m_strInsertScoreUrl = "http://game-server.example/app_api/score/getaplus/set_score.php?userid=";
	public string			m_strAdderInsertScore = "&score=";
	/// <summary>
	/// Prefix for the request SaveInfoToServer builds: the saved ID, then m_strData and the
	/// encoded, encrypted payload.
	/// </summary>
	private string			m_strInsertData = "http://game-server.example/app_api/score/getaplus/set_user_data.php?userid=";
	private string			m_strData = "&udata=";


	private string			SAMPLE_KEY = "YOUR_SAMPLE_KEY";
	private string			SAMPLE_IV = "YOUR_SAMPLE_IV";

    public GameObject		m_goFinishUpgrade = null;
    public UILabel			m_lbFinishUpgrade = null;

    public Ranking			m_ranking = null;

    public RankingFacebook	m_rankingFacebook = null;

    public RankingDialogAnimEvent m_RankingDialog = null;
	public EventMgr m_RankingEvent = null;

    public UITexture m_utMeRank = null;
    public UITexture m_utOtherRank = null;

    public UIButton		m_btInputID = null;
    public NGUIShowAndHide	m_shInputLoading = null;
    public UIInput			m_ipIDInput = null;

	public GameObject	m_goIDCard = null;
	public UITexture 	m_txtIDCard = null;

    public GameObject m_goFinalRankingDialog = null;
    public UITexture				m_goFinalRankingPhotoFirst = null;
    public UITexture				m_goFinalRankingPhotoSecond = null;
    public UITexture				m_goFinalRankingPhotoThird = null;
    public UILabel				m_lbFinalRankingNameFirst = null;
    public UILabel				m_lbFinalRankingNameSecond = null;
    public UILabel				m_lbFinalRankingNameThird = null;

    public IDCardMgr			m_goIDCards = null;

    /// <summary>
    /// When ticked in the inspector, Start rewrites every saved key below with its starting value
    /// each time the scene loads.
    /// </summary>
    public bool					m_bResetPlayerPrefs = false;

	/// <summary>
	/// Android activity fetched in Start to call ShowAd; it stays null when INAPP_SHOW_AD is -1.
	/// </summary>
	private AndroidJavaObject _activity;

	// Use this for initialization
	void Start ()
	{
        //광고 보여주기
		if(PlayerPrefs.GetInt("INAPP_SHOW_AD") != -1) {
			// Reaches the running activity through the Unity player class, which exists only in
			// Android builds.
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			_activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			// An ad shows only when INAPP_SHOW_AD isn't -1 and the build is the free one.
			// INAPP_SHOW_AD is also sent as the last field of every save.
			if(CommonStaticData.PAYED_APP == PayedType.Free) {
				_activity.Call("ShowAd");
			}
		}

		// Restores normal time in case the previous scene left it scaled. Legacy animations played
		// below advance with scaled time, so at 0 they would not move.
		Time.timeScale = 1;

        m_nguiAddCharacter.Hide(false);

		// 캐릭터 변경 확인하기(속도 때문에 로딩에서 하지 못하고 여기서 한번 더 한다)
        int nSelectedCharacter = PlayerPrefs.GetInt("SelectedCharacter");

        // Only 0, 1 and 2 change the shared material's texture; any other value leaves the texture
        // it had. The same three numbers select the per-character keys in SaveInfoToServer.
        if(nSelectedCharacter == 0) {
            m_mtJaesu.SetTexture("_MainTex", m_textureJaesu);
        }
        else if(nSelectedCharacter == 1) {
            m_mtJaesu.SetTexture("_MainTex", m_textureMak);
        }
        else if(nSelectedCharacter == 2) {
            m_mtJaesu.SetTexture("_MainTex", m_textureGrand);
        }

        //기기의 데이터를 초기화하고 싶을때
        if(m_bResetPlayerPrefs) {

			// Coins start at 1000, TIMEITEM at 5 and each ETC item at 100, and only JaeSuOpen is
			// set to 100. ID and USE_FACEBOOK are cleared, so the ID form below opens right after
			// a reset.
			PlayerPrefs.SetInt("FIRST_START", 0);
			PlayerPrefs.SetInt("TIMEITEM", 5);
			PlayerPrefs.SetInt("SCORE", 0);
			PlayerPrefs.SetInt("LEVEL", 1);
			PlayerPrefs.SetInt("LEVEL_POINT", 0);
			PlayerPrefs.SetInt("ITEM_ONE_LEVEL", 1);
			PlayerPrefs.SetInt("ITEM_TWO_LEVEL", 1);
			PlayerPrefs.SetInt("ITEM_THREE_LEVEL", 1);

			PlayerPrefs.SetInt("JAESU_LEVEL", 0);
			PlayerPrefs.SetInt("JAESU_LEVEL_POINT", 0);
			PlayerPrefs.SetInt("JAESU_ITEM_ONE_LEVEL", 1);
			PlayerPrefs.SetInt("JAESU_ITEM_TWO_LEVEL", 1);
			PlayerPrefs.SetInt("JAESU_ITEM_THREE_LEVEL", 1);

			PlayerPrefs.SetInt("MAK_LEVEL", 0);
			PlayerPrefs.SetInt("MAK_LEVEL_POINT", 0);
			PlayerPrefs.SetInt("MAK_ITEM_ONE_LEVEL", 1);
			PlayerPrefs.SetInt("MAK_ITEM_TWO_LEVEL", 1);
			PlayerPrefs.SetInt("MAK_ITEM_THREE_LEVEL", 1);

			PlayerPrefs.SetInt("GRAND_LEVEL", 0);
			PlayerPrefs.SetInt("GRAND_LEVEL_POINT", 0);
			PlayerPrefs.SetInt("GRAND_ITEM_ONE_LEVEL", 1);
			PlayerPrefs.SetInt("GRAND_ITEM_TWO_LEVEL", 1);
			PlayerPrefs.SetInt("GRAND_ITEM_THREE_LEVEL", 1);
			
			PlayerPrefs.SetInt("SSAINPEN", 0);
			PlayerPrefs.SetInt("COIN", 1000);
			PlayerPrefs.SetInt("BEST_SCORE", 0);
			PlayerPrefs.SetInt("TOTAL_BEST_SCORE", 0);
			PlayerPrefs.SetString("GETITEM_TIME", "-1");
			PlayerPrefs.SetString("ID", string.Empty); 	/// 2014 07 18 이전에 해놓은 것들을 위해서 자동으로 ID초기화
            PlayerPrefs.SetInt("ETC_ITEM_ONE", 100);
            PlayerPrefs.SetInt("ETC_ITEM_TWO", 100);
            PlayerPrefs.SetInt("ETC_ITEM_THREE", 100);
            PlayerPrefs.SetFloat("SIGHT_ITEM", 0);
            PlayerPrefs.SetFloat("AGILITY_ITEM", 0);
            PlayerPrefs.SetFloat("FEEL_ITEM", 0);
            PlayerPrefs.SetInt("JaeSuOpen", 100);
            PlayerPrefs.SetInt("MakDungOpen", 0);
            PlayerPrefs.SetInt("GrandOpen", 0);
            PlayerPrefs.SetInt("SelectedCharacter", 0);
			
            PlayerPrefs.SetInt("USE_FACEBOOK", 0);
            PlayerPrefs.Save();
        }

        //전역변수로 컨트롤하기
        if(ResultSceneType == ResultType.Ranking) {
            // Ranking is the only opening that refreshes both ranking lists from local data here,
            // and only when LoadGame is 1.
            DoRanking();

            if(PlayerPrefs.GetInt("LoadGame") == 1) {
                m_ranking.SetNewRankingLocal();
                m_rankingFacebook.SetNewRankingLocal();
            }
        }
        else if(ResultSceneType == ResultType.Result) {
            DoResult();
        }
        else if(ResultSceneType == ResultType.Ready) {
            DoReady();
        }

        // Label texts come from the text manager by index. The same manager later supplies texts
        // 31 to 34 for ID messages.
        m_lbHaveNotPen.text = textMgr.GetText(15);
        m_lbHaveNotTicket.text = textMgr.GetText(16);
        m_lbMax.text = textMgr.GetText(17);
        m_lbRealyBuy.text = textMgr.GetText(18);
        m_lbSetID.text = textMgr.GetText(19);


        // The main buttons on both dialogs lead to GoRanking and both ready buttons to GoReady.
        // The state checks inside those handlers decide which dialogs hide.
        m_goBtMain.GetComponent<BelnoniaButton>().onClickMethod = GoRanking;
        m_goBtReady.GetComponent<BelnoniaButton>().onClickMethod = GoReady;
        m_goBtRankingReady.GetComponent<BelnoniaButton>().onClickMethod = GoReady;
        m_goBtReadyMain.GetComponent<BelnoniaButton>().onClickMethod = GoRanking;
        m_goBtReadyStart.GetComponent<BelnoniaButton>().onClickMethod = GoInGame;
        m_goBtAddCoin.GetComponent<BelnoniaButton>().onClickMethod = GetAddCoin;
        m_goBtAddSuhumpyo.GetComponent<BelnoniaButton>().onClickMethod = GetAddSuhumpyo;
        m_goBtAddSsainpen.GetComponent<BelnoniaButton>().onClickMethod = GetAddSsainpen;
        // In the Result flow, the main and ready buttons unlock only when this score animation
        // ends (see EndScoreAnim).
        m_goResultScore.GetComponent<BelnoniaAutoScoreAnim>().OnEndAnimationMethod = EndScoreAnim;
		m_goMarketMgr.GetComponent<MarketMgr>().OnBuyCoinEvent = GetAddCoin;
		m_goMarketMgr.GetComponent<MarketMgr>().OnUpdateDataEvent = UpdateData;

		// All server replies come back through this one callback, each with the type number its
		// request was sent with.
		m_db.OnRequestFinishMethod = OnRequestFinish;

        /// 아이디가 없는 사람은 안되게 처리
        if(PlayerPrefs.GetInt("USE_FACEBOOK") != -1 && PlayerPrefs.GetString("ID") == string.Empty) {

            SetButtonDisable();
            m_goBlack.animation.Play("ShowBlackBG");
            m_goInput.animation.Play("showInput");
            EnableBtn(false);
        }
		/// 2014 07 18 이전에 해놓은 것들을 위해서 자동으로 ID초기화
		else if(PlayerPrefs.GetInt("USE_FACEBOOK") == -1) {
			// Facebook players are registered again on every scene start, with their saved ID,
			// their encoded Facebook name and type fb. The reply goes through the type 0 branch.
			m_db.GET(m_strInsertUserID + PlayerPrefs.GetString("ID") + m_strUserName + XmlParser.UTF8Encording(StaticFacebookInfo.m_strMyName) + m_strType + "fb", 0);
		}

		// ItemMgr's Ssainpen and level-up events refresh the counter and play the level-up
		// reaction. Its server-update event reuses SaveInfoToServer with whatever type ItemMgr
		// passes.
		m_goItemMgr.GetComponent<ItemMgr>().OnUseSsainpenMethod = 	UsedSsainpen;
		m_goItemMgr.GetComponent<ItemMgr>().OnItemLevelUpMethod = 	ItemLevelUp;
		m_goItemMgr.GetComponent<ItemMgr>().OnBuySsainpenUpMethod = GetAddSsainpen;
		m_goItemMgr.OnUpdateServerData = 							SaveInfoToServer;

		m_goLevel.GetComponent<BelnoniaLevelUpAnim>().OnLevelUpMethod = DoLevelUp;

		m_goCharacterMgr.GetComponent<CharacterMgr>().OnUpdateDataEvent = CharacterDataUpDate;

		m_RankingEvent.onDataUpdateEvent += UpdateData;  

		// Non-Facebook players opening on Ranking get the weekly-reset check against the server
		// list. Facebook players instead run SetIDCardPhoto, which does its own reset check over
		// the friend list.
		if ( PlayerPrefs.GetInt("USE_FACEBOOK") != -1 ) 
		{
			m_RankingEvent.HideFacebookBtn();
			if ( ResultSceneType == ResultType.Ranking )
			{
				m_RankingEvent.ShowRanking();
				StartCoroutine( CheckedLastweekScore() );
			}
		}
		else 
		{
			StartCoroutine( SetIDCardPhoto() );
		}
	}

	/// <summary>
	/// Waits one frame at a time until the server ranking list exists. If the server flagged a
	/// weekly reset, it then shows last week's top three and starts the new week locally.
	/// </summary>
	IEnumerator CheckedLastweekScore()
	{
		while ( StaticFacebookInfo.m_LocalServerList == null )
		{
			yield return null;
		}
		// Only the exact string "1" triggers the block, and it is set to "0" below, so each flag
		// is handled once.
		if ( StaticFacebookInfo.m_strSystemReset.Equals( "1" ) )
		{
			// Sorts a copy, so the shared list keeps its order. Ascending by m_strLastScore and
			// then reversed gives highest first: last scores 50, 900, 300 end as 900, 300, 50.
			// long.Parse throws if a score is not a number.
			FriendsInfo[] fdRanking = (FriendsInfo[]) StaticFacebookInfo.m_LocalServerList.Clone( );
			System.Array.Sort( fdRanking, ( user1, user2) => 
				                    long.Parse( user1.m_strLastScore ).CompareTo( long.Parse( user2.m_strLastScore ) ) );	
			System.Array.Reverse( fdRanking );
			// Each place is filled only if the list is long enough, so with two entries the third
			// label keeps its old text. A match with the saved local ID marks the player as ranked
			// and records the place.
			if(fdRanking.Length > 0) {
				m_lbFinalRankingNameFirst.text = fdRanking[0].m_strName;
				if ( fdRanking[0].m_strID.Equals( PlayerPrefs.GetString( "ID" ) ) )
				{
					EventMgr.IM_IN_RANK = true;
					EventMgr.MY_RANK = 1;
				}
			}
			if(fdRanking.Length > 1) {
				m_lbFinalRankingNameSecond.text = fdRanking[1].m_strName;
				if ( fdRanking[1].m_strID.Equals( PlayerPrefs.GetString( "ID" ) ) )
				{
					EventMgr.IM_IN_RANK = true;
					EventMgr.MY_RANK = 2;
				}
			}
			if(fdRanking.Length > 2) {
				m_lbFinalRankingNameThird.text = fdRanking[2].m_strName;
				if ( fdRanking[2].m_strID.Equals( PlayerPrefs.GetString( "ID" ) ) )
				{
					EventMgr.IM_IN_RANK = true;
					EventMgr.MY_RANK = 3;
				}
			}

			StaticFacebookInfo.m_strSystemReset = "0";
			
			// Only BEST_SCORE is zeroed for the new week; TOTAL_BEST_SCORE keeps the all-time
			// value. The type 3 save then uploads the zero.
			PlayerPrefs.SetInt("BEST_SCORE", 0);
			PlayerPrefs.Save();
			
			SaveInfoToServer(3);

			m_goFinalRankingDialog.animation.Play();
			m_goBlack.animation.Play();
		}
		yield return null;
	}

	/// <summary>
	/// Waits until the player's own photo is in the shared dictionary and puts it on the ID card.
	/// It then runs the same weekly-reset display as CheckedLastweekScore, but over the Facebook
	/// friend list and with photos.
	/// </summary>
	IEnumerator SetIDCardPhoto()
	{
		while ( !StaticFacebookInfo.m_dicPhoto.ContainsKey( StaticFacebookInfo.m_strMyID ) ) {
			yield return null;
		}

		Texture2D ttPhoto;
		StaticFacebookInfo.m_dicPhoto.TryGetValue( StaticFacebookInfo.m_strMyID, out ttPhoto );
		NGUIFacebook.Get ().SetTextureUITexture(m_txtIDCard, ttPhoto);

		if ( StaticFacebookInfo.m_strFacebookSystemReset.Equals( "1" ) )
		{
			FriendsInfo[] fdRanking = (FriendsInfo[]) StaticFacebookInfo.m_fiFriendList.Clone( );
			System.Array.Sort( fdRanking, ( user1, user2) => 
				                    long.Parse( user1.m_strLastScore ).CompareTo( long.Parse( user2.m_strLastScore ) ) );	
			System.Array.Reverse( fdRanking );
			if(fdRanking.Length > 0) {
				m_lbFinalRankingNameFirst.text = fdRanking[0].m_strName;
				// A friend with no entry in the photo dictionary leaves ttPhoto null, and that
				// null is assigned as the texture.
				StaticFacebookInfo.m_dicPhoto.TryGetValue( fdRanking[0].m_strID, out ttPhoto );
				m_goFinalRankingPhotoFirst.mainTexture = ttPhoto;

				// Here the player is matched by Facebook ID, not by the saved local ID that
				// CheckedLastweekScore uses.
				if ( fdRanking[0].m_strID.Equals( StaticFacebookInfo.m_strMyID ) )
				{
					EventMgr.IM_IN_RANK = true;
					EventMgr.MY_RANK = 1;
				}
			}
			if(fdRanking.Length > 1) {
				m_lbFinalRankingNameSecond.text = fdRanking[1].m_strName;
				StaticFacebookInfo.m_dicPhoto.TryGetValue( fdRanking[1].m_strID, out ttPhoto );
				m_goFinalRankingPhotoSecond.mainTexture = ttPhoto;
				if ( fdRanking[1].m_strID.Equals( StaticFacebookInfo.m_strMyID ) )
				{
					EventMgr.IM_IN_RANK = true;
					EventMgr.MY_RANK = 2;
				}
			}
			if(fdRanking.Length > 2) {
				m_lbFinalRankingNameThird.text = fdRanking[2].m_strName;
				StaticFacebookInfo.m_dicPhoto.TryGetValue( fdRanking[2].m_strID, out ttPhoto );
				m_goFinalRankingPhotoThird.mainTexture = ttPhoto;
				if ( fdRanking[2].m_strID.Equals( StaticFacebookInfo.m_strMyID ) )
				{
					EventMgr.IM_IN_RANK = true;
					EventMgr.MY_RANK = 3;
				}
			}

			PlayerPrefs.SetInt("BEST_SCORE", 0);
			PlayerPrefs.Save();
			
			SaveInfoToServer(3);

			StaticFacebookInfo.m_strFacebookSystemReset = "0";
			
			m_goFinalRankingDialog.animation.Play();
			m_goBlack.animation.Play();
		}
		yield return null;
	}

	/// <summary>
	/// Switches only the three buy buttons; SetButtonEnable and SetButtonDisable cover all eight.
	/// </summary>
	void EnableBtn(bool bAble)
	{
		m_goBtAddCoin.GetComponent<BelnoniaButton>().m_bAble = bAble;
		m_goBtAddSuhumpyo.GetComponent<BelnoniaButton>().m_bAble = bAble;
		m_goBtAddSsainpen.GetComponent<BelnoniaButton>().m_bAble = bAble;
	}
	
	/// <summary>
	/// CharacterMgr calls this after a character change. It passes the current points as both start
	/// and end of the level animation, while DoResult passes the old and new totals.
	/// </summary>
	void CharacterDataUpDate()
	{
		int nCurrentLevelPoint = PlayerPrefs.GetInt("LEVEL_POINT");

        m_goLevel.GetComponent<BelnoniaTextureNum>().m_nNumber = PlayerPrefs.GetInt("LEVEL");
        m_goLevelExp.GetComponent<BelnoniaTextureNum>().m_nNumber = nCurrentLevelPoint;
        m_goLevel.GetComponent<BelnoniaLevelUpAnim>().StartAnim(nCurrentLevelPoint, nCurrentLevelPoint);

		m_goItemMgr.GetComponent<ItemMgr>().UpdateData();
        UsedSsainpen();
        UsedCoin();
	}

    /// <summary>
    /// Runs when the result score count-up finishes. Clearing m_bDisableBtn is what lets GoRanking
    /// and GoReady act in the Result flow. A new best score then plays the record sound and
    /// animation.
    /// </summary>
    void EndScoreAnim()
    {
        m_bDisableBtn = false;
        m_goBtMain.GetComponent<NGUIShowAndHide>().Show(true);
        m_goBtReady.GetComponent<NGUIShowAndHide>().Show(true);

        if(m_bBestScore) {

            soundPlayer.Play(0, 5, false, false, 1, 1);

            m_goNewRecord.animation.Play();

            // The rank-passing animation runs only for Facebook players.
            if ( PlayerPrefs.GetInt("USE_FACEBOOK") == -1 )
            {
				Texture2D ttPhoto;
				StaticFacebookInfo.m_dicPhoto.TryGetValue( StaticFacebookInfo.m_strMyID, out ttPhoto );

				StaticFacebookInfo.m_ttMyPhoto = ttPhoto;
                // The friend compared is the one at the stored index m_lOrder. With m_lOrder 2, it
                // uses m_fiFriendList[2], and only if m_lPaseOrder is above 2 and the list has at
                // least three entries.
                int tLastIdx = (int) StaticFacebookInfo.m_lOrder;
                int tIndex = tLastIdx + 1;
				
                if ( StaticFacebookInfo.m_lPaseOrder > tLastIdx && StaticFacebookInfo.m_fiFriendList.Length > tIndex - 1 )
                {
					NGUIFacebook.Get ().SetTextureUITexture(m_utMeRank, StaticFacebookInfo.m_ttMyPhoto);

					Texture2D ttPhoto2;
					StaticFacebookInfo.m_dicPhoto.TryGetValue( StaticFacebookInfo.m_fiFriendList[tIndex - 1].m_strID, out ttPhoto2 );
					NGUIFacebook.Get ().SetTextureUITexture(m_utOtherRank, ttPhoto2);

                    // long.Parse throws if either score string is not a number, which leaves the
                    // method before m_lOrder is stored.
                    m_RankingDialog.StartAnim ( StaticFacebookInfo.m_strMyName, StaticFacebookInfo.m_lPaseOrder, tLastIdx, long.Parse( StaticFacebookInfo.m_strMyScore ),
                                               StaticFacebookInfo.m_fiFriendList[tIndex-1].m_strName, tIndex, tLastIdx, 
                                               long.Parse( StaticFacebookInfo.m_fiFriendList[tIndex-1].m_strScore ) );

                    StaticFacebookInfo.m_lOrder = tLastIdx;
                }
            }
        }
    }

	/// <summary>
	/// Refreshes the Ssainpen, coin, time-item and extra-item displays from saved values, then
	/// uploads a type 3 save. MarketMgr and the ranking EventMgr call it too.
	/// </summary>
	public void UpdateData()
	{		
		UsedSsainpen();
		UsedCoin();
		m_goTimeItem.GetComponent<BelnoniaGetUseTimeItem>().UpdateTimeItem(false, false);
		m_goItemMgr.UpdateEtcItem();

		SaveInfoToServer(3);
	}

    /// <summary>
    /// Changes nothing saved; it only copies COIN to its number widget. UsedSsainpen does the same
    /// for SSAINPEN.
    /// </summary>
    public void UsedCoin()
    {
        int nCurrentCoin = PlayerPrefs.GetInt("COIN");

        m_goCoin.GetComponent<BelnoniaTextureNum>().m_nNumber = nCurrentCoin;
    }

    public void UsedSsainpen()
    {
        int nCurrentSsainpen = PlayerPrefs.GetInt("SSAINPEN");

        m_goSsainpen.GetComponent<BelnoniaTextureNum>().m_nNumber = nCurrentSsainpen;
    }

    public void ItemLevelUp()
    {
        soundPlayer.Play(0, 3, false, false, 1, 1);
        m_goJaeSu.GetComponent<JaesuMovement>().State = JaesuState.LevelUp;
    }

    /// <summary>
    /// Checks the typed ID before sending: non-empty, no spaces, alphabet-only per CommonAPI, and 3
    /// to 10 characters. So "abc" is sent, while "ab" or "ab cd" is rejected. The send button is
    /// disabled first, and the reply or the rejection path turns it back on.
    /// </summary>
    public void SetID()
    {
		m_btInputID.enabled = false;
		
		if(m_lbID.text != string.Empty && !m_lbID.text.Contains(" ") && CommonAPI.IsOnlyAlphabetChar(m_lbID.text) && m_lbID.text.Length >= 3 && m_lbID.text.Length <= 10)
        {
            m_shInputLoading.Show(true);
            m_ipIDInput.enabled = false;
            // The ID goes out both as userid and, encoded, as the name. No type field is added,
            // unlike the Facebook registration in Start.
            m_db.GET(m_strInsertUserID + m_lbID.text + m_strUserName + XmlParser.UTF8Encording(m_lbID.text), 0);
        }
        else
        {
			m_btInputID.enabled = true;
			m_ipIDInput.enabled = true;
            m_shInputLoading.Hide(false);
            // Rejection clears the field and shows text 34 in the finish popup. OnHaveID hides
            // that popup and brings the input back.
            m_lbID.text = string.Empty;
            m_lbFinishUpgrade.text = textMgr.GetText(34);
            m_goInput.animation.Play("hideInput");
            m_goFinishUpgrade.animation.Play("pauseIn");
        }
    }

    /// <summary>
    /// nType is the number that was given to m_db.GET. The reply body is XML, and the text of the
    /// first rt_code element is the result code.
    /// </summary>
    private void OnRequestFinish(int nType, bool bSuccess, WWW www)
    {
        if(bSuccess) {
            XmlDocument xmlInfo = XmlParser.loadXml(www.text);
            XmlElement elements = xmlInfo.DocumentElement;
            XmlNodeList nodeList = elements.GetElementsByTagName("rt_code");

            // Type 0 is registration. Only code 0 saves the ID to PlayerPrefs and the shared local
            // ID and unlocks the scene; codes 100, 200 and 300 show texts 31, 32 and 33 instead.
            if(nType == 0) {
                try {
                    /// 2014 07 18 이전에 해놓은 것들을 위해서 자동으로 ID초기화

					if(PlayerPrefs.GetInt("USE_FACEBOOK") != -1) {
						if (nodeList.Item(0).InnerXml != null && nodeList.Item(0).InnerXml != string.Empty)
						{
							if(nodeList.Item(0).InnerXml == "0")
							{
								PlayerPrefs.SetString("ID", m_lbID.text);
								StaticFacebookInfo.m_strMyLocalID = m_lbID.text;

                                SetButtonEnable();
                                m_goBlack.animation.Play("HideBlackBG");
                                m_goInput.animation.Play("hideInput");
                                EnableBtn(true);

                                m_goIDCards.SetName(m_lbID.text);
							}
							else if(nodeList.Item(0).InnerXml == "100")
							{
                                m_lbFinishUpgrade.text = textMgr.GetText(31);
                                m_goInput.animation.Play("hideInput");
                                m_goFinishUpgrade.animation.Play("pauseIn");
								Debug.Log(nodeList.Item(0).InnerXml);
							}
							else if(nodeList.Item(0).InnerXml == "200")
							{
                                m_lbFinishUpgrade.text = textMgr.GetText(32);
                                m_goInput.animation.Play("hideInput");
                                m_goFinishUpgrade.animation.Play("pauseIn");
								Debug.Log(nodeList.Item(0).InnerXml);
							}
							else if(nodeList.Item(0).InnerXml == "300")
							{
                                m_lbFinishUpgrade.text = textMgr.GetText(33);
                                m_goInput.animation.Play("hideInput");
                                m_goFinishUpgrade.animation.Play("pauseIn");
								Debug.Log(nodeList.Item(0).InnerXml);
							}
						}

						// The form is turned back on after every parsed non-Facebook reply, so a
						// refused ID can be edited and sent again.
						m_btInputID.enabled = true;
						m_ipIDInput.enabled = true;
						m_shInputLoading.Hide(false);

						// A first registration (LoadGame below 0) creates a new ranking only when
						// the server accepted the ID.
						if(PlayerPrefs.GetInt("LoadGame") < 0 && nodeList.Item(0).InnerXml == "0") {
							m_ranking.SetNewRanking();
						}
					}
					else {
						// Facebook registrations ignore the code. They create both rankings only
						// on a first load with no Facebook ID known yet.
						if(PlayerPrefs.GetInt("LoadGame") < 0) {
                            if(StaticFacebookInfo.m_strMyID == null || StaticFacebookInfo.m_strMyID.Equals(string.Empty)) {
                                m_ranking.SetNewRanking();
                                m_rankingFacebook.SetNewRanking();
                            }
						}
					}
                }
                catch(System.Exception) {
                }
            }
			else if(nType == 1) {
				// Type 1 only logs the codes it recognises.
				if (nodeList.Item(0).InnerXml != null && nodeList.Item(0).InnerXml != string.Empty)
				{
					if(nodeList.Item(0).InnerXml == "0")
					{
                        Debug.Log(nodeList.Item(0).InnerXml);
					}
					else if(nodeList.Item(0).InnerXml == "100")
					{
						Debug.Log(nodeList.Item(0).InnerXml);
					}
                    else if(nodeList.Item(0).InnerXml == "200")
                    {
                        Debug.Log(nodeList.Item(0).InnerXml);
                    }
                    else if(nodeList.Item(0).InnerXml == "300")
                    {
                        Debug.Log(nodeList.Item(0).InnerXml);
                    }
                    else if(nodeList.Item(0).InnerXml == "400")
                    {
                        Debug.Log(nodeList.Item(0).InnerXml);
                    }
				}
			}
            else if(nType == 2) {
                // Type 2 is the start-game save sent by GoInGame. Code 0 tries to spend one time
                // item; the other known codes only release the start lock so the button works
                // again.
                if(nodeList.Item(0).InnerXml != null && nodeList.Item(0).InnerXml != string.Empty) {
                    if(nodeList.Item(0).InnerXml == "0") {

                        //게임 참여 아이템 사용
                        if(m_goTimeItem.GetComponent<BelnoniaGetUseTimeItem>().MinursItem(1)) {
                            // m_bResult blocks GoRanking and GoReady whenever m_bDisableBtn is
                            // still set. The delayed sound then calls Delay, which loads the next
                            // scene.
                            m_bResult = true;
                            soundPlayer.OnDelayMethod = Delay;
                            soundPlayer.PlayDelay(0, 2, false, false, 1, 1);
                        }
                        else {
                            // No time item is left: the start lock is released and the alert opens
                            // with all buttons off. GoBuy or GoOk closes it.
                            soundPlayer.Play(0, 2, false, false, 1, 1);
                            SetButtonDisable();
                            m_goBlack.animation.Play("ShowBlackBG");
                            m_goAlertDialog.animation.Play("pauseIn");
                            EnableBtn(false);
                            m_bPressGoInGame = false;
                        }
                    }
                    else if(nodeList.Item(0).InnerXml == "100") {
                        Debug.Log(nodeList.Item(0).InnerXml);
                        m_bPressGoInGame = false;
                    }
                    else if(nodeList.Item(0).InnerXml == "200") {
                        Debug.Log(nodeList.Item(0).InnerXml);
                        m_bPressGoInGame = false;
                    }
                    else if(nodeList.Item(0).InnerXml == "300") {
                        Debug.Log(nodeList.Item(0).InnerXml);
                        m_bPressGoInGame = false;
                    }
                    else if(nodeList.Item(0).InnerXml == "400") {
                        Debug.Log(nodeList.Item(0).InnerXml);
                        m_bPressGoInGame = false;
                    }
                }
            }
            else if(nType == 3) {
            }
        }
        else {
            // The request never reached the server: the ID can be sent again, and so can the start.
            if(nType == 0) {
                m_btInputID.enabled = true;
                m_ipIDInput.enabled = true;
                m_shInputLoading.Hide(false);
            }
            else if(nType == 2) {
                m_bPressGoInGame = false;
            }
        }
    }

    /// <summary>
    /// Reverses the hideInput and pauseIn pair played after a rejected or refused ID, so the player
    /// can type again.
    /// </summary>
    void OnHaveID()
    {
        m_goFinishUpgrade.animation.Play("pauseOut");
        m_goInput.animation.Play("showInput");
    }

    /// <summary>
    /// Result opening: converts the last game's SCORE into bonus, level points and Ssainpen, stores
    /// them, and starts the count-up and level animations.
    /// </summary>
    void DoResult()
    {
        m_bResult = true;
        soundPlayer.Play(0, 0, true, true, 0.8f, 1);

        m_goResultDialog.animation.Play();

        /// 점수
        m_fTempScore = PlayerPrefs.GetInt("SCORE");

        /// 만점 보너스
        int nLevel = PlayerPrefs.GetInt("LEVEL");

        if(nLevel <= 0)
            nLevel = 1;

        // The bonus grows with score and level: SCORE 10000 at level 2 gives (10000*2)/1250 = 16.
        // A saved level of 0 or below counts as 1.
        m_nLevelBouners = (int)((m_fTempScore * nLevel)/1250f);
        m_goLevelBouners.GetComponent<BelnoniaTextureNum>().m_nNumber = m_nLevelBouners;

        /// 레벨상승치
        m_nLevelEXP = (int)(m_fTempScore/4343f + m_nLevelBouners/55);
        m_nLevelPoint = PlayerPrefs.GetInt("LEVEL_POINT");
        int nNextLevelPoint = PlayerPrefs.GetInt("LEVEL_POINT") + m_nLevelEXP;

        // The new total is saved at once. The level animation below counts from the old total to
        // this one, and its level-up callback is DoLevelUp.
        PlayerPrefs.SetInt("LEVEL_POINT", nNextLevelPoint);
        PlayerPrefs.Save();
        m_goLevelExp.GetComponent<BelnoniaTextureNum>().m_nNumber = m_nLevelEXP;

        /// 코인
        int nCurrentCoin = PlayerPrefs.GetInt("COIN");
        m_goCoin.GetComponent<BelnoniaTextureNum>().m_nNumber = nCurrentCoin;

        /// 쌔인팬
        int nPlusSsainpen = (int)m_fTempScore/444;
        m_goPlusSsainpen.GetComponent<BelnoniaTextureNum>().m_nNumber = nPlusSsainpen;
        m_nSsainpen = PlayerPrefs.GetInt("SSAINPEN") + nPlusSsainpen;
        m_goSsainpen.GetComponent<BelnoniaTextureNum>().m_nNumber = m_nSsainpen;
        PlayerPrefs.SetInt("SSAINPEN", m_nSsainpen);
        PlayerPrefs.Save();

        /// 결과점수
        m_fCurrentScore = m_fTempScore + m_nLevelBouners;
        PlayerPrefs.SetInt("SCORE", (int)m_fCurrentScore);
        PlayerPrefs.Save();

        /// 인사이트 랭킹 보내기
        if(PlayerPrefs.GetInt("BEST_SCORE") < (int)m_fCurrentScore) {
            PlayerPrefs.SetInt("BEST_SCORE", (int)m_fCurrentScore);
			PlayerPrefs.Save();
            m_bBestScore = true;



            string tScore = PlayerPrefs.GetInt ("BEST_SCORE").ToString ();
			/// 전역변수로 가지고 있기!!!
            NGUIFacebook.Get().SetUserScore(StaticFacebookInfo.m_strMyID, int.Parse (tScore) );
            StaticFacebookInfo.m_strMyScore = tScore;

            if(PlayerPrefs.GetInt("TOTAL_BEST_SCORE") < m_fCurrentScore) {
                PlayerPrefs.SetInt("TOTAL_BEST_SCORE", (int)m_fCurrentScore);

                if(PlayerPrefs.GetInt ("TIMEITEM") < 5) {
                    PlayerPrefs.SetInt ("TIMEITEM", PlayerPrefs.GetInt("TIMEITEM") + 1);
                    UpdateData();
                }
            }
        }
        else {
        }

        // When LoadGame is 1, both rankings are refreshed from local data after the new score is
        // stored.
        if(PlayerPrefs.GetInt("LoadGame") == 1) {
            m_ranking.SetNewRankingLocal();
            m_rankingFacebook.SetNewRankingLocal();
        }

        m_goResultScore.GetComponent<BelnoniaAutoScoreAnim>().StartAnim(m_fCurrentScore);
        m_goLevel.GetComponent<BelnoniaLevelUpAnim>().StartAnim(m_nLevelPoint, nNextLevelPoint);

        // A type 3 save; OnRequestFinish does nothing with its reply.
        SaveInfoToServer(3);
    }

    /// <summary>
    /// Level-up callback of the level animation. It adds 1 coin per call and refills time items to
    /// 5 if fewer remain, then saves. When a refill happens, UpdateData also sends a save, so two
    /// type 3 requests go out.
    /// </summary>
    void DoLevelUp()
    {
        soundPlayer.Play(0, 4, false, false, 1, 1);

        int nPlusCoin = 1;
        int nCurrentCoin = PlayerPrefs.GetInt("COIN") + nPlusCoin;

        m_goCoin.GetComponent<BelnoniaTextureNum>().m_nNumber = nCurrentCoin;
        PlayerPrefs.SetInt("COIN", nCurrentCoin);
        PlayerPrefs.Save();

        if(PlayerPrefs.GetInt ("TIMEITEM") < 5) {
            PlayerPrefs.SetInt ("TIMEITEM", 5);
            UpdateData();
        }

        SaveInfoToServer(3);
    }

    /// <summary>
    /// Ranking opening: shows the Facebook or the plain ranking dialog according to
    /// EventMgr.SHOW_FACEBOOK, and fills the level, coin and Ssainpen counters from saved values.
    /// </summary>
    void DoRanking()
    {
        soundPlayer.Play(0, 0, true, true, 0.8f, 1);
		if ( EventMgr.SHOW_FACEBOOK )
		{
			m_goRankingFacebookDialog.animation.Play();
		}
		else {
			m_goRankingDialog.animation.Play();
		}

        m_goLevel.GetComponent<BelnoniaLevelUpAnim>().SetLevel(PlayerPrefs.GetInt("LEVEL_POINT"));
        m_goCoin.GetComponent<BelnoniaTextureNum>().m_nNumber = PlayerPrefs.GetInt("COIN");
        m_goSsainpen.GetComponent<BelnoniaTextureNum>().m_nNumber = PlayerPrefs.GetInt("SSAINPEN");


    }

    /// <summary>
    /// Ready opening: hides the ID card, shows the ready dialog and item description, and fills the
    /// same counters as DoRanking.
    /// </summary>
    void DoReady()
    {
		m_goIDCard.animation.Play("IDCard_out");
        soundPlayer.Play(0, 1, true, true, 1, 1);

        m_goReadyDialog.animation.Play();
        m_goItemDescription.animation.Play();

        m_goLevel.GetComponent<BelnoniaLevelUpAnim>().SetLevel(PlayerPrefs.GetInt("LEVEL_POINT"));
        m_goCoin.GetComponent<BelnoniaTextureNum>().m_nNumber = PlayerPrefs.GetInt("COIN");
        m_goSsainpen.GetComponent<BelnoniaTextureNum>().m_nNumber = PlayerPrefs.GetInt("SSAINPEN");
    }

    /// <summary>
    /// Moves to the ranking dialog from whatever is showing. The guard returns only when both flags
    /// are set, which happens during the result count-up or after a start succeeded. The
    /// add-character panel is hidden even then.
    /// </summary>
    void GoRanking()
    {
		m_nguiAddCharacter.Hide(false);
		
        if(m_bDisableBtn && m_bResult)
            return;

        soundPlayer.Play(0, 0, true, true, 0.8f, 1);

        if(ResultSceneType == ResultType.Start) {
            ResultSceneType = ResultType.Ranking;

			if ( EventMgr.SHOW_FACEBOOK )
			{
				m_goRankingFacebookDialog.animation.Play();
			}
			else {
				m_goRankingDialog.animation.Play();
			}
        }
        else if(ResultSceneType == ResultType.Ranking) {
            ResultSceneType = ResultType.Ranking;
        }
        else if(ResultSceneType == ResultType.Ready) {
            ResultSceneType = ResultType.Ranking;
            // Coming from Ready, the ID card and camera zoom are brought back, undoing the clips
            // GoReady plays.
            m_goReadyDialog.animation.Play("hideResult_2");
            m_goItemDescription.animation.Play("hideItemDescription");

			if ( EventMgr.SHOW_FACEBOOK )
			{
				m_goRankingFacebookDialog.animation.Play();
			}
			else {
				m_goRankingDialog.animation.Play();
			}

			m_goIDCard.animation.Play("IDCard_in");
            m_mainCamera.animation.Play("mainCameraZoomIn");
        }
        else if(ResultSceneType == ResultType.Result) {
            ResultSceneType = ResultType.Ranking;
            m_goResultDialog.animation.Play("hideResult");

			if ( EventMgr.SHOW_FACEBOOK )
			{
				m_goRankingFacebookDialog.animation.Play();
			}
			else {
				m_goRankingDialog.animation.Play();
			}
        }

        // Saves the time-item state on every call that passes the guard, even when the state does
        // not change.
        m_goTimeItem.GetComponent<BelnoniaGetUseTimeItem>().TimeSave();
    }

    /// <summary>
    /// Moves to the ready dialog from any state, hiding whichever dialog was open. The ID card
    /// animation runs before the guard, so it plays even when the guard then returns.
    /// </summary>
    void GoReady()
    {
		if(ResultSceneType == ResultType.Ranking || ResultSceneType == ResultType.Result) {
			m_goIDCard.animation.Play("IDCard_out");
		}

        if(m_bDisableBtn && m_bResult)
            return;
			
        soundPlayer.Play(0, 1, true, true, 1, 1);

        if(ResultSceneType == ResultType.Start) {
            ResultSceneType = ResultType.Ready;

            m_goReadyDialog.animation.Play();
            m_goItemDescription.animation.Play();
        }
        else if(ResultSceneType == ResultType.Ranking) {
            ResultSceneType = ResultType.Ready;
			if ( EventMgr.SHOW_FACEBOOK )
			{
				m_goRankingFacebookDialog.animation.Play("hideResult_2");
			}
			else {
				m_goRankingDialog.animation.Play("hideResult_2");
			}

            m_goReadyDialog.animation.Play();
            m_goItemDescription.animation.Play();
        }
        else if(ResultSceneType == ResultType.Ready) {
            ResultSceneType = ResultType.Ready;
        }
        else if(ResultSceneType == ResultType.Result) {
            ResultSceneType = ResultType.Ready;
            m_goResultDialog.animation.Play("hideResult");
            m_goReadyDialog.animation.Play();
            m_goItemDescription.animation.Play();
        }
        else if(ResultSceneType == ResultType.BuyCoin) {
            ResultSceneType = ResultType.Ready;
            m_goBuyCoinDialog.animation.Play("hideResult_2");
            m_goReadyDialog.animation.Play();
            m_goItemDescription.animation.Play();
        }
        else if(ResultSceneType == ResultType.BuySsainpen) {
            ResultSceneType = ResultType.Ready;
            m_goBuySsainpenDialog.animation.Play("hideResult_2");
            m_goReadyDialog.animation.Play();
            m_goItemDescription.animation.Play();
        }
        else if(ResultSceneType == ResultType.BuySuhumpyo) {
            ResultSceneType = ResultType.Ready;
            m_goBuySuhumpyoDialog.animation.Play("hideResult_2");
            m_goReadyDialog.animation.Play();
            m_goItemDescription.animation.Play();
        }

        m_goTimeItem.GetComponent<BelnoniaGetUseTimeItem>().TimeSave();
        // The camera plays its default clip on every pass, including when already in Ready.
        m_mainCamera.animation.Play();
    }

    /// <summary>
    /// m_bPressGoInGame stops repeated taps from sending more start requests. It is cleared by a
    /// type 2 reply, a failed type 2 request, or Delay.
    /// </summary>
    void GoInGame()
    {
        if(!m_bPressGoInGame) {
            m_bPressGoInGame = true;
            SaveInfoToServer(2);
        }
    }

    /// <summary>
    /// First copies the active LEVEL, LEVEL_POINT and item levels into the selected character's own
    /// keys, so the payload carries all three characters. Nothing is copied when SelectedCharacter
    /// is not 0, 1 or 2.
    /// </summary>
    void SaveInfoToServer(int nSaveType)
    {
		int nSelectedCharacter = PlayerPrefs.GetInt("SelectedCharacter");

		if(nSelectedCharacter == 0) {
			PlayerPrefs.SetInt("JAESU_LEVEL", PlayerPrefs.GetInt("LEVEL"));
			PlayerPrefs.SetInt("JAESU_LEVEL_POINT", PlayerPrefs.GetInt("LEVEL_POINT"));
			PlayerPrefs.SetInt("JAESU_ITEM_ONE_LEVEL", PlayerPrefs.GetInt("ITEM_ONE_LEVEL"));
			PlayerPrefs.SetInt("JAESU_ITEM_TWO_LEVEL", PlayerPrefs.GetInt("ITEM_TWO_LEVEL"));
			PlayerPrefs.SetInt("JAESU_ITEM_THREE_LEVEL", PlayerPrefs.GetInt("ITEM_THREE_LEVEL"));
		}
		else if(nSelectedCharacter == 1) {
			PlayerPrefs.SetInt("MAK_LEVEL", PlayerPrefs.GetInt("LEVEL"));
			PlayerPrefs.SetInt("MAK_LEVEL_POINT", PlayerPrefs.GetInt("LEVEL_POINT"));
			PlayerPrefs.SetInt("MAK_ITEM_ONE_LEVEL", PlayerPrefs.GetInt("ITEM_ONE_LEVEL"));
			PlayerPrefs.SetInt("MAK_ITEM_TWO_LEVEL", PlayerPrefs.GetInt("ITEM_TWO_LEVEL"));
			PlayerPrefs.SetInt("MAK_ITEM_THREE_LEVEL", PlayerPrefs.GetInt("ITEM_THREE_LEVEL"));
		}
		else if(nSelectedCharacter == 2) {
			PlayerPrefs.SetInt("GRAND_LEVEL", PlayerPrefs.GetInt("LEVEL"));
			PlayerPrefs.SetInt("GRAND_LEVEL_POINT", PlayerPrefs.GetInt("LEVEL_POINT"));
			PlayerPrefs.SetInt("GRAND_ITEM_ONE_LEVEL", PlayerPrefs.GetInt("ITEM_ONE_LEVEL"));
			PlayerPrefs.SetInt("GRAND_ITEM_TWO_LEVEL", PlayerPrefs.GetInt("ITEM_TWO_LEVEL"));
			PlayerPrefs.SetInt("GRAND_ITEM_THREE_LEVEL", PlayerPrefs.GetInt("ITEM_THREE_LEVEL"));
		}

        // Joins 29 values with '|' in a fixed order, and GETITEM_TIME is the only string among
        // them. Adding, removing or reordering keys changes what the server gets at each position.
        string strData = PlayerPrefs.GetInt("TIMEITEM") + "|" +
            PlayerPrefs.GetInt("SSAINPEN") + "|" +
                PlayerPrefs.GetInt("COIN") + "|" +
                PlayerPrefs.GetInt("BEST_SCORE") + "|" +
                PlayerPrefs.GetInt("TOTAL_BEST_SCORE") + "|" +
                PlayerPrefs.GetString("GETITEM_TIME") + "|" +

                PlayerPrefs.GetInt("JaeSuOpen") + "|" +
                PlayerPrefs.GetInt("MakDungOpen") + "|" +
                PlayerPrefs.GetInt("GrandOpen") + "|" +
                PlayerPrefs.GetInt("SelectedCharacter") + "|" +

                PlayerPrefs.GetInt("JAESU_LEVEL") + "|" +
                PlayerPrefs.GetInt("JAESU_LEVEL_POINT") + "|" +
                PlayerPrefs.GetInt("JAESU_ITEM_ONE_LEVEL") + "|" +
                PlayerPrefs.GetInt("JAESU_ITEM_TWO_LEVEL") + "|" +
                PlayerPrefs.GetInt("JAESU_ITEM_THREE_LEVEL") + "|" +

                PlayerPrefs.GetInt("MAK_LEVEL") + "|" +
                PlayerPrefs.GetInt("MAK_LEVEL_POINT") + "|" +
                PlayerPrefs.GetInt("MAK_ITEM_ONE_LEVEL") + "|" +
                PlayerPrefs.GetInt("MAK_ITEM_TWO_LEVEL") + "|" +
                PlayerPrefs.GetInt("MAK_ITEM_THREE_LEVEL") + "|" +

                PlayerPrefs.GetInt("GRAND_LEVEL") + "|" +
                PlayerPrefs.GetInt("GRAND_LEVEL_POINT") + "|" +
                PlayerPrefs.GetInt("GRAND_ITEM_ONE_LEVEL") + "|" +
                PlayerPrefs.GetInt("GRAND_ITEM_TWO_LEVEL") + "|" +
                PlayerPrefs.GetInt("GRAND_ITEM_THREE_LEVEL") +"|" +

                PlayerPrefs.GetInt("ETC_ITEM_ONE") + "|" +
                PlayerPrefs.GetInt("ETC_ITEM_TWO") + "|" +
                PlayerPrefs.GetInt("ETC_ITEM_THREE") +"|" +
                PlayerPrefs.GetInt("INAPP_SHOW_AD");
               
        string strEncData = Aes.EncryptString( strData, "YOUR_AES_KEY_16B");
        
        // The request is keyed by the saved ID, so with no ID saved the userid field goes out
        // empty.
        m_db.GET ( m_strInsertData + PlayerPrefs.GetString("ID") 
                  + m_strData + XmlParser.UTF8Encording(strEncData), nSaveType);
    }

    /// <summary>
    /// m_bResult and m_bDisableBtn together form the GoRanking and GoReady guard. m_bDisableBtn
    /// starts true and only EndScoreAnim clears it; m_bBestScore passes a new best from DoResult to
    /// EndScoreAnim.
    /// </summary>
    private bool m_bResult = false;
    private bool m_bDisableBtn = true;
    private bool m_bBestScore = false;
    private bool m_bPressGoInGame = false;

    /// <summary>
    /// Runs after the delayed start sound. FIRST_START at 100 means the help scene was already
    /// shown, so secondeLoading loads. Otherwise the flag is set to 100 and helpScene loads first.
    /// The start lock is cleared in both cases.
    /// </summary>
    void Delay()
    {
        if(PlayerPrefs.GetInt("FIRST_START") == 100) {
            m_bPressGoInGame = false;

            Application.LoadLevel("secondeLoading");
        }
        else {
            m_bPressGoInGame = false;

            PlayerPrefs.SetInt("FIRST_START", 100);
            PlayerPrefs.Save();
            Application.LoadLevel("helpScene");
        }
    }

    /// <summary>
    /// Alert button: closes the no-time-item alert, turns the buttons back on, and opens the
    /// Suhumpyo purchase dialog.
    /// </summary>
    public void GoBuy()
    {
        GetAddSuhumpyo();
        SetButtonEnable();
        m_goBlack.animation.Play("HideBlackBG");
        m_goAlertDialog.animation.Play("pauseOut");
        EnableBtn(true);
    }

    /// <summary>
    /// Alert button that only closes the alert and turns every button back on.
    /// </summary>
    public void GoOk()
    {
        SetButtonEnable();
        m_goBlack.animation.Play("HideBlackBG");
        m_goAlertDialog.animation.Play("pauseOut");
        EnableBtn(true);
    }

    void SetButtonEnable()
    {
        m_goBtMain.GetComponent<BelnoniaButton>().m_bAble = true;
        m_goBtReady.GetComponent<BelnoniaButton>().m_bAble = true;
        m_goBtRankingReady.GetComponent<BelnoniaButton>().m_bAble = true;
        m_goBtReadyMain.GetComponent<BelnoniaButton>().m_bAble = true;
        m_goBtReadyStart.GetComponent<BelnoniaButton>().m_bAble = true;
        m_goBtAddCoin.GetComponent<BelnoniaButton>().m_bAble = true;
        m_goBtAddSuhumpyo.GetComponent<BelnoniaButton>().m_bAble = true;
        m_goBtAddSsainpen.GetComponent<BelnoniaButton>().m_bAble = true;
    }

    void SetButtonDisable()
    {
        m_goBtMain.GetComponent<BelnoniaButton>().m_bAble = false;
        m_goBtReady.GetComponent<BelnoniaButton>().m_bAble = false;
        m_goBtRankingReady.GetComponent<BelnoniaButton>().m_bAble = false;
        m_goBtReadyMain.GetComponent<BelnoniaButton>().m_bAble = false;
        m_goBtReadyStart.GetComponent<BelnoniaButton>().m_bAble = false;
        m_goBtAddCoin.GetComponent<BelnoniaButton>().m_bAble = false;
        m_goBtAddSuhumpyo.GetComponent<BelnoniaButton>().m_bAble = false;
        m_goBtAddSsainpen.GetComponent<BelnoniaButton>().m_bAble = false;
    }

    /// <summary>
    /// Opens the coin purchase dialog from any state by hiding the current dialog and setting
    /// BuyCoin. When already in BuyCoin it returns after the click sound, so the dialog is not
    /// replayed.
    /// </summary>
    void GetAddCoin()
    {
		m_nguiAddCharacter.Hide(false);
		
        soundPlayer.Play(0, 6, false, false, 1, 1);

        if(ResultSceneType == ResultType.BuyCoin) {
            return;
        }

        // Leaving Ready switches to the same sound call that DoRanking and DoResult make, in place
        // of the one DoReady makes.
        if(ResultSceneType == ResultType.Ready) {
            soundPlayer.Play(0, 0, true, true, 0.8f, 1);
        }

        if(ResultSceneType == ResultType.Start) {
        }
        else if(ResultSceneType == ResultType.Ranking) {
            /// ResultType.Start일때 제외
			if ( EventMgr.SHOW_FACEBOOK )
			{
				m_goRankingFacebookDialog.animation.Play("hideResult_2");
			}
			else {
				m_goRankingDialog.animation.Play("hideResult_2");
			}
        }
        else if(ResultSceneType == ResultType.Ready) {
            /// ResultType.Start일때 제외
            m_goReadyDialog.animation.Play("hideResult_2");
            m_goItemDescription.animation.Play("hideItemDescription");
			m_mainCamera.animation.Play("mainCameraZoomIn");
        }
        else if(ResultSceneType == ResultType.Result) {
            /// ResultType.Start일때 제외
            m_goResultDialog.animation.Play("hideResult");
        }
        else if(ResultSceneType == ResultType.BuyCoin) {
        }
        else if(ResultSceneType == ResultType.BuySsainpen) {
            m_goBuySsainpenDialog.animation.Play("hideResult_2");
        }
        else if(ResultSceneType == ResultType.BuySuhumpyo) {
            m_goBuySuhumpyoDialog.animation.Play("hideResult_2");
        }

        // Only the ranking view shows the ID card, so only that state hides it.
        if(ResultSceneType == ResultType.Ranking) {
            m_goIDCard.animation.Play("IDCard_out");
        }

        // The state is set last, after the hide branches above have read the old one.
        ResultSceneType = ResultType.BuyCoin;
        m_goBuyCoinDialog.animation.Play();
    }

    /// <summary>
    /// Same pattern as GetAddCoin, for the Ssainpen purchase dialog. ItemMgr's buy event also
    /// reaches it.
    /// </summary>
    void GetAddSsainpen()
    {
		m_nguiAddCharacter.Hide(false);
		
        soundPlayer.Play(0, 6, false, false, 1, 1);

        if(ResultSceneType == ResultType.BuySsainpen) {
            return;
        }

        if(ResultSceneType == ResultType.Ready) {
            soundPlayer.Play(0, 0, true, true, 0.8f, 1);
        }

        if(ResultSceneType == ResultType.Start) {
        }
        else if(ResultSceneType == ResultType.Ranking) {
            /// ResultType.Start일때 제외
			if ( EventMgr.SHOW_FACEBOOK )
			{
				m_goRankingFacebookDialog.animation.Play("hideResult_2");
			}
			else {
				m_goRankingDialog.animation.Play("hideResult_2");
			}
        }
        else if(ResultSceneType == ResultType.Ready) {
            /// ResultType.Start일때 제외
            m_goReadyDialog.animation.Play("hideResult_2");
            m_goItemDescription.animation.Play("hideItemDescription");
			m_mainCamera.animation.Play("mainCameraZoomIn");
        }
        else if(ResultSceneType == ResultType.Result) {
            /// ResultType.Start일때 제외
            m_goResultDialog.animation.Play("hideResult");
        }
        else if(ResultSceneType == ResultType.BuyCoin) {
            m_goBuyCoinDialog.animation.Play("hideResult_2");
        }
        else if(ResultSceneType == ResultType.BuySsainpen) {
        }
        else if(ResultSceneType == ResultType.BuySuhumpyo) {
            m_goBuySuhumpyoDialog.animation.Play("hideResult_2");
        }

        if(ResultSceneType == ResultType.Ranking) {
            m_goIDCard.animation.Play("IDCard_out");
        }

        ResultSceneType = ResultType.BuySsainpen;
        m_goBuySsainpenDialog.animation.Play();
    }

    /// <summary>
    /// Same pattern, for the Suhumpyo purchase dialog. GoBuy calls it from the no-time-item alert.
    /// </summary>
    void GetAddSuhumpyo()
    {
		m_nguiAddCharacter.Hide(false);
		
        soundPlayer.Play(0, 6, false, false, 1, 1);

        if(ResultSceneType == ResultType.BuySuhumpyo) {
            return;
        }

        if(ResultSceneType == ResultType.Ready) {
            soundPlayer.Play(0, 0, true, true, 0.8f, 1);
        }

        if(ResultSceneType == ResultType.Start) {
        }
        else if(ResultSceneType == ResultType.Ranking) {
            /// ResultType.Start일때 제외
			if ( EventMgr.SHOW_FACEBOOK )
			{
				m_goRankingFacebookDialog.animation.Play("hideResult_2");
			}
			else {
				m_goRankingDialog.animation.Play("hideResult_2");
			}
        }
        else if(ResultSceneType == ResultType.Ready) {
            /// ResultType.Start일때 제외
            m_goReadyDialog.animation.Play("hideResult_2");
            m_goItemDescription.animation.Play("hideItemDescription");
			m_mainCamera.animation.Play("mainCameraZoomIn");
        }
        else if(ResultSceneType == ResultType.Result) {
            /// ResultType.Start일때 제외
            m_goResultDialog.animation.Play("hideResult");
        }
        else if(ResultSceneType == ResultType.BuyCoin) {
            m_goBuyCoinDialog.animation.Play("hideResult_2");
        }
        else if(ResultSceneType == ResultType.BuySsainpen) {
            m_goBuySsainpenDialog.animation.Play("hideResult_2");
        }
        else if(ResultSceneType == ResultType.BuySuhumpyo) {
        }

        if(ResultSceneType == ResultType.Ranking) {
            m_goIDCard.animation.Play("IDCard_out");
        }

        ResultSceneType = ResultType.BuySuhumpyo;
        m_goBuySuhumpyoDialog.animation.Play();
    }

	// Update is called once per frame
	void Update ()
	{
	}
}
