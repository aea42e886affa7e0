/*
 * Fetches a global score ranking over HTTP, reconciles it with the locally stored best score, and
 * fills an NGUI grid with one row per player. Every request goes through m_db with a type code
 * that OnRequestFinish switches on: 2 fetches the player's own score plus the list, 3 fetches the
 * list when no ID is stored, and 1 submits a score and, on success, requests type 2 again. Parsed
 * rows collect in m_ltFriendsInfo and are copied into the shared
 * StaticFacebookInfo.m_LocalServerList. SetNewRankingLocal then sorts them, and the AddingItems
 * coroutine builds the rows through SetListItem and AddItem. The PlayerPrefs keys "ID", "LoadGame"
 * and "BEST_SCORE" decide which path runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;

public class Ranking : MonoBehaviour {
	public string m_strGetAllScoreUrl 	= "http://scores.example/app_api/score/getaplus/get_score.php";
	/// <summary>
	/// The stored ID is appended directly to these query strings. For an insert,
	/// m_strAdderInsertScore and the score follow, giving "?userid=&lt;id&gt;&amp;score=&lt;n&gt;".
	/// </summary>
	public string m_strGetMyAllScoreUrl 	= "http://scores.example/app_api/score/getaplus/get_score.php?userid=";
	public string m_strInsertScoreUrl		= "http://scores.example/app_api/score/getaplus/set_score.php?userid=";
	public string m_strAdderInsertScore		= "&score=";
	
	public UIGrid m_grid;
	public GameObject m_item;
	
	public UILabel m_lbMyScore;
	public UILabel m_lbMyOrder;
	
	public DB m_db;
	public NGUIShowAndHide m_spLoading;
	
	public bool m_bStartGetScore = false;
	
	private string m_strName = string.Empty;
	
	/// <summary>
	/// Holds FriendsInfo rows parsed from responses. Only SetNewRanking clears it, so a response
	/// that adds nothing leaves the earlier rows in place.
	/// </summary>
	private ArrayList m_ltFriendsInfo = new ArrayList();
	/// <summary>
	/// Set after SetNewRankingLocal has re-requested the ranking once. A list that lacks the local
	/// player therefore triggers at most one extra fetch.
	/// </summary>
	private bool bRun = false;
	
	void Start () {
		
		// The ID is cached before any request because SetNewRankingLocal and SetListItem match
		// rows against it. A fetch starts here only when LoadGame is negative and an ID is stored.
		StaticFacebookInfo.m_strMyLocalID = PlayerPrefs.GetString ("ID");
		if (PlayerPrefs.GetInt ("LoadGame") < 0) {
			if (StaticFacebookInfo.m_strMyLocalID != null && 
						StaticFacebookInfo.m_strMyLocalID !=  string.Empty) {				
				SetNewRanking();
			}
		}
		
	}
	
	public void SetNewRanking() {
		
		// The callback must be assigned before GET, because every m_db completion is routed to
		// OnRequestFinish through it.
		m_db.OnRequestFinishMethod = OnRequestFinish;
		m_ltFriendsInfo.Clear();
		
		string strID = PlayerPrefs.GetString ("ID");
		
		// A stored ID selects type 2, which also returns the player's own score. Without one, type
		// 3 returns only the shared list.
		if (strID != null && strID != string.Empty) {
			m_db.GET(m_strGetMyAllScoreUrl + strID, 2);
		}
		else {
			m_db.GET(m_strGetAllScoreUrl, 3);
		}
		
		
		
	}
	
	/// <summary>
	/// On failure only the loading indicator is hidden, and the list is neither rebuilt nor
	/// redrawn. Every response is read through its first rt_code element. Outside the type 2 try
	/// block, a missing element makes Item(0) null and the InnerXml access throws.
	/// </summary>
	private void OnRequestFinish(int nType, bool bSuccess, WWW www) {
		
		if(!bSuccess)
		{
			m_spLoading.Hide(false);
			return;
		}
		
		XmlDocument xmlDoc = XmlParser.loadXml(www.text);
		XmlElement xmlRoot = xmlDoc.DocumentElement;
		XmlNodeList nodes = xmlRoot.GetElementsByTagName("rt_code");
		
		if(nType == 1)
		{
			if(nodes.Item (0).InnerXml != null && nodes.Item(0).InnerXml != string.Empty)
			{
				// Code "0" after a score submit re-fetches type 2 and returns, so the list is not
				// rebuilt from rows gathered before the submit. Other codes are only logged, and
				// control falls through to rebuild from whatever m_ltFriendsInfo holds.
				if(nodes.Item (0).InnerXml == "0")
				{
					string strID = PlayerPrefs.GetString ("ID");
			
					m_db.GET(m_strGetMyAllScoreUrl + strID, 2);
					
					Debug.Log (nodes.Item (0).InnerXml);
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
		}
		else if(nType == 2)
		{
			try
			{
				if(nodes.Item (0).InnerXml != null && nodes.Item(0).InnerXml != string.Empty)
				{
					if(nodes.Item (0).InnerXml == "0")
					{
						// Children of my_score are matched by tag name. A non-numeric score makes
						// int.Parse throw into the catch below, after which the rebuild still runs
						// with the rows gathered so far.
						nodes = xmlRoot.GetElementsByTagName ("my_score");
						
						foreach(XmlNode xml in nodes) {
							for(int i = 0 ; i < xml.ChildNodes.Count ; i++) {
								if(xml.ChildNodes[i].Name == "score")
								{
									m_lbMyScore.text = xml.ChildNodes[i].InnerText;
									
									StaticFacebookInfo.m_strMyScore = m_lbMyScore.text;
									
									NGUIFacebook.Get ().SetUserScore (StaticFacebookInfo.m_strMyID,int.Parse(m_lbMyScore.text));
									
									// A server score of zero resets both local score prefs. As a
									// result, nBest below reads 0 and no upload is triggered.
									if(int.Parse(m_lbMyScore.text) == 0)
									{
										PlayerPrefs.SetInt("SCORE", 0);
										PlayerPrefs.SetInt ("BEST_SCORE", 0);
										
										if(PlayerPrefs.GetInt ("USE_FACEBOOK") == -1)
										{	
											NGUIFacebook.Get ().SetUserScore (StaticFacebookInfo.m_strMyID, 0);
										}
									}
								}
								else if(xml.ChildNodes[i].Name == "ranking")
								{
									m_lbMyOrder.text = xml.ChildNodes[i].InnerText;
								}
								else if(xml.ChildNodes[i].Name == "name")
								{
									m_strName = xml.ChildNodes[i].InnerText;
								}
							}
						}
						
						// If the server score is below the local best, the best is uploaded as
						// type 1 and nothing is drawn yet. For example, server 120 and BEST_SCORE
						// 300 send score 300; the type 1 success then reloads type 2, which reads
						// 300 and takes the else branch.
						int nBest = PlayerPrefs.GetInt ("BEST_SCORE");
						
						if(Convert.ToInt32(m_lbMyScore.text) < nBest)
						{
							m_db.GET (m_strInsertScoreUrl + 
											PlayerPrefs.GetString ("ID") +
											m_strAdderInsertScore +
											nBest.ToString(), 1);
							
							return;
						}
						else
						{
							// Tags not listed below are ignored, and a tag that is absent leaves
							// its field as an empty string.
							nodes = xmlRoot.GetElementsByTagName ("user_score");
							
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
								
								// The system_reset value is kept only from the row whose userid
								// equals the stored ID.
								if(strID.Equals (PlayerPrefs.GetString ("ID")))
								{
									StaticFacebookInfo.m_strSystemReset = strAwardYN;
								}
								
								m_ltFriendsInfo.Add(new FriendsInfo(strID, strName, strScore, strLastScore));
							}
						}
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
				}
			}
			catch(Exception ex)
			{
				Debug.Log (ex.Message);
			}
		}
		else if(nType == 3)
		{
			if(nodes.Item (0).InnerXml != null && nodes.Item(0).InnerXml != string.Empty)
			{
				if(nodes.Item (0).InnerXml == "0")
				{
					nodes = xmlRoot.GetElementsByTagName ("user_score");
						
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
								// Unlike the type 2 path, names here pass through
								// XmlParser.UTF8Decording before being stored.
								strName = XmlParser.UTF8Decording(xml.ChildNodes[i].InnerText);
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
						
						if(strID.Equals (PlayerPrefs.GetString ("ID")))
						{
							StaticFacebookInfo.m_strSystemReset = strAwardYN;
						}
								
						m_ltFriendsInfo.Add(new FriendsInfo(strID, strName, strScore, strLastScore));
					}
					
					// The list from type 3 has no own-score section, so both labels are cleared.
					m_lbMyScore.text = string.Empty;
					m_lbMyOrder.text = string.Empty;
					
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
		}
		
		// The rows are copied into a new typed array that replaces the shared list each time
		// control reaches this point.
		StaticFacebookInfo.m_LocalServerList = new FriendsInfo[m_ltFriendsInfo.Count];
		
		for(int i = 0 ; i < m_ltFriendsInfo.Count ; i++)
		{
			StaticFacebookInfo.m_LocalServerList[i] = (FriendsInfo)m_ltFriendsInfo[i];
		}
		
		SetNewRankingLocal();
	}
	

	/// <summary>
	/// Before sorting, the score in the row matching m_strMyLocalID is overwritten with
	/// m_strMyScore, so the drawn value follows the latest known score. Rows without a score tag
	/// hold an empty string, which makes long.Parse throw in the comparator.
	/// </summary>
	public void SetNewRankingLocal() {
		
		if(StaticFacebookInfo.m_LocalServerList != null)
		{
			bool bSame = false;
			
			for(int i = 0 ; i < StaticFacebookInfo.m_LocalServerList.Length ; i++)
			{
				if(StaticFacebookInfo.m_LocalServerList[i].m_strID.Equals (StaticFacebookInfo.m_strMyLocalID))
				{
					StaticFacebookInfo.m_LocalServerList[i].m_strScore = StaticFacebookInfo.m_strMyScore;
					bSame = true;
					break;
				}
			}
			
			// If the player's row is missing, LoadGame is non-negative and no retry has run yet, a
			// fresh request replaces drawing. The retry's response comes back here, and bRun then
			// forces the sort-and-draw branch.
			if(bRun == false && bSame == false && PlayerPrefs.GetInt ("LoadGame") >= 0)
			{
				SetNewRanking();
				bRun = true;
			}
			else
			{
				// An ascending sort followed by Reverse leaves the highest score first.
				System.Array.Sort<FriendsInfo>(StaticFacebookInfo.m_LocalServerList,
												delegate(FriendsInfo a, FriendsInfo b) {
		        									return long.Parse(a.m_strScore).CompareTo(long.Parse(b.m_strScore));
													}); // Array Ascending Sorting
				
				System.Array.Reverse(StaticFacebookInfo.m_LocalServerList);         // Array Reverse.
				
				StartCoroutine(AddingItems());
			}
		}
	}
	
	/// <summary>
	/// Ranks are shared on ties, and the next distinct score takes its position: scores 900, 900,
	/// 500 get ranks 1, 1, 3. The whole loop runs in the first frame; the final yield only ends the
	/// coroutine one frame later.
	/// </summary>
	IEnumerator AddingItems()
	{
		int nOrder = 0;
		
		for(int i = 0 ; i < StaticFacebookInfo.m_LocalServerList.Length ; i++)
		{
			if(i > 0)
			{
				if(long.Parse (StaticFacebookInfo.m_LocalServerList[i].m_strScore) ==
					long.Parse (StaticFacebookInfo.m_LocalServerList[i - 1].m_strScore))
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
			
			// The own-score labels are filled from the row matching m_strMyID. SetListItem may
			// overwrite them for the first row.
			if(StaticFacebookInfo.m_strMyID.Equals (StaticFacebookInfo.m_LocalServerList[i].m_strID)) 
			{
				m_lbMyScore.text = StaticFacebookInfo.m_strMyScore;
				m_lbMyOrder.text = nOrder.ToString ();
			}
			
			// The first row fills the m_item template itself, and every later row is a new clone
			// created in SetListItem. Each row's computed rank is also written back into the
			// shared list.
			if(i == 0)
			{
				StaticFacebookInfo.m_LocalServerList[i].m_lOrder = nOrder;
				
				SetListItem(StaticFacebookInfo.m_LocalServerList[i].m_strID, 
						StaticFacebookInfo.m_LocalServerList[i].m_strName, 
						StaticFacebookInfo.m_LocalServerList[i].m_strScore, nOrder.ToString (), true);
			}
			else
			{
				StaticFacebookInfo.m_LocalServerList[i].m_lOrder = nOrder;
				SetListItem(StaticFacebookInfo.m_LocalServerList[i].m_strID, StaticFacebookInfo.m_LocalServerList[i].m_strName, StaticFacebookInfo.m_LocalServerList[i].m_strScore, nOrder.ToString (), false);
			}
		}
		
		// Asks UIGrid to lay out the new children on its next update.
		m_grid.repositionNow = true;
		
		m_spLoading.Hide (false);
		
		yield return null;
	}
	
	/// <summary>
	/// Rows whose ID equals a non-empty m_strMyLocalID get the highlighted background. When bFirst
	/// is true, the template keeps its current parent, and its values also go to the own-score
	/// labels.
	/// </summary>
	void SetListItem(string strId, string strName, string strScore, string strOrder, bool bFirst)
	{		
		bool bSame = false;
		
		if(StaticFacebookInfo.m_strMyLocalID != null && StaticFacebookInfo.m_strMyLocalID != string.Empty &&
			StaticFacebookInfo.m_strMyLocalID.Equals (strId)) 
		{
			bSame = true;
		}
		
		if(bFirst == true)
		{
			if(bSame == true)
			{
				m_lbMyScore.text = strScore;
				m_lbMyOrder.text = strOrder;
			}
			else{}
			
			AddItem(m_item, strOrder, strName,  strScore, bFirst, bSame);
			bFirst = false;
		}
		else
		{
			GameObject go = (GameObject) Instantiate(m_item);
			AddItem(go, strOrder, strName,  strScore, bFirst, bSame);
		}
	}
	
	/// <summary>
	/// Clones (bHaveParent false) are parented under the grid with unit scale and a z of -0.05. The
	/// child named "score" receives the name, and the one named "id" receives the score. int.Parse
	/// throws on a non-numeric order or score.
	/// </summary>
	void AddItem(GameObject go, string strOrder, string strName, string strScore, bool bHaveParent, bool bSameID)
	{
		strOrder = strOrder.Trim ();
		strScore = strScore.Trim ();
		
		if(bHaveParent == false)
		{
			go.transform.parent = m_grid.transform;
			go.transform.position = new Vector3(0f, 0f, -0.05f);
			go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}	

		Transform item = go.transform.FindChild ("score");
		UILabel lb = item.gameObject.GetComponent <UILabel>();
		lb.text = strName;

		item = go.transform.FindChild ("order");
		lb = item.gameObject.GetComponent <UILabel>();
		lb.text = string.Empty;
		
		item = go.transform.FindChild ("sts");
		UISprite sp = item.gameObject.GetComponent <UISprite>();
		
		// Ranks 1 to 3 with a non-zero score hide the number and use the "1st", "2st" or "3st"
		// sprite. A zero score, or any rank above 3, shows the number with the "alpha" sprite. For
		// example, rank 2 with score 0 shows "2" with "alpha".
		if(int.Parse (strOrder) == 1)
		{
			if(int.Parse (strScore) == 0)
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
		else if(int.Parse (strOrder) == 2)
		{
			if(int.Parse (strScore) == 0)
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
		else if(int.Parse (strOrder) == 3)
		{
			if(int.Parse (strScore) == 0)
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
		
		item = go.transform.FindChild ("id");
		lb = item.gameObject.GetComponent <UILabel>();
		lb.text = strScore;
		
		item = go.transform.FindChild ("bg_item");
		sp = item.gameObject.GetComponent <UISprite>();
		
		// The player's own row gets "bg_item_me", and all other rows get "bg_item".
		if(bSameID == true)
		{
			sp.spriteName = "bg_item_me";
		}
		else
		{
			sp.spriteName = "bg_item";
		}
	}
	
	void Update () {
	
	}
}
