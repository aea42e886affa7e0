/*
 * Startup script that copies the inspector settings and the system language into CommonStaticData
 * in Awake and seeds PlayerPrefs. In Start it calls the Android ad setup, and it loads
 * m_strMoveSceneName once 1.2 seconds have passed.
 */
using UnityEngine;

public class BelnoniaLoadingAndSettings : MonoBehaviour {

	public StoreType STORE_TYPE;

	public PayedType PAYED_APP = PayedType.Free;
	public string m_strMoveSceneName = string.Empty;

	public bool SHOW_REVIEW_DIALOG = true;

	public bool SHOW_AD = true;


	private bool m_bChangeSceen = false;

	float m_fStartTime;

	AndroidJavaObject _activity;

	void Awake()
	{
		// A Korean system language maps to Korean, and every other language falls back to English.
		if(Application.systemLanguage == SystemLanguage.Korean)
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

		PlayerPrefs.SetInt("LoadGame", -1);
		try
		{
			int nValue = PlayerPrefs.GetInt("FIRST_START");
			// Until FIRST_START reads 100, each launch resets TIMEITEM to 5. The catch path does
			// the same.
			if(nValue != 100)
			{
				PlayerPrefs.SetInt("TIMEITEM", 5);
				PlayerPrefs.Save();
			}
		}
		catch
		{
			PlayerPrefs.SetInt("TIMEITEM", 5);
			PlayerPrefs.Save();
		}
	}
	
	// Use this for initialization
	void Start () {
		
		m_fStartTime = Time.time;

		if(SHOW_AD == true)
		{
			// Ads are set up only when SHOW_AD is on, the INAPP_SHOW_AD pref is not -1, and the
			// app is the free type. SetUpAd is called on the current Android activity.
			if(PlayerPrefs.GetInt("INAPP_SHOW_AD") != -1)
			{			
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				_activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
				if(CommonStaticData.PAYED_APP == PayedType.Free)
				{
					_activity.Call("SetUpAd");
				}
			}
		}

	}
	
	// Update is called once per frame
	void Update () {

		if(false == m_bChangeSceen)
		{
			if((Time.time - m_fStartTime) > 1.2f)
			{
				// Set before loading so that later frames do not request the scene again.
				m_bChangeSceen = true;
				Application.LoadLevel(m_strMoveSceneName);
			}

		}

	}
}
