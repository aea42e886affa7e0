/*
 * Copies inspector settings into CommonStaticData in Awake, may request an ad from the Android
 * activity in Start, and loads m_strMoveSceneName once 1.2 seconds have passed.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Belnonia/NGUILoadingAndSettings")]
public class NGUILoadingAndSettings : MonoBehaviour
{
	public StoreType STORE_TYPE;

	public string m_strMoveSceneName = string.Empty;

	public PayedType PAYED_APP;

	public bool SHOW_REVIEW_DIALOG = true;

	public bool SHOW_AD = true;

	private bool m_bChangeSceen;

	private float m_fStartTime;

	private AndroidJavaObject _activity;

	private void Awake()
	{
		if (Application.systemLanguage == SystemLanguage.Korean)
		{
			CommonStaticData.LANGUAGE_TYPE = LanguageType.Korean;
		}
		else
		{
			CommonStaticData.LANGUAGE_TYPE = LanguageType.English;
		}
		CommonStaticData.STORE_TYPE = STORE_TYPE;
		CommonStaticData.PAYED_APP = PAYED_APP;
		CommonStaticData.SHOW_REVIEW_DIALOG = SHOW_REVIEW_DIALOG;
	}

	private void Start()
	{
		m_fStartTime = Time.time;
		// PlayerPrefs.GetInt returns 0 for a missing key, so only a stored -1 suppresses the ad.
		if (SHOW_AD && PlayerPrefs.GetInt("INAPP_SHOW_AD") != -1)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			_activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			if (CommonStaticData.PAYED_APP == PayedType.No)
			{
				_activity.Call("ShowAd");
			}
		}
	}

	private void Update()
	{
		if (!m_bChangeSceen && Time.time - m_fStartTime > 1.2f)
		{
			// Set before LoadLevel so the load is requested only once.
			m_bChangeSceen = true;
			Application.LoadLevel(m_strMoveSceneName);
		}
	}
}
