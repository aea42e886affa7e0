// Stand-in for NGUI's UICheckbox: checked state, radio group under one root, and the event receiver told after every change.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public bool startsChecked;
	public GameObject radioButtonRoot;
	public bool optionCanBeNone;

	bool m_checked;
	bool m_set;

	/// <summary>Checking a box in a radio group unchecks the others under the same root; each box whose
	/// state changes then tells its eventReceiver (functionName, new state).</summary>
	public bool isChecked
	{
		get { return m_checked; }
		set
		{
			m_set = true;
			if (m_checked == value)
			{
				return;
			}
			if (value && radioButtonRoot != null)
			{
				foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
				{
					if (other != this)
					{
						other.isChecked = false;
					}
				}
			}
			m_checked = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>The starting state comes from startsChecked, quietly, unless the game already set one.</summary>
	void Start()
	{
		if (!m_set)
		{
			m_checked = startsChecked;
			m_set = true;
		}
	}

	/// <summary>A click on an enabled box checks it; outside a radio group (or when the group may be
	/// empty) a click on a checked box unchecks it.</summary>
	void OnClick()
	{
		if (!enabled)
		{
			return;
		}
		if (radioButtonRoot == null || optionCanBeNone)
		{
			isChecked = !isChecked;
		}
		else
		{
			isChecked = true;
		}
	}
}
