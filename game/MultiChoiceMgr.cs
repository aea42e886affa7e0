/*
 * Runs a four-option quiz. ResetAll picks a random correct index and re-enables all four boxes.
 * Each click handler compares its own index, shows a correct or wrong sprite, fires the matching
 * delegate and locks every option until the next ResetAll.
 */
using UnityEngine;

public delegate void CorrectDelegate();
public delegate void WrongDelegate();

public class MultiChoiceMgr : MonoBehaviour {
	public UISprite m_goCorrect;
	public UICheckbox m_goCheckOne;
	public UICheckbox m_goCheckTwo;
	public UICheckbox m_goCheckThree;
	public UICheckbox m_goCheckFour;

	public CorrectDelegate OnCorrectMethod = null;
	public WrongDelegate OnWrongDelegate = null;

	/// <summary>
	/// Index 0–3 of the right answer; -1 until the first MakeProblem.
	/// </summary>
	private int m_nCorrectNum = -1;

	// Use this for initialization
	void Start () {
		ResetAll ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void MakeProblem() {
		// The int overload excludes the maximum, so the result is 0, 1, 2 or 3.
		m_nCorrectNum = Random.Range (0, 4);
	}


	/// <summary>
	/// Start calls this, so an answer exists before any click; it also blanks the result sprite and
	/// unchecks all boxes.
	/// </summary>
	public void ResetAll(){
		MakeProblem ();
		m_goCorrect.spriteName = "alpha";
		m_goCheckOne.isChecked = false;
		m_goCheckTwo.isChecked = false;
		m_goCheckThree.isChecked = false;
		m_goCheckFour.isChecked = false;
		m_goCheckOne.enabled = true;
		m_goCheckTwo.enabled = true;
		m_goCheckThree.enabled = true;
		m_goCheckFour.enabled = true;
	}

	private void SetDisableAll() {
		m_goCheckOne.enabled = false;
		m_goCheckTwo.enabled = false;
		m_goCheckThree.enabled = false;
		m_goCheckFour.enabled = false;
	}

	private void OnClickOne() {
		// SetDisableAll disables every box, so this guard turns further clicks into no-ops until
		// ResetAll.
		if (!m_goCheckOne.enabled) return;

		if (m_nCorrectNum == 0) {
			// Exceptions from the callback, including an unassigned delegate, are swallowed so the
			// options are still disabled below.
			try {
				m_goCorrect.spriteName = "correct";
				OnCorrectMethod();
			}
			catch {}
		}
		else {
			try {
				m_goCorrect.spriteName = "wrong";
				OnWrongDelegate();
			}
			catch {}
		}
		
		SetDisableAll ();
	}

	private void OnClickTwo() {
		if (!m_goCheckOne.enabled) return;
		
		if (m_nCorrectNum == 1) {
			try {
				m_goCorrect.spriteName = "correct";
				OnCorrectMethod();
			}
			catch {}
		}
		else {
			try {
				m_goCorrect.spriteName = "wrong";
				OnWrongDelegate();
			}
			catch {}
		}
		
		SetDisableAll ();
	}

	private void OnClickThree() {
		if (!m_goCheckOne.enabled) return;
		
		if (m_nCorrectNum == 2) {
			try {
				m_goCorrect.spriteName = "correct";
				OnCorrectMethod();
			}
			catch {}
		}
		else {
			try {
				m_goCorrect.spriteName = "wrong";
				OnWrongDelegate();
			}
			catch {}
		}
		
		SetDisableAll ();
	}

	private void OnClickFour() {
		if (!m_goCheckOne.enabled) return;
		
		if (m_nCorrectNum == 3) {
			try {
				m_goCorrect.spriteName = "correct";
				OnCorrectMethod();
			}
			catch {}
		}
		else {
			try {
				m_goCorrect.spriteName = "wrong";
				OnWrongDelegate();
			}
			catch {}
		}
		
		SetDisableAll ();
	}
}
