/*
 * A tap button that cycles through a set of states, each with a normal and a pressed texture
 * chosen by the current language in Start. In Update, a press that raycasts onto this collider
 * shows the pressed texture for the current state. A release that hits the collider again advances
 * the index, shows that state's normal texture and passes the new index to
 * onMultiCheckStateMethod.
 */
using UnityEngine;

public class BelnoniaMultiCheckButton : MonoBehaviour {
	
	public Camera m_mainCamera;
	
	public Texture2D[] m_textureStateEn;
	public Texture2D[] m_textureStateEn_o;
	
	public Texture2D[] m_textureStateKr;
	public Texture2D[] m_textureStateKr_o;
	
	public Texture2D[] m_textureStateCh;
	public Texture2D[] m_textureStateCh_o;

	/// <summary>
	/// Parallel arrays picked in Start: index n holds the normal texture of state n, and the _o
	/// array holds its pressed texture, so both need the same length.
	/// </summary>
	Texture2D[] m_textureState;
	Texture2D[] m_textureState_o;
	
	public BelnoniaMultiCheckButtonDelegate onMultiCheckStateMethod;
	
	int m_nCurrentNum = 0;
	/// <summary>
	/// Number of states, read from the chosen array. The wrap-around in Update depends on it.
	/// </summary>
	int m_nCount = -1;
	bool m_bClicked = false;
	// Use this for initialization
	void Start () {
		
		if(CommonStaticData.LANGUAGE_TYPE == LanguageType.English)
		{
			if(m_textureStateEn.Length > 0)
			{
				m_textureState = m_textureStateEn;
				m_textureState_o = m_textureStateEn_o;
			}
		}
		else if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
		{
			if(m_textureStateKr.Length > 0)
			{
				m_textureState = m_textureStateKr;
				m_textureState_o = m_textureStateKr_o;
			}
		}
		else if(CommonStaticData.LANGUAGE_TYPE == 2)
		{
			if(m_textureStateCh.Length > 0)
			{
				m_textureState = m_textureStateCh;
				m_textureState_o = m_textureStateCh_o;
			}
		}
		
		m_nCount = m_textureState.Length;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0))
		{									
			RaycastHit hit;
			
			Ray ray;
			
			// Mobile builds read the first touch's position, and other platforms read the mouse.
			if(Application.platform == RuntimePlatform.Android
			   || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				ray = m_mainCamera.ScreenPointToRay (Input.GetTouch(0).position);
			}
			else
			{
				ray = m_mainCamera.ScreenPointToRay (Input.mousePosition);
			}
			
			if(Physics.Raycast(ray, out hit, float.PositiveInfinity))
			{
				if(transform == hit.transform)
				{
					m_bClicked = true;
					GetComponent<Renderer>().material.SetTexture("_MainTex", m_textureState_o[m_nCurrentNum]);
				}
			}
		}
		
		// A release on this same collider after a press on it moves to the next state, going back
		// to 0 after the last one.
		if(m_bClicked && (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetMouseButtonUp(0)))
		{										
			// Cleared first, so a release that misses this collider ends the press without
			// changing the state.
			m_bClicked = false;
			RaycastHit hit;
			
			Ray ray;
			
			if(Application.platform == RuntimePlatform.Android
			   || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				ray = m_mainCamera.ScreenPointToRay (Input.GetTouch(0).position);
			}
			else
			{
				ray = m_mainCamera.ScreenPointToRay (Input.mousePosition);
			}
			
			if(Physics.Raycast(ray, out hit, float.PositiveInfinity))
			{
				if(transform == hit.transform)
				{
					// Example: with three states, index 2 wraps to 0 and index 0 moves to 1.
					if(m_nCurrentNum == m_nCount -1)
					{
						m_nCurrentNum = 0;
					}
					else
					{
						m_nCurrentNum++;
					}
					
					GetComponent<Renderer>().material.SetTexture("_MainTex", m_textureState[m_nCurrentNum]);
					
					// Any exception from the handler, including a missing handler, is swallowed
					// after the texture has already changed.
					try
					{
						onMultiCheckStateMethod.Invoke(m_nCurrentNum);
					}
					catch
					{}
				}
			}
		}
	}
}
