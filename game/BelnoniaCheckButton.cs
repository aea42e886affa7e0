/*
 * Runs a two-state check box on a 3D object. Start picks blank and checked textures, each with a
 * pressed _o variant, for CommonStaticData.LANGUAGE_TYPE and shows the starting state. Update
 * raycasts from m_mainCamera to show the pressed variant on touch-down. On a release over the same
 * object it flips m_bChecked and reports the new value through onCheckStateMethod. SetChecked sets
 * the state and its texture without calling the delegate.
 */
#define UNITY
#undef UNITY
#define _ANDROID_
#undef _ANDROID_

using System.Security.Cryptography;

using UnityEngine;

using P31RestKit;

public class BelnoniaCheckButton : MonoBehaviour {
	
	public BelnoniaCheckButtonDelegate onCheckStateMethod;
	
	public Camera				m_mainCamera;
	
	public Texture2D[]			m_textureStateBlankEnKrCh;
	public Texture2D[]			m_textureStateBlankEnKrCh_o;
	public Texture2D[]			m_textureStateCheckedEnKrCh;
	public Texture2D[]			m_textureStateCheckedEnKrCh_o;
	private Texture2D 			m_textureStateBlank;
	private Texture2D 			m_textureStateBlank_o;
	private Texture2D 			m_textureStateChecked;
	private Texture2D 			m_textureStateChecked_o;
	
	/// <summary>
	/// Its inspector value is the starting state, shown by Start through SetChecked.
	/// </summary>
	public bool					m_bChecked = false;
	private bool 				m_bClicked = false;
	
	public void SetChecked(bool bChecked){
		m_bChecked = bChecked;
		renderer.material.SetTexture("_MainTex", m_bChecked ? m_textureStateChecked : m_textureStateBlank);
	}
	
	// Use this for initialization
	void Start () {
		// If LANGUAGE_TYPE is not below the blank array's length, all four fall back to index 0;
		// e.g. with two entries and LANGUAGE_TYPE 2, index 0 is used. The other three arrays are
		// read at the same index, so each needs as many entries.
		if (m_textureStateBlankEnKrCh.Length > CommonStaticData.LANGUAGE_TYPE) {
			m_textureStateBlank = m_textureStateBlankEnKrCh[CommonStaticData.LANGUAGE_TYPE];
			m_textureStateBlank_o = m_textureStateBlankEnKrCh_o[CommonStaticData.LANGUAGE_TYPE];
			m_textureStateChecked = m_textureStateCheckedEnKrCh[CommonStaticData.LANGUAGE_TYPE];
			m_textureStateChecked_o = m_textureStateCheckedEnKrCh_o[CommonStaticData.LANGUAGE_TYPE];
		}
		else {
			m_textureStateBlank = m_textureStateBlankEnKrCh[0];
			m_textureStateBlank_o = m_textureStateBlankEnKrCh_o[0];
			m_textureStateChecked = m_textureStateCheckedEnKrCh[0];
			m_textureStateChecked_o = m_textureStateCheckedEnKrCh_o[0];
		}
		SetChecked(m_bChecked);
	}

	// Update is called once per frame
	void Update () {
		// One finger only on touch-down, as in BelnoniaButton.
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
					if(m_bChecked){
						renderer.material.SetTexture("_MainTex", m_textureStateChecked_o);
					}else{
						renderer.material.SetTexture("_MainTex", m_textureStateBlank_o);
					}
				}
			}
		}
		
		
		if (m_bClicked && ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) ||
		    Input.GetMouseButtonUp(0))) {
			m_bClicked = false;
			// Shows the unpressed texture of the current state; on a hit release the texture set
			// just below replaces it with the opposite state.
			SetChecked(m_bChecked);
							
			// 버튼을 터치할 때
			RaycastHit hit;
			Ray ray = new Ray();

			if( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
				ray = m_mainCamera.ScreenPointToRay(Input.GetTouch (0).position);
			else
				ray = m_mainCamera.ScreenPointToRay(Input.mousePosition);
				
			if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
				// A release over the button after a press on it toggles; one off it only
				// restores the art.
				if(transform == hit.transform){
				
					// 버튼을 클릭한다면
					// 텍스쳐 변경
					if(m_bChecked){
						renderer.material.SetTexture("_MainTex", m_textureStateBlank);
					}else{
						renderer.material.SetTexture("_MainTex", m_textureStateChecked);
					}
				
					// Flipped after the texture is set, so the delegate gets the new state: an
					// unchecked box that is clicked reports true.
					m_bChecked = !m_bChecked;

					try{
						onCheckStateMethod(m_bChecked);
					}catch{}
				}
			}
		}
	}
	
}
