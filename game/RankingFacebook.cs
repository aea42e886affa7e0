/*
 * Loads scores for the Facebook friend list held in StaticFacebookInfo.m_fiFriendList and draws
 * them as ranked rows in an NGUI grid. SetNewRanking sends all friend IDs in one request, and
 * OnRequestFinish writes the returned scores back into the shared list by position. DoAddingItem
 * then sorts the list and starts AddingItems, which sets ranks and fills rows through AddItem
 * before raising OnFinishedLoading. SetNewRankingLocal skips the request and redraws from the list
 * already held, using cached photos. PostToFacebook posts a screenshot with the best score and
 * shows a message box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;

public class RankingFacebook : MonoBehaviour {
	public string m_strGetFriendsScoreUrl 	= "http://scores.example/app_api/score/getaplus/get_friend_score.php?ids=";
	
	
	public UIGrid m_grid;
	public GameObject m_item;
	
	public UILabel m_lbMyScore;
	public UILabel m_lbMyOrder;
	public NGUIShowAndHide m_spLoading;
	
	public NGUIFacebook m_facebook;
	
	public UITexture 	m_texture;
	public NGUIText 	m_text;
	public Texture2D[]	m_tt;
	
	public DB 			m_db;
	
	public GameObject	m_goBlackBG;
	public GameObject	m_MessageBox;
	public UILabel		m_lbText;
	
	/// <summary>
	/// Starting the ranking fetch here requires USE_FACEBOOK to be -1, LoadGame to be negative and
	/// a stored ID. Otherwise only the loading indicator is hidden.
	/// </summary>
	private bool bHave = false;
	private int nHave = 0;
	
	public FinishedLoadingDelegate OnFinishedLoading;
	
	void Start () {
		StaticFacebookInfo.m_strMyID = PlayerPrefs.GetString ("ID");
		if (PlayerPrefs.GetInt ("USE_FACEBOOK") == -1) {
			if (PlayerPrefs.GetInt ("LoadGame") < 0 &&
						StaticFacebookInfo.m_strMyID != null && 
						StaticFacebookInfo.m_strMyID != string.Empty ) {
				SetNewRanking();	
			}
		}
		else
		{
			m_spLoading.Hide(false);
		}
	}
	
	/// <summary>
	/// The player's row gets the latest m_strMyScore and becomes m_fiMe before the list is sorted.
	/// The ascending sort followed by Reverse leaves the highest score first. A null list draws
	/// nothing and leaves the loading indicator as it is.
	/// </summary>
	void DoAddingItem(bool bLocal = false)
	{
		if(StaticFacebookInfo.m_fiFriendList != null)
		{
			for(int i = 0 ;  i < StaticFacebookInfo.m_fiFriendList.Length ; i++)
			{
				if(StaticFacebookInfo.m_fiFriendList[i].m_strID.Equals (StaticFacebookInfo.m_strMyID))
				{
					StaticFacebookInfo.m_fiFriendList[i].m_strScore = StaticFacebookInfo.m_strMyScore;
					StaticFacebookInfo.m_fiMe = StaticFacebookInfo.m_fiFriendList[i];
					break;
				}
			}
			
			System.Array.Sort<FriendsInfo>(StaticFacebookInfo.m_fiFriendList,
											delegate(FriendsInfo a, FriendsInfo b) {
	        									return long.Parse(a.m_strScore).CompareTo(long.Parse(b.m_strScore));
												}); // Array Ascending Sorting
			
			System.Array.Reverse(StaticFacebookInfo.m_fiFriendList);         // Array Reverse.
			
			StartCoroutine(AddingItems(bLocal));
		}
	}
	
	/// <summary>
	/// The IDs are joined with a trailing comma, so friends "a" and "b" send "a,b,". m_fiFriendList
	/// must be non-null here, because its Length is read.
	/// </summary>
	public void SetNewRanking() {
		
		m_db.OnRequestFinishMethod = OnRequestFinish;
		
		string strData = string.Empty;
		
		for(int i = 0 ;  i < StaticFacebookInfo.m_fiFriendList.Length ; i++)
		{
			strData += StaticFacebookInfo.m_fiFriendList[i].m_strID + ",";
		}
		
		m_db.GET (m_strGetFriendsScoreUrl + strData, 0);
	}
	
	public void SetNewRankingLocal() {
		DoAddingItem (true);
	}
	
	private void OnRequestFinish(int nType, bool bSuccess, WWW www) {
		
		if(bSuccess == false)
		{
			m_spLoading.Hide (false);
			return;
		}
		XmlDocument xmlDoc = XmlParser.loadXml(www.text);
		XmlElement xmlRoot = xmlDoc.DocumentElement;
		XmlNodeList nodes = xmlRoot.GetElementsByTagName("rt_code");
				
		// Code "0" is the only one that fills the list. Every other code is logged, and the method
		// then hides the loading indicator.
		if(nodes.Item (0).InnerXml != null && nodes.Item(0).InnerXml != string.Empty)
		{
			if(nodes.Item (0).InnerXml == "0")
			{
				nodes = xmlRoot.GetElementsByTagName ("friend");
						
				int nCount = 0;
				foreach(XmlNode xml in nodes) {
					string strID = string.Empty;
					string strScore = string.Empty;
					string strOrder = string.Empty;
					string strName = string.Empty;
					string strLastScore = string.Empty;
					string strAwardYN = string.Empty;
					
					for(int i = 0 ; i < xml.ChildNodes.Count ; i++) {
						if(xml.ChildNodes[i].Name == "userid")
						{
							strID = xml.ChildNodes[i].InnerText;	
						}
						else if(xml.ChildNodes[i].Name == "score")
						{
							strScore = xml.ChildNodes[i].InnerText;
						}
						else if(xml.ChildNodes[i].Name == "ranking")
						{
							strOrder = xml.ChildNodes[i].InnerText;
						}
						else if(xml.ChildNodes[i].Name == "name")
						{	
							strName = xml.ChildNodes[i].InnerText;
						}
						else if(xml.ChildNodes[i].Name == "score_last_week")
						{
							strLastScore = xml.ChildNodes[i].InnerText;
						}
						else if(xml.ChildNodes[i].Name == "system_reset")
						{
							strAwardYN = xml.ChildNodes[i].InnerText;
						}
					}
					
					// For the player's own row, the score is also cached as m_strMyScore along
					// with the system_reset value.
					if(strID.Equals (StaticFacebookInfo.m_strMyID))
					{
						StaticFacebookInfo.m_strMyScore = strScore;
						StaticFacebookInfo.m_strFacebookSystemReset = strAwardYN;
						
						m_lbMyScore.text = StaticFacebookInfo.m_strMyScore;
					}
					
					// Each friend element is written to the list entry at the same position, so
					// the response must keep the request's order. A reply with more friend
					// elements than the list throws on the index.
					StaticFacebookInfo.m_fiFriendList[nCount].m_strScore = strScore;
					StaticFacebookInfo.m_fiFriendList[nCount].m_strLastScore = strLastScore;
					
					nCount++;
				}
				// The method returns here without hiding the loading indicator, because
				// AddingItems hides it after drawing.
				DoAddingItem();
				return;
			}
			else if(nodes.Item (0).InnerXml == "100")
			{
				Debug.Log (nodes.Item (0).InnerXml);
			}
			else if(nodes.Item (0).InnerXml == "200")
			{
				Debug.Log (nodes.Item (0).InnerXml);
			}
			else if(nodes.Item (0).InnerXml == "300")
			{
				Debug.Log (nodes.Item (0).InnerXml);
			}
			else if(nodes.Item (0).InnerXml == "400")
			{
				Debug.Log (nodes.Item (0).InnerXml);
			}
		}
		m_spLoading.Hide (false);
	}
	
	/// <summary>
	/// All clones are created up front, one fewer than the entries, because the first entry reuses
	/// m_item. The list must hold at least one entry; an empty list gives a size of -1, and the
	/// allocation throws. Ties share a rank: scores 80, 80, 40 give 1, 1, 3.
	/// </summary>
	IEnumerator AddingItems(bool bLocal)
	{
		GameObject[] goItems = new GameObject[StaticFacebookInfo.m_fiFriendList.Length - 1];
		for(int i = 0 ; i < StaticFacebookInfo.m_fiFriendList.Length - 1 ; i++)
		{
			goItems[i] = (GameObject) Instantiate(m_item);
		}
		
		int nOrder = 0;
		for(int i = 0 ; i < StaticFacebookInfo.m_fiFriendList.Length ; i++)
		{
			if(i > 0)
			{
				if(long.Parse (StaticFacebookInfo.m_fiFriendList[i].m_strScore) ==
					long.Parse (StaticFacebookInfo.m_fiFriendList[i - 1].m_strScore))
				{
										
				}
				else
				{
					nOrder = (i + 1);
				}
			}
			else
			{
				nOrder++;
			}
			
			bool bSameID = false;
			
			if(StaticFacebookInfo.m_strMyID.Equals (StaticFacebookInfo.m_fiFriendList[i].m_strID)) 
			{
				m_lbMyScore.text = StaticFacebookInfo.m_fiFriendList[i].m_strScore;
				m_lbMyOrder.text = nOrder.ToString ();
				
				bSameID = true;
			}
			
			FriendsInfo fi = StaticFacebookInfo.m_fiFriendList[i];
			
			if(i == 0)
			{
				StaticFacebookInfo.m_fiFriendList[i].m_lOrder = nOrder;
				AddItem(m_item, nOrder.ToString(), fi, true, bLocal, bSameID);
			}
			else
			{
				StaticFacebookInfo.m_fiFriendList[i].m_lOrder = nOrder;
				AddItem(goItems[i - 1], nOrder.ToString(), fi, false, bLocal, bSameID);
			}
		}
		m_grid.repositionNow = true;
		
		m_spLoading.Hide (false);	
		
		// The empty catch swallows both a null OnFinishedLoading and any exception its handlers
		// throw.
		try		
		{
			OnFinishedLoading();
		}
		catch{}
		
		yield return null;
	}
	
	/// <summary>
	/// The player's own row shifts m_lOrder into m_lPaseOrder before storing the new rank, so later
	/// code can compare the previous and current positions. The medal rule matches Ranking, except
	/// that the order and score are compared as strings, such as "1" and "0".
	/// </summary>
	void AddItem(GameObject go, string strOrder, FriendsInfo fi, bool bHaveParent, bool isLocal, bool bSameID)
	{
		if(bHaveParent == false)
		{
			go.transform.parent = m_grid.transform;
			go.transform.position = new Vector3(0.0f, 0.0f, -0.05f);	
			go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		
		if(fi.m_strID.Equals (StaticFacebookInfo.m_strMyID))
		{
			m_lbMyOrder.text = strOrder;
			
			StaticFacebookInfo.m_lPaseOrder = StaticFacebookInfo.m_lOrder;
			StaticFacebookInfo.m_lOrder 	= long.Parse (strOrder);
		}
		
		Transform item = go.transform.FindChild ("id");
		UILabel lb = item.gameObject.GetComponent <UILabel>();
		lb.text = fi.m_strScore ;

		
		item = go.transform.FindChild ("order");
		lb = item.gameObject.GetComponent <UILabel>();
		
		
		item = go.transform.FindChild ("st");
		UISprite sp = item.gameObject.GetComponent <UISprite>();
		
		if(strOrder.Equals ("1"))
		{
			if(fi.m_strScore.Equals ("0"))
			{
				lb.text = strOrder;
				sp.spriteName = "alpha";
			}
			else
			{
				lb.text = string.Empty;
				sp.spriteName = "1st";
			}
		}
		else if(strOrder.Equals ("2"))
		{
			if(fi.m_strScore.Equals ("0"))
			{
				lb.text = strOrder;
				sp.spriteName = "alpha";
			}
			else
			{
				lb.text = string.Empty;
				sp.spriteName = "2st";
			}
		}
		else if(strOrder.Equals ("3"))
		{
			if(fi.m_strScore.Equals ("0"))
			{
				lb.text = strOrder;
				sp.spriteName = "alpha";
			}
			else
			{
				lb.text = string.Empty;
				sp.spriteName = "3st";
			}
		}
		else
		{
			lb.text = strOrder;
			sp.spriteName = "alpha";
		}
		
		item = go.transform.FindChild ("photo");
		
		// Any existing UITexture is destroyed and a fresh one is added with an unlit transparent
		// shader, so no photo from an earlier fill stays on a reused row.
		UITexture utPhoto = item.gameObject.GetComponent<UITexture>();
		if (utPhoto != null)
		{
			Destroy(utPhoto);
		}
		
		utPhoto = item.gameObject.AddComponent<UITexture>();
		utPhoto.shader =  Shader.Find ("Unlit/Transparent Colored");
		
		item = go.transform.FindChild ("score");

		lb = item.gameObject.GetComponent <UILabel>();
		lb.text = fi.m_strName;

		if(utPhoto != null)
		{
			// Local redraws take the photo from m_dicPhoto; a missing ID leaves the texture null.
			// Otherwise the photo is requested through NGUIFacebook with its default image.
			if(isLocal)
			{
				Texture2D tt;
				StaticFacebookInfo.m_dicPhoto.TryGetValue(fi.m_strID, out tt);
				utPhoto.mainTexture = tt;			
			}
			else
			{
				if(NGUIFacebook.Get () != null)
				{
					NGUIFacebook.Get ().GetUserPhoto(
						fi.m_strID, 
						utPhoto, 
						NGUIFacebook.Get ().m_ttPhotoDefault,
						true, false, 70);
				}
				else
				{
				}
			}			
		}
		else
		{
		}
		
		item = go.transform.FindChild ("bg_item");
		sp = item.gameObject.GetComponent <UISprite>();
		
		if(bSameID == true)
		{
			sp.spriteName = "bg_item_me";
		}
		else
		{
			sp.spriteName = "bg_item";
		}
	}
	
	/// <summary>
	/// The post text is m_text entry 41, then TOTAL_BEST_SCORE, then entry 42. Entry 43 fills the
	/// message box, whose animation plays together with the black backdrop.
	/// </summary>
	void PostToFacebook()
	{
		m_facebook.PostScreenShotImage (
				m_text.GetText (41) +
				PlayerPrefs.GetInt ("TOTAL_BEST_SCORE") +
				m_text.GetText (42));
		
		m_lbText.text = m_text.GetText (43);
		
		m_goBlackBG.animation.Play();
		m_MessageBox.animation.Play();
	}
	
	void Update () {
	
	}
}
