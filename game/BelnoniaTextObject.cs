using UnityEngine;

/// <summary>
/// 文字があるテクスチャーが出力されるオブジェクト。
/// </summary>
public class BelnoniaTextObject : MonoBehaviour {
	
	/// <summary>
	/// 言語、国家ごとを出力するテクスチャー。
	/// </summary>
	public Texture2D[] m_textureEnKrCh = null;
	
	/// <summary>
	/// オリジナルテクスチャー。
	/// </summary>
	public Texture2D m_textureOri = null;
	
	// Use this for initialization
	private void Start () {

		// An assigned m_textureOri wins over the language list.
		if(m_textureOri == null) {

			// LANGUAGE_TYPE indexes the array; if it is out of range the first entry is used. An
			// empty array still throws at index 0.
			if(m_textureEnKrCh.Length > CommonStaticData.LANGUAGE_TYPE) {
				m_textureOri = m_textureEnKrCh[CommonStaticData.LANGUAGE_TYPE];
			}else{
				m_textureOri = m_textureEnKrCh[0];
			}
		}
		
		renderer.material.SetTexture("_MainTex", m_textureOri);
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
}
