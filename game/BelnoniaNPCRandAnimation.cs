using UnityEngine;
using System.Collections;

public class BelnoniaNPCRandAnimation : MonoBehaviour 
{
	public string[] m_strAnimationName;
	public int[] m_nAnimationPercentage;
	public bool m_bAutoStart = true;
	public ActionType State;
	/// <summary>
	/// Set in Start to the number of names; only the first this many percentages are read, so both
	/// arrays must be at least this long.
	/// </summary>
	int m_nAnimationCount = -1;
	bool m_bPause = false;


	void Start () 
	{
		m_nAnimationCount = m_strAnimationName.Length;
		if(m_bAutoStart)
		{
			StartCoroutine(InitState());
		}
	}
	
	
	void Update () 
	{
		
	}
	
	
	/// <summary>
	/// Calling this while a cycle already runs starts a second, parallel chain.
	/// </summary>
	public void StartRandAnimation()
	{
		StartCoroutine(InitState());
	}
	
	
	public void PauseAnimation()
	{
		animation.Stop();
		m_bPause = true;
	}
	
	
	public void Continue()
	{
		animation.Play();
		m_bPause = false;
	}
	
	
	/// <summary>
	/// Waits two frames before the first state starts; the first state is whatever State holds in
	/// the inspector.
	/// </summary>
	IEnumerator InitState()
	{
		yield return null;
		yield return null;
		//각 상태에 대해 랜덤 처리로 시작
		NextState();
	}
	
	
	/// <summary>
	/// Each Action_N_State plays name N, waits until it stops while not paused, rolls the next
	/// State, then chains into it, so the cycle never ends on its own.
	/// </summary>
	IEnumerator Action_0_State()
	{
		animation.CrossFade(m_strAnimationName[0]);
		bool bAction = true;
		//상태진입당 1프레임지연
		yield return null;
		
		// A paused animation is not playing, so the pause flag is what keeps a stop from counting
		// as finished.
		while(bAction)
		{
			//animation 끝거나 중간에 강제로 중지했을 때,
			//타 상태로 넘어가지 않도록 체크
			if(m_bPause == false && animation.isPlaying == false)
			{
				State = GetRandomAction();
				bAction = false;
			}
		
			yield return null;
		}
	
		NextState();
	}


	IEnumerator Action_1_State()
	{
		animation.CrossFade(m_strAnimationName[1]);
		bool bAction = true;
		//상태진입당 1프레임지연
		yield return null;
		
		while(bAction)
		{
			//animation 끝거나 중간에 강제로 중지했을 때,
			//타 상태로 넘어가지 않도록 체크
			if(m_bPause == false && animation.isPlaying == false)
			{
				State = GetRandomAction();
				bAction = false;
			}
		
			yield return null;
		}
	
		NextState();
	}


	IEnumerator Action_2_State()
	{
		animation.CrossFade(m_strAnimationName[2]);
		bool bAction = true;
		//상태진입당 1프레임지연
		yield return null;
		
		while(bAction)
		{
			//animation 끝거나 중간에 강제로 중지했을 때,
			//타 상태로 넘어가지 않도록 체크
			if(m_bPause == false && animation.isPlaying == false)
			{
				State = GetRandomAction();
				bAction = false;
			}
		
			yield return null;
		}
	
		NextState();
	}


	IEnumerator Action_3_State()
	{
		animation.CrossFade(m_strAnimationName[3]);
		bool bAction = true;
		//상태진입당 1프레임지연
		yield return null;
		
		while(bAction)
		{
			//animation 끝거나 중간에 강제로 중지했을 때,
			//타 상태로 넘어가지 않도록 체크
			if(m_bPause == false && animation.isPlaying == false)
			{
				State = GetRandomAction();
				bAction = false;
			}
		
			yield return null;
		}
	
		NextState();
	}


	IEnumerator Action_4_State()
	{
		animation.CrossFade(m_strAnimationName[4]);
		bool bAction = true;
		//상태진입당 1프레임지연
		yield return null;
		
		while(bAction)
		{
			//animation 끝거나 중간에 강제로 중지했을 때,
			//타 상태로 넘어가지 않도록 체크
			if(m_bPause == false && animation.isPlaying == false)
			{
				State = GetRandomAction();
				bAction = false;
			}
		
			yield return null;
		}
	
		NextState();
	}

