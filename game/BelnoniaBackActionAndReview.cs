/*
 * Handles the Android back key for a scene and can ask the Java activity to show a store review
 * prompt when the scene starts. Awake resets the shared exit counter. When both the inspector flag
 * and the shared review flag are set, Awake calls an activity method chosen by store type and, for
 * some stores, by language. Update acts only on Android. With no target scene, the first Escape
 * press shows a toast and the next one quits. With a target scene, Escape loads that scene
 * instead.
 */
using UnityEngine;

public class BelnoniaBackActionAndReview : MonoBehaviour 
{
	public string m_strMoveSceneName = string.Empty;
	
	public bool m_bShowReviewDialog = false;
	
	private AndroidJavaObject _activity;
	
	void Awake () 
	{
		// Resetting the counter here means every wake of this component restarts the two-press
		// exit sequence from the toast step.
		CommonStaticData.EXIT_CODE = 0;
		
		if(m_bShowReviewDialog && CommonStaticData.SHOW_REVIEW_DIALOG)
		{
			// The current Android activity is fetched through the Unity player class, and each
			// method name called on it must exist on the Java side.
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			_activity = jc.GetStatic<AndroidJavaObject>("currentActivity");

			if(CommonStaticData.STORE_TYPE == StoreType.GooglePlay)
			{
				if(CommonStaticData.LANGUAGE_TYPE == LanguageType.English)
				{
					_activity.Call("ShowWriteReViewEnPlayStore");
				}
				else if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
				{
					_activity.Call("ShowWriteReViewKoPlayStore");
				}
			}
			else if(CommonStaticData.STORE_TYPE == StoreType.TStore)
			{
				if(CommonStaticData.LANGUAGE_TYPE == LanguageType.English)
				{
					_activity.Call("ShowWriteReViewEnTStore");
				}
				else if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
				{
					_activity.Call("ShowWriteReViewKoTStore");
				}
			}
			else if(CommonStaticData.STORE_TYPE == StoreType.Appia)
			{
				// AppiaStore still no hava app with kor ver.
				_activity.Call("ShowWriteReViewEnAppia");
			}
			else if(CommonStaticData.STORE_TYPE == StoreType.SlideMe)
			{
				// SlideMe with en only.
				_activity.Call("ShowWriteReViewEnSlideMe");
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			// back action...
			if(m_strMoveSceneName == string.Empty)
			{
				if ( Input.GetKeyDown(KeyCode.Escape) ) 
				{
						// EXIT_CODE counts back presses: at 0 a toast is shown and the counter
						// moves to 1; at 1 the app quits.
						if(CommonStaticData.EXIT_CODE == 0)
						{
							AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
							_activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
							
	    					if(CommonStaticData.LANGUAGE_TYPE == LanguageType.English)
							{
								_activity.Call("ShowToastMessageEn");
							}
							else if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
							{
								_activity.Call("ShowToastMessageKo");
							}

							CommonStaticData.EXIT_CODE++;

							
						}
						else if(CommonStaticData.EXIT_CODE == 1)
						{
							Application.Quit();
						}
				}
				else if ( Input.GetKeyUp(KeyCode.Escape) ) 
				{
				}
			}
			// back action with scene name.
			else
			{
				if ( Input.GetKeyDown(KeyCode.Escape) )
				{
					// The scene is loaded by name, so the string must match a scene included in
					// the build.
					Application.LoadLevel(m_strMoveSceneName);
				}
			}
		}
	}
}
