// Stand-in for NGUI's UIButton and UIInput: a button is only enabled or not; an input's text lives in its label.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}

public class UIInput : MonoBehaviour
{
	public UILabel label;

	/// <summary>Typed text lands in the label (the first UILabel below when none was given).</summary>
	public string text
	{
		get { return Label() != null ? label.text : ""; }
		set
		{
			if (Label() != null)
			{
				label.text = value;
			}
		}
	}

	UILabel Label()
	{
		if (label == null)
		{
			UILabel[] found = GetComponentsInChildren<UILabel>();
			label = found.Length > 0 ? found[0] : null;
		}
		return label;
	}
}
