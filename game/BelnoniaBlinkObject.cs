/*
 * Swaps the renderer's main texture between two textures at a fixed interval, picking them per
 * language from arrays unless they are set directly. Start resolves the two textures and shows the
 * alpha texture if one is given. Every m_fBlinkTime seconds, Update toggles between the two
 * textures in auto mode or after SetDoBlink. Otherwise it shows the alpha texture. Setting
 * m_bPause stops all swaps, but the timer is not reset, so the first swap after unpausing can come
 * at once.
 */
using UnityEngine;

public class BelnoniaBlinkObject : MonoBehaviour {

	public bool m_bAutoBlink = true;
	public float m_fBlinkTime = 0.3f;
	public Texture2D[] m_textureOneEnKrCh;
	public Texture2D[] m_textureTwoEnKrCh;
	
	public Texture2D m_textureOne = null;
	public Texture2D m_textureTwo = null;
	public Texture2D m_textureAlpha;

	private bool m_bDoBlink = false;
	private bool m_bShowOri = true;
	private float m_fStartTime;

	public bool m_bPause = false;

	// Use this for initialization
	void Start () 
	{
		if(m_textureOne == null)
		{
			// LANGUAGE_TYPE is used as the array index, and when the array has no entry for it the
			// first entry is used, so each array needs at least one element.
			if(m_textureOneEnKrCh.Length > CommonStaticData.LANGUAGE_TYPE)
			{
				m_textureOne = m_textureOneEnKrCh[CommonStaticData.LANGUAGE_TYPE];
			}
			else
			{
				m_textureOne = m_textureOneEnKrCh[0];
			}
		}

		if(m_textureTwo == null)
		{
			if(m_textureTwoEnKrCh.Length > CommonStaticData.LANGUAGE_TYPE)
			{
				m_textureTwo = m_textureTwoEnKrCh[CommonStaticData.LANGUAGE_TYPE];
			}
			else
			{
				m_textureTwo = m_textureTwoEnKrCh[0];
			}
		}

		if(m_textureAlpha != null)
			gameObject.renderer.material.SetTexture("_MainTex", m_textureAlpha);

		m_fStartTime = Time.time;
	}

	// Update is called once per frame
	void Update () 
	{
		if(m_bPause)
			return;

		if(Time.time - m_fStartTime > m_fBlinkTime)
		{
			if(m_bAutoBlink)
			{
				if(m_bShowOri)
				{
					gameObject.renderer.material.SetTexture("_MainTex", m_textureTwo);
					m_bShowOri = false;
				}
				else
				{
					gameObject.renderer.material.SetTexture("_MainTex", m_textureOne);
					m_bShowOri = true;
				}
			}
			else
			{
				if(m_bDoBlink)
				{
					if(m_bShowOri)
					{
						gameObject.renderer.material.SetTexture("_MainTex", m_textureTwo);
						m_bShowOri = false;
					}
					else
					{
						gameObject.renderer.material.SetTexture("_MainTex", m_textureOne);
						m_bShowOri = true;
					}
				}
				else
				{
					if(m_textureAlpha != null)
						gameObject.renderer.material.SetTexture("_MainTex", m_textureAlpha);
				}
			}
			
			m_fStartTime = Time.time;
		}
	}

	public void SetDoBlink()
	{
		m_bDoBlink = true;
	}
	
	public void SetDonotBlink()
	{
		m_bDoBlink = false;
	}
}
