/*
 * Pages through a six-image help screen: Next and Pre move a shared page counter, swap the shown
 * texture and show or hide the previous button, while Update sets the message label from the
 * counter every frame. Moving past the last page or calling Exit loads the secondeLoading scene.
 */
using UnityEngine;

public class HelpScript : MonoBehaviour {

	public UITexture m_uiTxtContents;

	public Texture2D m_txtContOne;
	public Texture2D m_txtContTwo;
	public Texture2D m_txtContThree;
	public Texture2D m_txtContFour;
	public Texture2D m_txtContFive;
	public Texture2D m_txtContSix;

	public NGUIShowAndHide m_snhPreBt;

	public UILabel m_lbMessege;

	public NGUIText m_text;

	/// <summary>
	/// Zero-based page index shared by Next, Pre and Update; pages 0 to 5 map to the six textures
	/// in order.
	/// </summary>
	private int m_nSceneCount = 0;

	//다음
	void Next(){

		m_nSceneCount++;

		if(m_nSceneCount == 0){

			m_snhPreBt.Hide(false);

			m_uiTxtContents.mainTexture = m_txtContOne;

		}else if(m_nSceneCount == 1){

			m_snhPreBt.Show(true);

			m_uiTxtContents.mainTexture = m_txtContTwo;

		}else if(m_nSceneCount == 2){

			m_uiTxtContents.mainTexture = m_txtContThree;

		}else if(m_nSceneCount == 3){

			m_uiTxtContents.mainTexture = m_txtContFour;

		}else if(m_nSceneCount == 4){

			m_uiTxtContents.mainTexture = m_txtContFive;

		}else if(m_nSceneCount == 5){

			m_uiTxtContents.mainTexture = m_txtContSix;

		}else if(m_nSceneCount > 5){

			// Advancing from page 5 makes the count 6, so the help ends by loading the next scene
			// instead of showing a seventh page.
			Application.LoadLevel("secondeLoading");

		}
	}

	void Pre(){

		m_nSceneCount--;

		// Stepping back from page 0 wraps to the last page: 0 becomes -1, then 5, showing the
		// sixth texture.
		if(m_nSceneCount < 0) m_nSceneCount = 5;

		if(m_nSceneCount == 0){

			m_snhPreBt.Hide(false);

			m_uiTxtContents.mainTexture = m_txtContOne;
			
		}else if(m_nSceneCount == 1){

			m_uiTxtContents.mainTexture = m_txtContTwo;
			
		}else if(m_nSceneCount == 2){

			m_uiTxtContents.mainTexture = m_txtContThree;
			
		}else if(m_nSceneCount == 3){

			m_uiTxtContents.mainTexture = m_txtContFour;
			
		}else if(m_nSceneCount == 4){

			m_uiTxtContents.mainTexture = m_txtContFive;
			
		}else if(m_nSceneCount == 5){

			m_snhPreBt.Show(true);

			m_uiTxtContents.mainTexture = m_txtContSix;

		}
	}

	void Exit(){

		Application.LoadLevel("secondeLoading");
	}

	void Start () {
		
	}

	void Update () {

		m_lbMessege.text = m_text.GetText(m_nSceneCount);
	}
}
