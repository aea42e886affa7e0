/*
 * Moves a proctor character back and forth along the x axis as a chain of coroutine states:
 * walking left, walking right, turning 180 degrees, or standing still. Each state coroutine runs
 * until it picks the next value of State, then calls NextState, which starts the coroutine whose
 * name matches that value. After Start, one state follows another in this way. Update meanwhile
 * retunes the walk speed, turn speed, walk edges and difficulty index from InGame's combo points
 * and game state, and the state coroutines read those fields every frame. Reaching an edge during
 * Warning calls the money-item or game-over delegate. Pause and Continue gate every state loop
 * through m_bPause.
 */
using UnityEngine;
using System.Collections;

public class ProctorMovement : MonoBehaviour {

	/// <summary>
	/// Names the state to run next; NextState appends "_State" to its ToString() value, so every
	/// enum value needs a matching non-public instance coroutine in this class.
	/// </summary>
	public ProcterMoveDirection State;
	
	/// <summary>
	/// Percent thresholds indexed by m_nDifficult, used by Freeze_State to decide when the proctor
	/// starts walking again. Update sets indexes 0 to 7, so this array needs at least eight
	/// entries.
	/// </summary>
	public int[] m_nVisiblePer;
	/// <summary>
	/// Percent thresholds indexed by m_nDifficult, used by the walk states for an early turn once
	/// the proctor is past the centre marker. Like m_nVisiblePer, it needs at least eight entries.
	/// </summary>
	public int[] m_nTurnningPer;
	
	/// <summary>
	/// Index into the two percent arrays, set to 0 to 7 by the combo band in Update. It also
	/// decides whether reaching an edge in Play leads to Freeze (0 and 1) or to a turn (2 and up).
	/// </summary>
	private int m_nDifficult;
	
	public GameOverDelegate OnGameOverMethod;
	public UseMoneyItemDelegate OnUseMoneyItemMethod;
	
	/// <summary>
	/// Distance moved along x on each walking frame, in world units per frame. Update rewrites it
	/// from the normal or warning values.
	/// </summary>
	private float m_fMoveX = 1.8f;
	public float m_fMoveNormalX = 1.8f;
	public float m_fMoveWarningX = 8.0f;
	
	/// <summary>
	/// Number of walking or frozen frames to wait before a random roll is tried. A failed roll
	/// resets m_nFreeze, so the rolls happen about this often rather than on every frame.
	/// </summary>
	public int m_nFixedFreezeCounts = 10;
	/// <summary>
	/// Frame counter shared by Left_State, Right_State and Freeze_State. Each of them zeroes it on
	/// entry, so the count never carries over from one state to the next.
	/// </summary>
	private int m_nFreeze = 100;
	/// <summary>
	/// Degrees turned per frame in the turning states. At 1.8, a 180-degree turn takes 100 frames.
	/// </summary>
	private float m_fTurnningSpeed = 1.5f;
	public float m_fTurnningNormalSpeed = 1.8f;
	public float m_fTurnningWarningSpeed = 8.0f;
	
	public GameObject m_goProctorLow;
	
	public GameObject m_goRightStartPos;
	public GameObject m_goLeftStartPos;
	public GameObject m_goRightStartPosWarning;
	public GameObject m_goLeftStartPosWarning;
	
	public GameObject m_goWow;
	
	public GameObject m_goJaesuCenterPos;
	
	/// <summary>
	/// Current walk edges on x. Update narrows them inward from the start markers, and the walk
	/// loops reread them each frame, so a change takes effect mid-walk.
	/// </summary>
	private float m_fRightStartX;
	private float m_fLeftStartX;	
	
	private bool m_bPause;		
	
	/// <summary>
	/// One flag per combo band. A set flag means that band's random values have already been
	/// rolled, so they are rolled once on entry and not again on every frame.
	/// </summary>
	private bool[] m_bLevel = new bool[9];
	
	/// <summary>
	/// Added to both the move and turn speeds in every Play band. It is not used during Warning.
	/// </summary>
	public float m_fTimeAddingMoveTurnning;
	
	// Use this for initialization
	void Start () {
		m_fRightStartX = m_goRightStartPos.transform.position.x;
		m_fLeftStartX = m_goLeftStartPos.transform.position.x;
		
		// The state machine starts once here, and each state then starts the next one itself
		// through NextState.
		StartCoroutine(InitState());
	}
	
