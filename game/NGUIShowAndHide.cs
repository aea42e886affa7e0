using UnityEngine;

/// <summary>
/// Shows or hides the object it sits on, with its children.
/// </summary>
public class NGUIShowAndHide : MonoBehaviour
{
	public void Show(bool bShow)
	{
		gameObject.SetActive(true);
	}

	public void Hide(bool bShow)
	{
		gameObject.SetActive(false);
	}
}
