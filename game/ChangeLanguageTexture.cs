/*
 * Picks one of four textures in Awake from the device's system language and applies it either to
 * an NGUI UITexture or to the renderer material's main texture. A language whose flag is off falls
 * back to the default entry.
 */
using UnityEngine;

public class ChangeLanguageTexture : MonoBehaviour 
{
	public bool isNGUIUITexture = false;
	public bool isCanKorean = true;
	public bool isCanChinese = false;
	public bool isCanJapanese = false;
	/// <summary>
	/// Indexed by language: 0 default, 1 Korean, 2 Chinese, 3 Japanese. Only the picked entry is
	/// read, so the array must reach that index.
	/// </summary>
	public Texture2D[] m_textures;
	
	
	void Awake()
	{
		if(Application.systemLanguage == SystemLanguage.Korean && isCanKorean)
		{
			if(isNGUIUITexture)
			{
				GetComponent<UITexture>().mainTexture = m_textures[1];				
			}
			else
			{
				renderer.material.SetTexture("_MainTex", m_textures[1]);	
			}
		}
		else if(Application.systemLanguage == SystemLanguage.Chinese && isCanChinese)
		{
			if(isNGUIUITexture)
			{
				GetComponent<UITexture>().mainTexture = m_textures[2];				
			}
			else
			{
				renderer.material.SetTexture("_MainTex", m_textures[2]);	
			}
		}
		else if(Application.systemLanguage == SystemLanguage.Japanese && isCanJapanese)
		{
			if(isNGUIUITexture)
			{
				GetComponent<UITexture>().mainTexture = m_textures[3];				
			}
			else
			{
				renderer.material.SetTexture("_MainTex", m_textures[3]);	
			}
		}
		else
		{
			if(isNGUIUITexture)
			{
				GetComponent<UITexture>().mainTexture = m_textures[0];				
			}
			else
			{
				renderer.material.SetTexture("_MainTex", m_textures[0]);	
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
	
	}
}