	public void Continue()
	{
		m_goProctorLow.GetComponent<BelnoniaNPCRandAnimation>().Continue();
		// Resumes the walking animation alongside the coroutine loops that m_bPause releases.
		m_goProctorLow.animation.CrossFade("proctor_fast_walk");
		
		m_bPause = false;
	}
	
	public void Pause()
	{
		m_goProctorLow.GetComponent<BelnoniaNPCRandAnimation>().PauseAnimation();
		
		// Each state loop spins on this flag with yield return null, so the proctor stays where it
		// is until Continue clears it.
		m_bPause = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (InGame.GAME_STATE == GameState.Play)
		{
			// Bands go by combo points: at most 5, 10, 15 and so on up to 45. Above 45 no branch
			// runs, so the last rolled values stay.
			if (InGame.m_fComboPoint <= 5)
			{
				if (!m_bLevel[0])
				{
					Debug.Log("LV_1");
					m_nDifficult = 0;
					
					m_fMoveX = m_fMoveNormalX + m_fTimeAddingMoveTurnning;
					m_fTurnningSpeed = m_fTurnningNormalSpeed + m_fTimeAddingMoveTurnning;
					m_fRightStartX = m_goRightStartPos.transform.position.x;
					m_fLeftStartX = m_goLeftStartPos.transform.position.x;
					
					m_bLevel[0] = true;
					
					m_bLevel[1] = m_bLevel[2] = m_bLevel[3] = m_bLevel[4] = m_bLevel[5] = m_bLevel[6] = m_bLevel[7] = m_bLevel[8] = false;
				}
				
				// Unlike the other bands, this first band reloads the edges and speeds on every
				// frame, so it keeps the full walkway and the unrandomized speeds for as long as
				// it lasts.
				m_fRightStartX = m_goRightStartPos.transform.position.x;
				m_fLeftStartX = m_goLeftStartPos.transform.position.x;
				
				m_goWow.GetComponent<BelnoniaBlinkObject>().SetDonotBlink();
				
				m_fTurnningSpeed = m_fTurnningNormalSpeed + m_fTimeAddingMoveTurnning;
				m_fMoveX = m_fMoveNormalX + m_fTimeAddingMoveTurnning;
			}
			else if (InGame.m_fComboPoint <= 10)
			{
				if (!m_bLevel[1])
				{
					Debug.Log("LV_2");
					m_nDifficult = 1;
					// Float Random.Range includes both ends, so with the default 1.8 this gives
					// 1.8 to 2.3 units per frame, plus the time bonus.
					m_fMoveX = Random.Range(m_fMoveNormalX, m_fMoveNormalX + 0.5f) + m_fTimeAddingMoveTurnning;
					m_fTurnningSpeed = Random.Range(m_fTurnningNormalSpeed, m_fTurnningNormalSpeed + 0.5f) + m_fTimeAddingMoveTurnning;
					// Integer Random.Range excludes its upper end. A right marker at x = 500 with
					// a roll of 70 puts the right edge at 430, which shortens the walk.
					m_fRightStartX = m_goRightStartPos.transform.position.x - Random.Range(50, 100);
					m_fLeftStartX = m_goLeftStartPos.transform.position.x + Random.Range(50, 100);
					
					m_bLevel[1] = true;
					
					m_bLevel[0] = m_bLevel[2] = m_bLevel[3] = m_bLevel[4] = m_bLevel[5] = m_bLevel[6] = m_bLevel[7] = m_bLevel[8] = false;					
				}				
			}
			else if (InGame.m_fComboPoint <= 15)
			{
				if (!m_bLevel[2])
				{
					Debug.Log("LV_3");
					m_nDifficult = 2;
					
					m_fMoveX = m_fMoveNormalX + m_fTimeAddingMoveTurnning;
					m_fTurnningSpeed = m_fTurnningNormalSpeed + m_fTimeAddingMoveTurnning;
					
					m_fMoveX = Random.Range(m_fMoveNormalX, m_fMoveNormalX + 1f) + m_fTimeAddingMoveTurnning;
					m_fTurnningSpeed = Random.Range(m_fTurnningNormalSpeed, m_fTurnningNormalSpeed + 1f) + m_fTimeAddingMoveTurnning;
					m_fRightStartX = m_goRightStartPos.transform.position.x - Random.Range(50, 200);
					m_fLeftStartX = m_goLeftStartPos.transform.position.x + Random.Range(50, 200);
					
					m_bLevel[2] = true;
					
					m_bLevel[0] = m_bLevel[1] = m_bLevel[3] = m_bLevel[4] = m_bLevel[5] = m_bLevel[6] = m_bLevel[7] = m_bLevel[8] = false;					
				}					
			}
			else if (InGame.m_fComboPoint <= 20)
			{
				if (!m_bLevel[3])
				{
					Debug.Log("LV_4");
					m_nDifficult = 3;
					
					m_fMoveX = m_fMoveNormalX + m_fTimeAddingMoveTurnning;
					m_fTurnningSpeed = m_fTurnningNormalSpeed + m_fTimeAddingMoveTurnning;
					
					m_fMoveX = Random.Range(m_fMoveNormalX, m_fMoveNormalX + 1.5f) + m_fTimeAddingMoveTurnning;
					// Both bounds are equal, so the turn speed is exactly normal + 1.5 plus the
					// time bonus, with no randomness.
					m_fTurnningSpeed = Random.Range(m_fTurnningNormalSpeed + 1.5f, m_fTurnningNormalSpeed + 1.5f) + m_fTimeAddingMoveTurnning;	
					m_fRightStartX = m_goRightStartPos.transform.position.x - Random.Range(50, 300);
					m_fLeftStartX = m_goLeftStartPos.transform.position.x + Random.Range(50, 300);
					
					m_bLevel[3] = true;
					
					m_bLevel[0] = m_bLevel[1] = m_bLevel[2] = m_bLevel[4] = m_bLevel[5] = m_bLevel[6] = m_bLevel[7] = m_bLevel[8] = false;					
				}						
			}
			else if (InGame.m_fComboPoint <= 25)
			{
				if (!m_bLevel[4])
				{
					Debug.Log("LV_5");
					m_nDifficult = 4;
					
					m_fMoveX = m_fMoveNormalX + m_fTimeAddingMoveTurnning;
					m_fTurnningSpeed = m_fTurnningNormalSpeed + m_fTimeAddingMoveTurnning;
					
					m_fMoveX = Random.Range(m_fMoveNormalX, m_fMoveNormalX + 2f) + m_fTimeAddingMoveTurnning;
					m_fTurnningSpeed = Random.Range(m_fTurnningNormalSpeed + 2f, m_fTurnningNormalSpeed + 2f) + m_fTimeAddingMoveTurnning;	
					m_fRightStartX = m_goRightStartPos.transform.position.x - Random.Range(100, 300);
					m_fLeftStartX = m_goLeftStartPos.transform.position.x + Random.Range(100, 300);
					
					m_bLevel[4] = true;
					
					m_bLevel[0] = m_bLevel[1] = m_bLevel[2] = m_bLevel[3] = m_bLevel[5] = m_bLevel[6] = m_bLevel[7] = m_bLevel[8] = false;					
				}				
			}
			else if (InGame.m_fComboPoint <= 30)
			{
				if (!m_bLevel[5])
				{
					Debug.Log("LV_6");
					m_nDifficult = 5;
					
					m_fMoveX = m_fMoveNormalX + m_fTimeAddingMoveTurnning;
					m_fTurnningSpeed = m_fTurnningNormalSpeed + m_fTimeAddingMoveTurnning;
					
					m_fMoveX = Random.Range(m_fMoveNormalX, m_fMoveNormalX + 2.5f) + m_fTimeAddingMoveTurnning;
					m_fTurnningSpeed = Random.Range(m_fTurnningNormalSpeed + 2.5f, m_fTurnningNormalSpeed + 2.5f) + m_fTimeAddingMoveTurnning;		
					m_fRightStartX = m_goRightStartPos.transform.position.x - Random.Range(200, 350);
					m_fLeftStartX = m_goLeftStartPos.transform.position.x + Random.Range(200, 350);
					
					m_bLevel[5] = true;
					
					m_bLevel[0] = m_bLevel[1] = m_bLevel[2] = m_bLevel[3] = m_bLevel[4] = m_bLevel[6] = m_bLevel[7] = m_bLevel[8] = false;					
				}						
			}
			else if (InGame.m_fComboPoint <= 35)
			{
				if (!m_bLevel[6])
				{
					Debug.Log("LV_7");
					m_nDifficult = 6;
					
					m_fMoveX = m_fMoveNormalX + m_fTimeAddingMoveTurnning;
					m_fTurnningSpeed = m_fTurnningNormalSpeed + m_fTimeAddingMoveTurnning;
					
					m_fMoveX = Random.Range(m_fMoveNormalX + 1, m_fMoveNormalX + 3f) + m_fTimeAddingMoveTurnning;
					m_fTurnningSpeed = Random.Range(m_fTurnningNormalSpeed + 1.0f, m_fTurnningNormalSpeed + 3.0f) + m_fTimeAddingMoveTurnning;		
					m_fRightStartX = m_goRightStartPos.transform.position.x - Random.Range(200, 400);
					m_fLeftStartX = m_goLeftStartPos.transform.position.x + Random.Range(200, 400);
					
					m_bLevel[6] = true;
					
					m_bLevel[0] = m_bLevel[1] = m_bLevel[2] = m_bLevel[3] = m_bLevel[4] = m_bLevel[5] = m_bLevel[7] = m_bLevel[8] = false;					
				}										
			}
			else if (InGame.m_fComboPoint <= 40)
			{
				if (!m_bLevel[7])
				{
					Debug.Log("LV_8");
					m_nDifficult = 7;
					
					m_fMoveX = m_fMoveNormalX + m_fTimeAddingMoveTurnning;
					m_fTurnningSpeed = m_fTurnningNormalSpeed + m_fTimeAddingMoveTurnning;
					
					m_fMoveX = Random.Range(m_fMoveNormalX + 1.5f, m_fMoveNormalX + 3f) + m_fTimeAddingMoveTurnning;
					m_fTurnningSpeed = Random.Range(m_fTurnningNormalSpeed + 1.5f, m_fTurnningNormalSpeed + 3.0f) + m_fTimeAddingMoveTurnning;		
					m_fRightStartX = m_goRightStartPos.transform.position.x - Random.Range(250, 400);
					m_fLeftStartX = m_goLeftStartPos.transform.position.x + Random.Range(250, 400);
					
					m_bLevel[7] = true;
					
					m_bLevel[0] = m_bLevel[1] = m_bLevel[2] = m_bLevel[3] = m_bLevel[4] = m_bLevel[5] = m_bLevel[6] = m_bLevel[8] = false;					
				}											
			}
			else if (InGame.m_fComboPoint <= 45)
			{
				if (!m_bLevel[8])
				{
					Debug.Log("LV_9");
					// This band reuses difficulty index 7 and differs from the previous band only
					// in its speed and edge ranges.
					m_nDifficult = 7;
					
					m_fMoveX = m_fMoveNormalX + m_fTimeAddingMoveTurnning;
					m_fTurnningSpeed = m_fTurnningNormalSpeed + m_fTimeAddingMoveTurnning;
					
					m_fMoveX = Random.Range(m_fMoveNormalX + 2.0f, m_fMoveNormalX + 3.5f) + m_fTimeAddingMoveTurnning;
					m_fTurnningSpeed = Random.Range(m_fTurnningNormalSpeed + 2.0f, m_fTurnningNormalSpeed + 3.5f) + m_fTimeAddingMoveTurnning;		
					m_fRightStartX = m_goRightStartPos.transform.position.x - Random.Range(250, 400);
					m_fLeftStartX = m_goLeftStartPos.transform.position.x + Random.Range(250, 400);
					
					m_bLevel[8] = true;
					
					m_bLevel[0] = m_bLevel[1] = m_bLevel[2] = m_bLevel[3] = m_bLevel[4] = m_bLevel[5] = m_bLevel[6] = m_bLevel[7] = false;					
				}
			}
		}
		else if (InGame.GAME_STATE == GameState.Warning)
		{
			// In Warning the edges come from the warning markers, and the speeds are fixed to the
			// warning values on every frame.
			m_fRightStartX = m_goRightStartPosWarning.transform.position.x;
			m_fLeftStartX = m_goLeftStartPosWarning.transform.position.x;
			
			// The combo-band flags are cleared, so when Warning ends the current band rolls its
			// values again instead of keeping the warning's.
			m_bLevel[0] = m_bLevel[1] = m_bLevel[2] = m_bLevel[3] = m_bLevel[4] = m_bLevel[5] = m_bLevel[6] = m_bLevel[7] = m_bLevel[8] = false;
			m_goWow.GetComponent<BelnoniaBlinkObject>().SetDoBlink();	
			
			m_fTurnningSpeed = m_fTurnningWarningSpeed;
			m_fMoveX = m_fMoveWarningX;
		}
	}
    
