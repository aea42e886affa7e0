/*
 * Loading screen that shows a random tip from the first language's text list, then waits until the
 * ingame scene can be loaded and more than four seconds have passed before loading it.
 */
using UnityEngine;
using System.Collections;

public class secondLoading : MonoBehaviour{

	public NGUIText m_text;
	public UILabel m_label;

	private bool m_bLoaded = false;

	void Start(){

		int t_nRandom = Random.Range(0, m_text.textMultiLanguageArray[0].texts.Length);
		
		m_label.text = m_text.GetText(t_nRandom);

		StartCoroutine(Loading());
	}

	void Update(){

		if(Application.CanStreamedLevelBeLoaded("ingame"))
			m_bLoaded = true;
	}

	IEnumerator Loading(){

		float t_fStartTime = Time.time;

		yield return null;

		while(true){

			if(m_bLoaded && Time.time - t_fStartTime > 4.0f) break;

			yield return null;
		}

		Application.LoadLevel("ingame");
	}
}
