using UnityEngine;

/// <summary>
/// Puts a text of the current language on a label when the scene starts.
/// </summary>
public class NGUIMultiLanguage : MonoBehaviour
{
	public NGUIText m_text;
	public int m_nTextIndex;
	public UILabel m_label;

	private bool m_bFinishedLoading = false;

	void Start()
	{
		if(m_text != null && m_label != null)
		{
			m_label.text = m_text.GetText(m_nTextIndex);
		}
		m_bFinishedLoading = true;
	}

	public bool IsFinishedLoading()
	{
		return m_bFinishedLoading;
	}
}
