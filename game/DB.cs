using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class DB : MonoBehaviour 
{
	public RequestFinishDelegate OnRequestFinishMethod;
	int m_nType = -1;
	
	
	// Use this for initialization
	void Start () 
	{
	}
	
	
	// Update is called once per frame
	void Update () 
	{
	}    


	//	How to get URL from Google Spread Sheet is as below
	//	01. On File menu, choose Publish to the Web...
	//	02. On the Whole Document tab, choose Entire Document from the first drop-down list
	//	03. Choose Comma-separated values (.csv) from the second drop-down list
	//	04. Leave Automatically republish when changes are made selected so your app is always updated
	//	05. Choose Publish.
	//	06. Copy URL
	
	//	Approach to get information from Spread sheet the combination of execising \"SELECT\" and replacing \" \"  to \"%20\" (for blank)
	//	01. You need to set your columns name, assume this is like a LIST 
	//	: for example Table in your Spread Sheet has columns (deviceID - nUserID - strData - intData1 - intData2)
	//	02. Query "select" is executed at first to select data from following column
	//	03. Using the "strData - intData1" as an example, if you want to request information of id = "distinctMarking01" from your spreadsheet,
	//	03-1 : write query as follows :
	//  "select%20B,C,D,E+where+C+%3D+'distinctMarking01'";
	//	03-2 :
	//	"select%20" : go straight to %20
	//	"B,C,D,E" : select column named strData - intData2
	//	"+where+" : apply condition for selecting
	//	"C+%3D+" : use symbol instead of " " letter (if want select whole Table, "select%20*+")
	//	"'distinctMarking01'" : Value to request information
    //	03-3 :
	//	RETURN COLUMN FOR KOREAN
	//	A column[deviceID] : 기기ID
	//	B column[strData] : 채색 상태 정보
	//	C column[intData1] : 구별 퍼즐 정답 여부
	//	D column[intData2] : 단계
	//	E column[intDaata3] : 그림
	
	public WWW GET(string url, int nType)
	{
		// Stored but never read; the request type reaches the callback through the coroutine
		// argument instead.
		m_nType = nType;

		WWW www = new WWW(url);
		StartCoroutine(WaitForRequest(www, nType));

		return www;
	}


	/// <summary>
	/// Each dictionary entry becomes a form field; the request starts immediately and the returned
	/// WWW can also be polled.
	/// </summary>
	public WWW POST(string url, Dictionary<string,string> post, int nType)
	{	
		m_nType = nType;

		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post) 
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		
		WWW www = new WWW(url, form);		
		StartCoroutine(WaitForRequest(www, nType));

		return www;
	}	
	
	/// <summary>
	/// Reports completion to OnRequestFinishMethod, which must be assigned before GET or POST is
	/// called or the callback throws.
	/// </summary>
	private IEnumerator WaitForRequest(WWW www, int nType)
	{
		yield return www;

		// Only a transport error counts as failure; an error page with a null error still reports
		// success.
		if (www.error == null) 
		{
			OnRequestFinishMethod(nType, true, www);
		}
		else
		{
			OnRequestFinishMethod(nType, false, www);
		}
	}
}
