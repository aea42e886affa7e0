/*
 * Turns a 3D object into a tappable button. Start picks a normal and a pressed texture by the
 * device's system language. Each frame, Update raycasts from m_mainCamera and shows the pressed
 * texture on a touch-down or mouse-down over this object. On release it restores the normal
 * texture and, if the release is also over the object, runs the action set by m_ButtonType: Common
 * plays a sound and calls onClickMethod, while MoreApp and FullVersion call methods on the Android
 * activity fetched in Awake. m_bAble, toggled by SetEnable and SetDisable, gates both the press
 * and the action.
 */
#define UNITY
#undef UNITY
#define _ANDROID_
#undef _ANDROID_

using System.Security.Cryptography;

using UnityEngine;

using P31RestKit;

public class BelnoniaButton : MonoBehaviour {
	
	public NGUISound playSound;
	public int m_nSoundIndex = 2;
	
	public ButtonType			m_ButtonType;
	public Camera				m_mainCamera;
	
	/// <summary>
	/// Indexed by language as Start reads them: 0 is the fallback, 1 Korean, 2 Chinese and 3
	/// Japanese; the _o array holds the pressed texture at the same index.
	/// </summary>
	public Texture2D[]			m_textureNormalEnKrCh;
	public Texture2D[]			m_textureNormalEnKrCh_o;
	private Texture2D 			m_textureNormal;
	private Texture2D 			m_texturePush;
	
	public BelnoniaButtonDelegate onClickMethod;


	private bool 				m_bClicked = false;
	public bool 				m_bAble = true;
	
	
	/// <summary>
	/// A language's textures are used only while its flag is set; otherwise index 0 is used even on
	/// that device.
	/// </summary>
	public bool 				isCanKorean = true;
	public bool 				isCanChinese = false;
	public bool 				isCanJapanese = false;

	private AndroidJavaObject _activity;

	void Awake () {
		AndroidJavaClass jc2 = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		_activity = jc2.GetStatic<AndroidJavaObject> ("currentActivity");
	}

	// Use this for initialization
	void Start () {
		if (Application.systemLanguage == SystemLanguage.Korean && isCanKorean) {
			// The index is chosen from the normal array's length and read from both arrays, so the
			// pressed array needs at least as many entries; e.g. a Korean device with two normal
			// textures uses index 1, and with one it uses 0.
			if (m_textureNormalEnKrCh.Length >= 2) {
				m_textureNormal	= m_textureNormalEnKrCh[1];
				m_texturePush	=  m_textureNormalEnKrCh_o[1];
			} else {
				m_textureNormal	= m_textureNormalEnKrCh[0];
				m_texturePush	=  m_textureNormalEnKrCh_o[0];
			}
		}
		else if (Application.systemLanguage == SystemLanguage.Chinese && isCanChinese) {
			if (m_textureNormalEnKrCh.Length >= 3) {
				m_textureNormal	= m_textureNormalEnKrCh[2];
				m_texturePush	=  m_textureNormalEnKrCh_o[2];
			} else {
				m_textureNormal	= m_textureNormalEnKrCh[0];
				m_texturePush	=  m_textureNormalEnKrCh_o[0];
			}
		}
		else if (Application.systemLanguage == SystemLanguage.Japanese && isCanJapanese) {
			if (m_textureNormalEnKrCh.Length >= 4) {
				m_textureNormal	= m_textureNormalEnKrCh[3];
				m_texturePush	=  m_textureNormalEnKrCh_o[3];
			} else {
				m_textureNormal	= m_textureNormalEnKrCh[0];
				m_texturePush	=  m_textureNormalEnKrCh_o[0];
			}
		}
		else {
			m_textureNormal	= m_textureNormalEnKrCh[0];
			m_texturePush	= m_textureNormalEnKrCh_o[0];
		}
		
		renderer.material.SetTexture("_MainTex", m_textureNormal);


		// A FullVersion button removes itself in a paid build or for the SlideMe and Appia stores,
		// so its click path never runs there.
		if (m_ButtonType == ButtonType.FullVersion) {
			if (CommonStaticData.PAYED_APP == PayedType.PayedApp) {
				Destroy(gameObject);
			}else if(CommonStaticData.STORE_TYPE == StoreType.SlideMe || CommonStaticData.STORE_TYPE == StoreType.Appia){
				Destroy(gameObject);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// A touch-down counts only with exactly one finger; a mouse-down counts on any platform.
		if ((Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began) ||
		    Input.GetMouseButtonDown(0)) {
							
			// 버튼을 터치할 때
			RaycastHit hit;
			Ray ray = new Ray();
							
			if( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
				ray = m_mainCamera.ScreenPointToRay(Input.GetTouch (0).position);
			else
				ray = m_mainCamera.ScreenPointToRay(Input.mousePosition);

			// The nearest hit must be this object itself, so anything in front of it takes the
			// press.
			if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
				if(transform == hit.transform && m_bAble){
					m_bClicked = true;
					
					// 텍스쳐 변경
					renderer.material.SetTexture("_MainTex", m_texturePush);
				}
			}
		}
		
		// The pressed texture is reset on any release after a press on the button, even off it,
		// so a press dragged away does not stay stuck.
		if (m_bClicked && ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) ||
		    Input.GetMouseButtonUp(0))) {
			
			// 버튼을 클릭한다면
			if(m_bClicked){
				m_bClicked = false;
				renderer.material.SetTexture("_MainTex", m_textureNormal);
			}
							
			// 버튼을 터치할 때
			RaycastHit hit;
			Ray ray = new Ray();

			if( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
				ray = m_mainCamera.ScreenPointToRay(Input.GetTouch (0).position);
			else
				ray = m_mainCamera.ScreenPointToRay(Input.mousePosition);

			if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
				// Acting on release needs a matching press, taken above only while enabled.
				if(transform == hit.transform){

					// The empty catch swallows any exception from the sound, the delegate or the
					// Java call, so none of them stops Update.
					try{
						
							// 버튼을 클릭한다면
							if(m_bAble)
							{
								if(m_ButtonType == ButtonType.Common)
								{
								    if(playSound != null)
                                        playSound.Play(0, m_nSoundIndex);                                
									onClickMethod();
								}
								else if(m_ButtonType == ButtonType.MoreApp)
								{
									_activity.Call("ShowMoreApps");
								}
								else if(m_ButtonType == ButtonType.FullVersion)
								{
									// Any other store type makes a FullVersion click do nothing.
									if(CommonStaticData.STORE_TYPE == StoreType.Google){
										_activity.Call("ShowFullVersionPlayStore");
									}else if(CommonStaticData.STORE_TYPE == StoreType.TStore){
										_activity.Call("ShowFullVersionTStore");
									}else if(CommonStaticData.STORE_TYPE == StoreType.Apple){
										_activity.Call("ShowFullVersionAppStore");
									}
								}
							}

					}catch{}
				}
			}
		}
	}
	
	/// <summary>
	/// Disabling blocks new presses and the action on release; a press already taken still gets its
	/// normal texture back.
	/// </summary>
	public void SetEnable(){
		m_bAble = true;
	}
	
	public void SetDisable(){
		m_bAble = false;
	}
}