	/// <summary>
	/// Sets the first state to Left and waits two frames before the first walk starts.
	/// </summary>
	IEnumerator InitState()
	{
		State = ProcterMoveDirection.Left;
		
		yield return null;
		yield return null;
		
		NextState();
	}
	
	IEnumerator Left_State()
	{
		// set position and rotation
		m_nFreeze = 0;
		
		gameObject.transform.position = new Vector3(gameObject.transform.position.x, 
												gameObject.transform.position.y,
												gameObject.transform.position.z);
		// A yaw of -90 faces the left-walk direction; the turn states end on these same two
		// angles.
		gameObject.transform.rotation = Quaternion.Euler(0, -90, 0);
		
		bool bAction = true;
		
		yield return null;
		
		while(bAction)
		{
			while(m_bPause == true)
			{
				yield return null;
			}
			
			// Integer range, so the roll is 1 to 99. A threshold of 30 in m_nTurnningPer succeeds
			// with 30 chances in 99.
			int nTurnPer = Random.Range(1, 100);
			
			if (m_fLeftStartX < gameObject.transform.position.x)
			{
				gameObject.transform.position = new Vector3(gameObject.transform.position.x - m_fMoveX, 
														gameObject.transform.position.y,
														gameObject.transform.position.z);		
				
				if (m_nFreeze >= m_nFixedFreezeCounts)
				{
					// An early turn back to the right is only possible once the proctor has walked
					// past the centre marker toward the left edge.
					if (m_goJaesuCenterPos.transform.position.x > gameObject.transform.position.x)
					{
						if (m_nTurnningPer[m_nDifficult] >= nTurnPer)
						{
							State = ProcterMoveDirection.Right_Turnning;
							bAction = false;							
						}
						else
						{
							m_nFreeze = 0;
						}
					}
				}				
				
				m_nFreeze++;
			}
			else
			{
				// If the game state is neither Play nor Warning, State stays Left, and NextState
				// starts Left_State again at the edge.
				if (InGame.GAME_STATE == GameState.Play)
				{
					if (m_nDifficult == 0)
					{
						State = ProcterMoveDirection.Freeze;
					}
					else if (m_nDifficult == 1)
					{
						State = ProcterMoveDirection.Freeze;
					}
					else if (m_nDifficult >= 2)
					{
						State = ProcterMoveDirection.Right_Turnning;
					}
				}
				else if (InGame.GAME_STATE == GameState.Warning)
				{
					// Reaching the edge during Warning consumes the money item when one is held,
					// or else ends the game. Either way, the proctor turns around.
					if (InGame.HAVE_MONEY_ITEM)
					{
						OnUseMoneyItemMethod();
					}
					else
					{
						OnGameOverMethod();
					}
					
					State = ProcterMoveDirection.Right_Turnning;
				}
				
				bAction = false;
			}
			
			yield return null;
		}
		
		NextState();
	}

