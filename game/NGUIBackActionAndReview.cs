/*
 * Handles the Android back key for a scene and may ask for a review when the scene loads. Awake
 * resets the shared exit code and, if enabled, calls a store- and language-specific review method
 * on the activity. Update either loads the configured scene on Escape or, when the name is "EXIT",
 * runs a two-press exit: the first press shows a toast and sets the exit code to 1, and the second
 * quits. The exit code is static, so every instance and scene shares it.
 */
using UnityEngine;

public class NGUIBackActionAndReview : MonoBehaviour 
{
	public bool m_bShowReviewDialog = false;
	/// <summary>
	/// "EXIT" makes the back key quit the app; any other value is a scene name loaded on Escape.
	/// </summary>
	public string m_strMoveSceneName = "EXIT";
	AndroidJavaObject _activity;
	
	
	void Awake()
	{
		// Reset each time this component awakes, so the first back press in a newly loaded scene
		// shows the toast again instead of quitting.
		CommonStaticData.EXIT_CODE = 0;
		
		// Both the component flag and the global flag must be set, and only Android has the
		// activity; Apple does nothing, and languages other than English or Korean show no prompt
		// on Play Store or TStore.
		if(m_bShowReviewDialog == true && CommonStaticData.SHOW_REVIEW_DIALOG == true && Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			_activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			if(CommonStaticData.STORE_TYPE == StoreType.PlayStore)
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
			
			else if(CommonStaticData.STORE_TYPE == StoreType.Apple)
			{
				
			}
			
			else if(CommonStaticData.STORE_TYPE == StoreType.Appia)
        	{
        		_activity.Call("ShowWriteReViewEnAppia");
        	}
			
			else if(CommonStaticData.STORE_TYPE == StoreType.SlideMe)
        	{
        		_activity.Call("ShowWriteReViewEnSlideMe");
        	}		
		}
	}
	
	
	void Start () 
	{
	}
	
	
	void Update () 
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(m_strMoveSceneName == "EXIT")
			{
				if (Input.GetKeyDown(KeyCode.Escape)) 
				{
			    	if(CommonStaticData.EXIT_CODE == 0)
					{
						AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
						_activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
						
						if(CommonStaticData.LANGUAGE_TYPE == LanguageType.English)
		            	{
							_activity.Call("ShowToastMessageEn");
						}
		            	else if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
		            	{
							_activity.Call("ShowToastMessageKo");
						}
					
						// Set even when the language is neither English nor Korean and no toast
						// appears, so the next press quits.
						CommonStaticData.EXIT_CODE =1;
						
					}
			    	else if(CommonStaticData.EXIT_CODE ==1)
					{
						Application.Quit();
					}
				}
				
				else if(Input.GetKeyUp(KeyCode.Escape))
				{
					
				}
			}
			
			else
			{
				if (Input.GetKeyDown(KeyCode.Escape)) 
				{
					Application.LoadLevel(m_strMoveSceneName);
				}
			}
		}
	}	
}
