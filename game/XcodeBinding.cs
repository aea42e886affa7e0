/*
 * Declares native functions for store pages, local notifications, ads and in-app purchases, plus
 * public static wrappers for game code. Every wrapper shown returns at once without calling its
 * extern, so calls to it have no effect.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;


/// <summary>
/// All members are static, so callers need no instance or scene object to use them.
/// </summary>
public class XcodeBinding : MonoBehaviour
{
	
	// 전체 버전 화면
	[DllImport ("__Internal")]
	static extern void _GoFullVersion();
	
	[DllImport ("__Internal")]
	static extern void _GoWriteReviewKo();
	
	[DllImport ("__Internal")]
	static extern void _GoWriteReviewEn();
	
	[DllImport ("__Internal")]
	static extern void _GoMoreApps();
	
	[DllImport ("__Internal")]
	static extern void _SetNotification(string strTitle, string strTime, string strID);
	
	[DllImport ("__Internal")]
	static extern void _CancelNotification();
	
	[DllImport ("__Internal")]
	static extern void _CancelEachNotification(string strID);
	
	[DllImport ("__Internal")]
	static extern void _SetupAD();
	
	[DllImport ("__Internal")]
	static extern void _ShowAD();
	
	[DllImport ("__Internal")]
	static extern void _HideAD();
	
	[DllImport ("__Internal")]
	static extern void _DoInAppPurchase(string strInAppItemID, int nLanguageType);
	
	[DllImport ("__Internal")]
	static extern void _GetInAppPurchasePriceInfo(string strItemIDs);
    
    /// <summary>
    /// Returns immediately; _GoFullVersion is never reached from here.
    /// </summary>
    public static void goFullVersion()
    {
		return;
    }    
    
    public static void goWriteReviewKo()
    {
		return;
    }
    
    public static void goWriteReviewEn()
    {
		return;
    }   
	
	public static void goMoreApps()
    {
		return;
	}
	
	/// <summary>
	/// Ignores all three arguments and returns.
	/// </summary>
	public static void setNotification(string strTitle, string strTime, string strID)
	{
		return;
	}
	
	public static void cancelNotification()
	{
		return;
	}
	
	public static void cancelEachNotification(string strID)
	{
		return;
	}
	
	public static void setupAD()
	{
		return;
	}
	public static void showAD()
	{
		return;
	}
	public static void hideAD()
	{
		return;
	}
	/// <summary>
	/// Both the item ID and nLanguageType are ignored because the body only returns.
	/// </summary>
	public static void doInAppPurchase(string strInAppItemID, int nLanguageType)
	{
		return;
	}
	
	public static void getInAppPurchasePriceInfo(string strItemIDs)
	{
		return;
	}
}