	IEnumerator Left_Turnning_State()
	{
		float fDegree = 90;
		bool bAction = true;
		
		yield return null;
		
		while(bAction)
		{
			while(m_bPause == true)
			{
				yield return null;
			}
			
			// fDegree goes from 90 down past -90 by m_fTurnningSpeed per frame. The final frame
			// snaps the rotation to exactly -90 so that any overshoot is discarded.
			if (fDegree > -90)
			{
				fDegree -= m_fTurnningSpeed;
				gameObject.transform.rotation = Quaternion.Euler(0, fDegree, 0);
			}
			else
			{
				gameObject.transform.rotation = Quaternion.Euler(0, -90, 0);
				State = ProcterMoveDirection.Left;
				bAction = false;
			}
			
			yield return null;
		}
		
		NextState();
	}
	
	IEnumerator Right_State()
	{
		// set position and rotation
		m_nFreeze = 0;
		
		gameObject.transform.position = new Vector3(gameObject.transform.position.x, 
												gameObject.transform.position.y,
												gameObject.transform.position.z);
		gameObject.transform.rotation = Quaternion.Euler(0, 90, 0);
		
		bool bAction = true;
		
		yield return null;
		
		while(bAction)
		{
			while(m_bPause == true)
			{
				yield return null;
			}
			
			int nTurnPer = Random.Range(1, 100);
			
			// This mirrors Left_State with the signs reversed: it moves +x toward m_fRightStartX
			// and only turns early once it is right of the centre marker.
			if (m_fRightStartX > gameObject.transform.position.x)
			{
				gameObject.transform.position = new Vector3(gameObject.transform.position.x + m_fMoveX, 
														gameObject.transform.position.y,
														gameObject.transform.position.z);		

				if (m_nFreeze >= m_nFixedFreezeCounts)
				{
					if (m_goJaesuCenterPos.transform.position.x < gameObject.transform.position.x)
					{
						if (m_nTurnningPer[m_nDifficult] >= nTurnPer)
						{
							State = ProcterMoveDirection.Left_Turnning;
							bAction = false;
						}
						else
						{
							m_nFreeze = 0;
						}
					}
				}				
				
				m_nFreeze++;
			}
			else
			{
				if (InGame.GAME_STATE == GameState.Play)
				{
					if (m_nDifficult == 0)
					{
						State = ProcterMoveDirection.Freeze;
					}
					else if (m_nDifficult == 1)
					{
						State = ProcterMoveDirection.Freeze;
					}
					else if (m_nDifficult >= 2)
					{
						State = ProcterMoveDirection.Left_Turnning;
					}
				}
				else if (InGame.GAME_STATE == GameState.Warning)
				{
					if (InGame.HAVE_MONEY_ITEM)
					{
						OnUseMoneyItemMethod();
					}
					else
					{
						OnGameOverMethod();
					}
					
					State = ProcterMoveDirection.Left_Turnning;
				}
				
				bAction = false;
			}
			
			yield return null;
		}
		
		NextState();
	}
	
