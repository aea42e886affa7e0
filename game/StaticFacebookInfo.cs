/*
 * Static storage, shared by every script, for the current player's ids, name, score and photo, two
 * FriendsInfo lists and a string-keyed photo cache; no code here checks or resets these values.
 */
using UnityEngine;
using System.Collections.Generic; // For using Dictionary, List

public class StaticFacebookInfo : MonoBehaviour {

	// Save Various Data...
	
	public static FriendsInfo m_fiMe;
	public static string m_strMyID;
	public static string m_strMyLocalID;
	public static string m_strMyName;
	public static string m_strMyScore;
	public static string m_strSystemReset;
	public static string m_strFacebookSystemReset;
	public static long m_lOrder;
	public static long m_lPaseOrder;
	
	public static Dictionary<string, Texture2D> m_dicPhoto = new Dictionary<string, Texture2D>();

	public static Texture2D m_ttMyPhoto;
	
	public static FriendsInfo[] m_fiFriendList;

	public static FriendsInfo[] m_LocalServerList;
}
