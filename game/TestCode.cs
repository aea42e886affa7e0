/*
 * Hooks logging callbacks onto the Belnonia button, check button, multi-check button and touch
 * components at startup, so each interaction shows up as a console message.
 */
using UnityEngine;

/// <summary>
/// Test code.
/// </summary>
public class TestCode : MonoBehaviour {
	
	public GameObject m_goButton = null;
	public GameObject m_goCheckButton = null;
	public GameObject m_goMultiCheckButton = null;
	public GameObject m_goObjectCollision = null;
	
	public GameObject m_goGage = null;
	public GameObject m_goSprite = null;
	
	void Start()
	{
		// Needs every field assigned in the inspector and each object carrying the component it is
		// cast to. Otherwise Start throws before the remaining callbacks are wired.
		m_goSprite.SendMessage("PlayAnimation", 0);
		m_goButton.GetComponent<BelnoniaButton>().onClickMethod = TestButtonFunction;
		m_goCheckButton.GetComponent<BelnoniaCheckButton>().onCheckStateMethod = TestCheckButtonFunction;
		m_goMultiCheckButton.GetComponent<BelnoniaMultiCheckButton>().onMultiCheckStateMethod = TestMultiCheckButtonFunction;
		m_goObjectCollision.GetComponent<BelnoniaObjectTouch>().onObjectTouchMethod = TestObjectCollisionFunction;
	}
	
	void Update () 
	{
	}
	
	void TestButtonFunction()
	{
		Debug.Log("Button Click");
	}
	
	void TestCheckButtonFunction(bool bChecked)
	{
		if(bChecked == true)
			Debug.Log("Checked!");
		else
			Debug.Log("Not Checked!");
	}
	
	/// <summary>
	/// Logs the number passed by the multi-check button.
	/// </summary>
	void TestMultiCheckButtonFunction(int nNum)
	{
		Debug.Log(nNum.ToString());
	}
	
	void TestObjectCollisionFunction()
	{
		Debug.Log("Collision");
	}
}