	IEnumerator Right_Turnning_State()
	{
		float fDegree = -90;
		bool bAction = true;
		
		yield return null;
		
		while(bAction)
		{
			while(m_bPause == true)
			{
				yield return null;
			}
			
			// This mirrors Left_Turnning_State, sweeping from -90 up to 90 before snapping and
			// handing over to Right.
			if (fDegree < 90)
			{
				fDegree += m_fTurnningSpeed;
				gameObject.transform.rotation = Quaternion.Euler(0, fDegree, 0);
			}
			else
			{
				gameObject.transform.rotation = Quaternion.Euler(0, 90, 0);
				State = ProcterMoveDirection.Right;
				bAction = false;
			}
			
			yield return null;
		}
		
		NextState();
	}
	
	IEnumerator Freeze_State()
	{
		m_nFreeze = 0;
		
		bool bAction = true;
		
		yield return null;
		
		while(bAction)
		{
			while(m_bPause == true)
			{
				yield return null;
			}
			
			// This roll is 0 to 99, unlike the walk rolls, so a threshold of 30 succeeds with 31
			// chances in 100.
			int nVisiblePer = Random.Range(0, 100);			
			
			if (m_nFreeze >= m_nFixedFreezeCounts)
			{
				if (m_nVisiblePer[m_nDifficult] >= nVisiblePer)
				{		
					// The integer range gives 0 or 1, so the walk restarts to the left or right
					// with equal odds.
					int nSide = Random.Range(0, 2);
					
					if (nSide < 1)
					{
						State = ProcterMoveDirection.Left;
					}
					else
					{
						State = ProcterMoveDirection.Right;
					}
					
					bAction = false;
				}
				else
				{
					m_nFreeze = 0;
				}
			}
			
			m_nFreeze++;
			
			yield return null;
		}
		
		NextState();
	}
	
	/// <summary>
	/// Builds the method name from State, for example Right_Turnning becomes Right_Turnning_State.
	/// It finds the method by reflection among non-public instance members and starts the returned
	/// IEnumerator as a coroutine. If no such method exists, GetMethod returns null and the Invoke
	/// call throws.
	/// </summary>
	protected void NextState()
	{
		string methodName = State.ToString() + "_State";
		System.Reflection.MethodInfo mInfo =
			GetType().GetMethod(methodName,
			System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		StartCoroutine((IEnumerator)mInfo.Invoke(this, null));
	}
}
