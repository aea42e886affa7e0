using UnityEngine;

public class StartMgr : MonoBehaviour {
	
	public GameObject m_goProctor;	
	
	public UISprite m_sprite;
	
	public EndAnimationDelegate OnEndAnimationMethod;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void SetAlpha()
	{
		m_sprite.spriteName = "alpha";
	}
	
	// 스타트 애니메이션이 끝나면 추가 애니메이션이 나온다. 끝나는 시점에선 어차피 보이지 않기 때문에 
	// 콜백 대리로 뭘 할 수 없다 그래서 이 코드로 대리를 해준다.
	void EndAnimation()
	{
		try
		{
            OnEndAnimationMethod();
		}
		catch{}
	}
	
	/// <summary>
	/// Stops the whole game clock, not only this object, until Continue sets it back to 1.
	/// </summary>
	void Pause()
	{
		Time.timeScale = 0;
	}
	
	void Continue()
	{
		Time.timeScale = 1;
	}
	
	void EndRunningAnim()
	{
		m_goProctor.GetComponent<ProctorMovement>().Continue();
	}

}
