#define UNITY
#undef UNITY
#define _ANDROID_
#undef _ANDROID_

using System.Security.Cryptography;

using UnityEngine;

using P31RestKit;

/// <summary>
/// Sprite variant of BelnoniaButton: it switches between animation names 0 (normal) and 1 (pressed)
/// instead of textures, and has no enable flag or sound.
/// </summary>
public class BelnoniaButton_SP : BelnoniaSprite {
	
	public ButtonType			m_ButtonType;
	
	public Texture2D[]			m_textureNormalEnKrCh;
	public Texture2D[]			m_textureNormalEnKrCh_o;
	private Texture2D 			m_textureNormal;
	private Texture2D 			m_texturePush;
	
	public BelnoniaButtonDelegate onClickMethod;
	
	
	private bool 				m_bClicked = false;	


	
	private AndroidJavaObject _activity;
	
	/// <summary>
	/// The activity is fetched before the base Awake runs.
	/// </summary>
	public void Awake () {
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		_activity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		base.Awake();
	}
	
	// Use this for initialization
	void Start () {
		// Only the store check applies here; a paid app keeps this button.
		if (m_ButtonType == ButtonType.FullVersion) {
			if(CommonStaticData.STORE_TYPE == StoreType.SlideMe || CommonStaticData.STORE_TYPE == StoreType.Appia){
				Destroy(gameObject);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Unlike BelnoniaButton, a press is always taken, since this class has no enable flag.
		if ((Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began) ||
		    Input.GetMouseButtonDown(0)) {
							
			// 버튼을 터치할 때
			RaycastHit hit;
			Ray ray = new Ray();
							
			if( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
				ray = m_mainCamera.ScreenPointToRay(Input.GetTouch (0).position);
			else
				ray = m_mainCamera.ScreenPointToRay(Input.mousePosition);

			if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
				if(transform == hit.transform){
					m_bClicked = true;
					
					// 텍스쳐 변경
					SetTexture (m_strAnimationNames_0[1]);
				}
			}
		}
		
		if (m_bClicked && ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) ||
		    Input.GetMouseButtonUp(0))) {
			
			// 버튼을 클릭한다면
			if(m_bClicked){
				m_bClicked = false;
				// Clears a press made on this button when a release happens anywhere.
				SetTexture (m_strAnimationNames_0[0]);
			}
							
			// 버튼을 터치할 때
			RaycastHit hit;
			Ray ray = new Ray();

			if( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
				ray = m_mainCamera.ScreenPointToRay(Input.GetTouch (0).position);
			else
				ray = m_mainCamera.ScreenPointToRay(Input.mousePosition);
				
			if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
				if(transform == hit.transform){
					// Sets the normal name again on a hit release.
					SetTexture (m_strAnimationNames_0[0]);

					// Failures from the handler or the Java call are swallowed here.
					try{
						if(m_ButtonType == ButtonType.Common)
						{
							onClickMethod();
						}
						else if(m_ButtonType == ButtonType.MoreApp)
						{
							_activity.Call("ShowMoreApps");
						}
						else if(m_ButtonType == ButtonType.FullVersion)
						{
							if(CommonStaticData.STORE_TYPE == StoreType.Google){
								_activity.Call("ShowFullVersionPlayStore");
							}else if(CommonStaticData.STORE_TYPE == StoreType.TStore){
								_activity.Call("ShowFullVersionTStore");
							}else if(CommonStaticData.STORE_TYPE == StoreType.Apple){
								_activity.Call("ShowFullVersionAppStore");
							}
						}
					}catch{}
				}
			}
		}
	}
}
