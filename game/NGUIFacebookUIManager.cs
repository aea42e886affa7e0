/*
 * Test screen for the NGUIFacebook wrapper. Start subscribes to its events, and the OnGUI buttons
 * trigger init, score reads and writes, friend loading, logout and posting. Handlers write results
 * to labels, StaticFacebookInfo and PlayerPrefs. When friends load, the user is added, the list is
 * sorted highest score first and stored, and a photo is requested for each entry.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;


public class NGUIFacebookUIManager : MonoBehaviourGUI
{
	public NGUIFacebook m_nguiFacebook;
	public UITexture m_uitexture;
	public UILabel lbInfo;
	public UILabel lbStae;
	public UITexture m_uiFriendTexture;
	public UILabel lbFriendInfo;

	FriendsInfo[] fi;
	
	
	// Use this for initialization
	void Start () 
	{
		// Shows text entry 0 from the wrapper as the state until OnFinishedInit clears it.
		lbStae.text = m_nguiFacebook.m_text.GetText(0);

		m_nguiFacebook.OnFacebookFinishedInitMethod += OnFinishedInit;
		m_nguiFacebook.OnFacebookStateMethod += OnState;
		m_nguiFacebook.OnFacebookLoadScoreFinishedMethod += OnScore;
		m_nguiFacebook.OnFacebookFinishedLoadingFriendInfoMethod += OnLoadedFriends;
	}
	
	
	void OnFinishedInit()
	{
		lbStae.text = string.Empty;
		lbInfo.text = m_nguiFacebook.GetUserID() + " - " + m_nguiFacebook.GetUserName();
		// The inner assignment stores the ID in StaticFacebookInfo, and that same value is saved
		// under the "ID" key.
		PlayerPrefs.SetString("ID", StaticFacebookInfo.m_strMyID = m_nguiFacebook.GetUserID());
		StaticFacebookInfo.m_strMyName = m_nguiFacebook.GetUserName();
	}
	
	
	void OnState(string strInfo)
	{
		lbStae.text = strInfo;
	}	
	
	
	void OnScore(string strID, string strScore)
	{
		lbInfo.text += strScore;
	}
	
	
	void OnLoadedFriends()
	{
		Dictionary<string, FriendsInfo> dicInfo = m_nguiFacebook.GetFriendDic();
		FriendsInfo fiMe = new FriendsInfo(m_nguiFacebook.GetUserID(), m_nguiFacebook.GetUserName(), m_nguiFacebook.GetUserScore(), "0");
		// Adds the user so they are ranked alongside friends; Dictionary.Add throws if the ID is
		// already a key.
		dicInfo.Add(m_nguiFacebook.GetUserID(), fiMe);

		if(dicInfo.Count > 0)
		{
			fi = new FriendsInfo[dicInfo.Count];
			dicInfo.Values.CopyTo(fi, 0);
			
			//sort descend
			System.Array.Sort(fi, (user1, user2)=>long.Parse(user1.m_strScore).CompareTo(long.Parse(user2.m_strScore))); 
			// The sort is ascending by score parsed as long, so reversing gives highest first,
			// e.g. 5, 90, 12 becomes 90, 12, 5; a non-numeric score makes long.Parse throw.
			System.Array.Reverse(fi);
			StaticFacebookInfo.m_fiFriendList = fi;
			PlayerPrefs.SetInt("USE_FACEBOOK", -1);
			
			for (int i = 0; i < fi.Length; i++) 
			{
				Texture2D ttPhoto;
				// A missing photo leaves ttPhoto null, and every iteration sets the same texture, so
				// only the last entry's photo remains.
				StaticFacebookInfo.m_dicPhoto.TryGetValue(fi[i].m_strID, out ttPhoto);
				
				m_nguiFacebook.SetTextureUITexture(m_uiFriendTexture, ttPhoto);
				lbFriendInfo.text += fi[i].m_strName + " - " + fi[i].m_strScore + ", ";
			}
			
		}
		
		if(dicInfo.Count > 0)
		{
			string[] keys = new string[dicInfo.Count];
			dicInfo.Keys.CopyTo(keys, 0);
			
			for (int i = 0; i < keys.Length; i++) 
			{
				FriendsInfo fiFriend = new FriendsInfo();
				dicInfo.TryGetValue(keys[i], out fiFriend);
				
				// Requests a photo for every key, the user included, passing the wrapper's default
				// photo.
				m_nguiFacebook.GetUserPhoto(keys[i], null, m_nguiFacebook.m_ttPhotoDefault, true, true, 100);
			}
		}
	}	
	
	
	void OnGUI () 
	{
		beginColumn();
		{
			if(GUILayout.Button("Initialize Facebook"))
			{
				m_nguiFacebook.Init();
			}

			if(GUILayout.Button("Get User Score"))
			{
				m_nguiFacebook.GetUserScore(m_nguiFacebook.GetUserID());
			}	
			
			if(GUILayout.Button("Set User Scoer"))
			{
				m_nguiFacebook.SetUserScore(m_nguiFacebook.GetUserID(), 90);
			}			
			
			if(GUILayout.Button("Get Friend Info"))
			{
				m_nguiFacebook.GetFriendInfo(true);
			}
		}
		endColumn(true);

		{
			if(GUILayout.Button("Log Out"))
			{
				m_nguiFacebook.LogOut ();
			}
			
			if(GUILayout.Button("Clear Info"))
			{
				lbFriendInfo.text = string.Empty;
			}
			
			if(GUILayout.Button("Post By Dialog"))
			{
				m_nguiFacebook.PostByDialog("http://www.naver.com/", "Naver", "http://img.naver.net/static/www/dl_qr_naver.png", "Naver Logo");
			}
		}
		endColumn();
	}
}
