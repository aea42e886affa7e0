/*
 * Bridges in-app billing to the Android activity. Awake fetches the current activity, requests go
 * out as calls on it, and GetResult and GetBillingPriceInfo take its replies as strings and hand
 * them to the two delegates.
 */
using UnityEngine;

public class InAppPayment : MonoBehaviour 
{
	public BillingResultDelegate			OnBillingResult;
	public BillingInfoDelegate				OnGetBillingInfo;
	AndroidJavaObject						_activity;
	

	void Awake()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		_activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	
	void Start () 
	{
	}
	
	
	void Update () 
	{

	}
	
	
	public void GetBillingInfo(string strItemIDs = "")
	{
		_activity.Call("GetBillingInfo");
	}
	
	
	public void CallPayment(string strItemID, string strItemType)
	{
		_activity.Call("DoBilling", CommonStaticData.STORE_TYPE.ToString(), strItemID, strItemType);
	}
	
	
	public void GetResult(string arg)
	{
		// Only the exact string "0" counts as success; any other reply reports failure.
		if(arg == "0")
		{
			OnBillingResult(true);
		}
		else
		{
			OnBillingResult(false);
		}
	}
	
	
	public void GetBillingPriceInfo(string strItems)
	{
		OnGetBillingInfo(strItems);
	}
}