	IEnumerator Action_5_State()
	{
		animation.CrossFade(m_strAnimationName[5]);
		bool bAction = true;
		//상태진입당 1프레임지연
		yield return null;
		
		while(bAction)
		{
			//animation 끝거나 중간에 강제로 중지했을 때,
			//타 상태로 넘어가지 않도록 체크
			if(m_bPause == false && animation.isPlaying == false)
			{
				State = GetRandomAction();
				bAction = false;
			}
		
			yield return null;
		}
	
		NextState();
	}


	IEnumerator Action_6_State()
	{
		animation.CrossFade(m_strAnimationName[6]);
		bool bAction = true;
		//상태진입당 1프레임지연
		yield return null;
		
		while(bAction)
		{
			//animation 끝거나 중간에 강제로 중지했을 때,
			//타 상태로 넘어가지 않도록 체크
			if(m_bPause == false && animation.isPlaying == false)
			{
				State = GetRandomAction();
				bAction = false;
			}
		
			yield return null;
		}
	
		NextState();
	}


	IEnumerator Action_7_State()
	{
		animation.CrossFade(m_strAnimationName[7]);
		bool bAction = true;
		//상태진입당 1프레임지연
		yield return null;
		
		while(bAction)
		{
			//animation 끝거나 중간에 강제로 중지했을 때,
			//타 상태로 넘어가지 않도록 체크
			if(m_bPause == false && animation.isPlaying == false)
			{
				State = GetRandomAction();
				bAction = false;
			}
		
			yield return null;
		}
	
		NextState();
	}


	IEnumerator Action_8_State()
	{
		animation.CrossFade(m_strAnimationName[8]);
		bool bAction = true;
		//상태진입당 1프레임지연
		yield return null;
		
		while(bAction)
		{
			//animation 끝거나 중간에 강제로 중지했을 때,
			//타 상태로 넘어가지 않도록 체크
			if(m_bPause == false && animation.isPlaying == false)
			{
				State = GetRandomAction();
				bAction = false;
			}
		
			yield return null;
		}
	
		NextState();
	}


	IEnumerator Action_9_State()
	{
		animation.CrossFade(m_strAnimationName[9]);
		bool bAction = true;
		//상태진입당 1프레임지연
		yield return null;
		
		while(bAction)
		{
			//animation 끝거나 중간에 강제로 중지했을 때,
			//타 상태로 넘어가지 않도록 체크
			if(m_bPause == false && animation.isPlaying == false)
			{
				State = GetRandomAction();
				bAction = false;
			}
		
			yield return null;
		}
	
		NextState();
	}
	
	
	ActionType GetRandomAction()
	{
		// Random.Range with ints excludes the upper bound, so the seed runs 1 to 99; percentages
		// summing to 99 already cover every roll.
		int nRandSeed = Random.Range(1, 100);
		int nCulmulPercentage = 0;
			
		// Cumulative pick: with percentages 30, 50, 20 a roll of 45 passes 30, lands under 80 and
		// picks Action_1.
		for(int i=0; i<m_nAnimationCount; i++)
		{
			nCulmulPercentage += m_nAnimationPercentage[i];
			if(nRandSeed <= nCulmulPercentage)
			{
				switch(i)
				{
				case 0:
					return ActionType.Action_0;
				case 1:
					return ActionType.Action_1;
				case 2:
					return ActionType.Action_2;
				case 3:
					return ActionType.Action_3;
				case 4:
					return ActionType.Action_4;
				case 5:
					return ActionType.Action_5;
				case 6:
					return ActionType.Action_6;
				case 7:
					return ActionType.Action_7;
				case 8:
					return ActionType.Action_8;
				case 9:
					return ActionType.Action_9;
				}
			}
		}
	
		// Reached when the percentages sum to less than the roll, so any shortfall is given to
		// Action_0.
		return ActionType.Action_0;
	}
	
	
	/// <summary>
	/// Resolves the coroutine by name, so each ActionType value must have a matching non-public
	/// Action_N_State method or info is null and Invoke throws.
	/// </summary>
	protected void NextState()
	{
		string methodName = State.ToString () + "_State";
		System.Reflection.MethodInfo info =
			GetType().GetMethod(methodName,System.Reflection.BindingFlags.NonPublic |
			                    System.Reflection.BindingFlags.Instance);
		StartCoroutine((IEnumerator)info.Invoke(this, null));
	}
}
