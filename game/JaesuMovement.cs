/*
 * Runs the Jaesu character as a state machine built from coroutines named after JaesuState values.
 * NextState looks up the method "<State>_State" and starts it. Each state loops while State keeps
 * its value, then calls NextState again when it exits. Most states poll m_bClicked every frame:
 * keeping it set through CriticalReady and a level-dependent cheat state ends in NormalBackCheat,
 * and clearing it sends the character back to Idle, through the turning states where needed. Start
 * spawns item effects before InitState starts the first state, and Pause and Continue freeze the
 * random animation and the turning loops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Signature of the callback raised when a critical or cheat sequence ends, whether by reaching the
/// hold time or by release.
/// </summary>
public delegate void EndCriticalDelegate();

public class JaesuMovement : MonoBehaviour {
	public NGUISound soundNormal;

	/// <summary>
	/// Invoked without a null check whenever CriticalReady or a cheat state ends, so it must be
	/// assigned before those states run.
	/// </summary>
	public EndCriticalDelegate OnEndCriticalMethod = null;

	/// <summary>
	/// Every state coroutine polls this each frame and exits once it changes, and NextState maps
	/// its name to the next coroutine, so each value that gets assigned needs a matching
	/// &lt;Name&gt;_State method.
	/// </summary>
	public JaesuState State;

	public GameObject m_goJaesuLow;
	public GameObject m_goJaesuBody;
	public GameObject m_goSeatPos;
	/// <summary>
	/// Slots used by index: 0 is the idle and back-cheat spot, 1 and 2 are the side spots and the
	/// RunningCheat bounds, and 4 is the jump and spin spot, so the array needs at least five
	/// entries once those states run.
	/// </summary>
	public GameObject[] m_goCheatingPos;

	/// <summary>
	/// Degrees added to or taken from fDegree per frame in the turning states; at 8, the turn from
	/// -90 to -280 takes 24 frames.
	/// </summary>
	public float m_fTurnningSpeed = 8.0f;

	private Object obRetureEffect;

	private Object m_obShieldEffect;
	private Vector3 m_vOriginalShieldPos;

	private Object m_obCriticalEffect;
	private Vector3 m_vOriginalCriticalPos;

	/// <summary>
	/// Seconds the flag must stay set in a cheat state; each cheat state sets it on entry to 2.8
	/// with the critical item, otherwise 1.2.
	/// </summary>
	private float m_fCriticalTime = 5.0f;

	private bool m_bPause = false;

	/// <summary>
	/// Polled by the cheat, turning and CriticalReady loops; nothing in this class writes it, so
	/// its value comes from outside.
	/// </summary>
	public bool m_bClicked = false;

	/// <summary>
	/// Yaw shared by both turning states, so a turn interrupted by a flag change resumes from the
	/// current angle; Idle_State resets it to -90.
	/// </summary>
	private float fDegree = -90.0f;

	void Start () {
		// Overrides the inspector default once the item shop has stored a value.
		m_fTurnningSpeed = PlayerPrefs.GetFloat ("AGILITY_ITEM", m_fTurnningSpeed);

		// The shield effect is parented to the body at a fixed local offset, so it moves with the
		// character.
		if (InGame.HAVE_MONEY_SHIELD_ITEM) {
			m_vOriginalShieldPos = new Vector3 (0, 0, 32);
			m_obShieldEffect = Instantiate(Resources.Load ("shield"), m_vOriginalShieldPos, Quaternion.identity);
			((GameObject)m_obShieldEffect).transform.parent = m_goJaesuBody.transform;
			((GameObject)m_obShieldEffect).transform.localPosition = m_vOriginalShieldPos;
		}
		if (InGame.HAVE_CRITICAL_ITEM) {
			m_vOriginalCriticalPos = new Vector3 (0, -6, 12);
			m_obCriticalEffect = Instantiate(Resources.Load ("critical"), m_vOriginalCriticalPos, Quaternion.identity);
			((GameObject)m_obCriticalEffect).transform.parent = m_goJaesuBody.transform;
			((GameObject)m_obCriticalEffect).transform.localPosition = m_vOriginalCriticalPos;
		}
		// The fork item flag shows or hides the second BelnoniaFollower on this object; with fewer
		// than two, nothing changes.
		if (InGame.HAVE_FORK_ITEM) {
			if(gameObject.GetComponents<BelnoniaFollower>().Length > 1)
                gameObject.GetComponents<BelnoniaFollower>()[1].ShowObject();
		}
		else {
			if (gameObject.GetComponents<BelnoniaFollower>().Length > 1)
                gameObject.GetComponents<BelnoniaFollower> ()[1].HideObject ();
		}

		StartCoroutine (InitState ());
	}

	void Update() {
		// Checked every frame, so the shield effect is removed as soon as the shield flag is
		// cleared.
		if (!InGame.HAVE_MONEY_SHIELD_ITEM) {
			Destroy(m_obShieldEffect);
		}
	}

	public void Continue() {
		// m_bPause is read only by the two turning states and LevelUp; Pause sets both it and the
		// animation pause, and Continue undoes both.
		m_goJaesuLow.GetComponent<BelnoniaNPCRandAnimation> ().Continue ();
		m_bPause = false;
	}
	
	public void Pause() {
		m_goJaesuLow.GetComponent<BelnoniaNPCRandAnimation> ().PauseAnimation ();
		m_bPause = true;
	}

	/// <summary>
	/// Waits two frames, then starts the coroutine for whatever State holds at that point.
	/// </summary>
	IEnumerator InitState() {
		yield return null;
		yield return null;
		NextState ();
	}

	IEnumerator Idle_State()
	{
		// When slots exist, snaps to slot 0 facing -90 and hides the follower texture before
		// looping the random idle animation until State changes.
		if (m_goCheatingPos != null && m_goCheatingPos.Length > 0) {
			transform.position = m_goCheatingPos [0].transform.position;
			fDegree = -90;
			gameObject.transform.rotation = Quaternion.Euler (0, -90, 0);
			GetComponent<BelnoniaFollower> ().HideTexture ();
		}
		m_goJaesuLow.animation.wrapMode = WrapMode.Loop;
		m_goJaesuLow.GetComponent<BelnoniaNPCRandAnimation> ().StartRandAnimation ();
		yield return null;
        
        while (State == JaesuState.Idle)
		{
			yield return null;
		}
		NextState();
	}

	/// <summary>
	/// Places the character at slot 4 and spawns two effects, then checks the elapsed time each
	/// frame while clicked. For example, without the critical item and starting at t=10.0, the
	/// first frame past 11.2 ends the critical, removes both effects and moves to NormalBackCheat.
	/// A release on any earlier frame also ends it, but goes to Idle.
	/// </summary>
	IEnumerator JumpCheat_State() {
		float fStartTime = Time.time;
		if (InGame.HAVE_CRITICAL_ITEM) {
			m_fCriticalTime = 2.8f;
		}
		else {
            m_fCriticalTime = 1.2f;
		}

		transform.position = m_goCheatingPos [4].transform.position;
		gameObject.transform.rotation = Quaternion.Euler(0, -90, 0);
		GetComponent<BelnoniaFollower>().ShowTexture();
		m_goJaesuLow.animation.wrapMode = WrapMode.Once;
		m_goJaesuLow.animation.CrossFade ("jaesu_jump_cheat");

		Object obEffect = Instantiate(Resources.Load("targetEffect"), new Vector3(50.31673f, -75, 415.2687f), Quaternion.identity);
		Object obCheatEffect = Instantiate(Resources.Load("jumpCheatEffect"), new Vector3(50.31673f, 5.769165f, 335.2687f), Quaternion.identity);
		yield return null;
        while (State == JaesuState.JumpCheat)
		{
			if(m_bClicked) {
                if (Time.time - fStartTime > m_fCriticalTime) {
                    OnEndCriticalMethod();
                    Destroy(obEffect);
	                Destroy(obCheatEffect);
	                if (m_bClicked) {
	                    soundNormal.Stop();
	                    obRetureEffect = Instantiate
	                        (Resources.Load("returnEffect"),
	                         new Vector3(140.20831f, -142.7608f, 399.5632f),
	                         Quaternion.identity);
	                    State = JaesuState.NormalBackCheat;
	                }
	                else {
	                    soundNormal.Stop();
	                    obRetureEffect = Instantiate(Resources.Load("returnEffect"), new Vector3(110.20832f, -142.7608f, 399.5632f), Quaternion.identity);
	                    State = JaesuState.Idle;
	                }
	            }
			}
			else {
				soundNormal.Stop();
				OnEndCriticalMethod();
				Destroy(obEffect);
	            Destroy(obCheatEffect);
	            obRetureEffect = Instantiate(Resources.Load("returnEffect"), new Vector3(110.20832f, -142.7608f, 399.5632f), Quaternion.identity);
                State = JaesuState.Idle;
			}
			yield return null;
		}
		NextState();
	}
	
	/// <summary>
	/// Same flow and timing as JumpCheat_State; only the animation clip differs.
	/// </summary>
	IEnumerator SpinCheat_State() {
		float fStartTime = Time.time;
		if (InGame.HAVE_CRITICAL_ITEM) {
            m_fCriticalTime = 2.8f;
		}
		else {
			m_fCriticalTime = 1.2f;
		}
		
		transform.position = m_goCheatingPos [4].transform.position;
		gameObject.transform.rotation = Quaternion.Euler(0, -90, 0);
		GetComponent<BelnoniaFollower>().ShowTexture();
		m_goJaesuLow.animation.wrapMode = WrapMode.Once;
		m_goJaesuLow.animation.CrossFade ("jaesu_spin_cheat");

		Object obEffect = Instantiate(Resources.Load("targetEffect"), new Vector3(50.31673f, -75, 415.2687f), Quaternion.identity);
		Object obCheatEffect = Instantiate(Resources.Load("jumpCheatEffect"), new Vector3(50.31673f, 5.769165f, 335.2687f), Quaternion.identity);
		yield return null;
        while (State == JaesuState.SpinCheat)
		{
			if(m_bClicked) {
				if (Time.time - fStartTime > m_fCriticalTime) {
					OnEndCriticalMethod();
					Destroy(obEffect);
					Destroy(obCheatEffect);
					if (m_bClicked) {
						soundNormal.Stop();
						obRetureEffect = Instantiate
							(Resources.Load("returnEffect"),
							 new Vector3(140.20831f, -142.7608f, 399.5632f),
							 Quaternion.identity);
						State = JaesuState.NormalBackCheat;
					}
					else {
						soundNormal.Stop();
						obRetureEffect = Instantiate(Resources.Load("returnEffect"), new Vector3(110.20832f, -142.7608f, 399.5632f), Quaternion.identity);
						State = JaesuState.Idle;
					}
				}
			}
			else {
				soundNormal.Stop();
				OnEndCriticalMethod();
				Destroy(obEffect);
                Destroy(obCheatEffect);
	            obRetureEffect = Instantiate(Resources.Load("returnEffect"), new Vector3(110.20832f, -142.7608f, 399.5632f), Quaternion.identity);
                State = JaesuState.Idle;
			}
			yield return null;
		}
		NextState();
	}

    /// <summary>
    /// Running cheat from slot 1: while clicked and before the hold time elapses, the character
    /// slides 20 units per frame along x, and the checks after the move flip its facing and
    /// direction at the two side slots.
    /// </summary>
    IEnumerator RunningCheat_State() {
		float fStartTime = Time.time;
		if (InGame.HAVE_CRITICAL_ITEM) {
            m_fCriticalTime = 2.8f;
		}
		else {
            m_fCriticalTime = 1.2f;
		}

		// Change To Once
		transform.position = m_goCheatingPos [1].transform.position;
		gameObject.transform.rotation = Quaternion.Euler(0, -90, 0);
		GetComponent<BelnoniaFollower>().ShowTexture();
		m_goJaesuLow.animation.wrapMode = WrapMode.Once;
		m_goJaesuLow.animation.CrossFade ("jaesu_run_cheat");

		// Add Effect
		Object obEffect = Instantiate(Resources.Load("targetEffect"), 
		                         new Vector3(m_goCheatingPos[1].transform.position.x, m_goCheatingPos[1].transform.position.y - 30, m_goCheatingPos[1].transform.position.z), 
		                         Quaternion.identity);

		// This effect is parented to the character, so it follows the running movement.
		Object obCheatEffect = Instantiate(Resources.Load("spinEffect"), 
		                               new Vector3(0, 0, 0), 
		                               Quaternion.identity);
		((GameObject)obCheatEffect).transform.parent = transform;
		((GameObject)obCheatEffect).transform.localPosition = Vector3.zero;

		// Movement starts leftward from slot 1.
		bool bGoLeft = true;
        yield return null;
        while (State == JaesuState.RunningCheat)
        {
			if(m_bClicked) {
				if(Time.time - fStartTime > m_fCriticalTime) {
					OnEndCriticalMethod();
					Destroy(obEffect);
					Destroy(obCheatEffect);

					if(m_bClicked) {
						soundNormal.Stop();
						obRetureEffect = Instantiate
							(Resources.Load("returnEffect"),
							 new Vector3(140.20831f, -142.7608f, 399.5632f),
							 Quaternion.identity);
						State = JaesuState.NormalBackCheat;
					}
					else {
						soundNormal.Stop();
						obRetureEffect = Instantiate(Resources.Load("returnEffect"), new Vector3(110.20832f, -142.7608f, 399.5632f), Quaternion.identity);
						State = JaesuState.Idle;
					}
				}
				else if(bGoLeft) {
					transform.position = new Vector3(transform.position.x - 20, transform.position.y, transform.position.z);
				}
				else {
					transform.position = new Vector3(transform.position.x + 20, transform.position.y, transform.position.z);
				}
			}
			else {
				soundNormal.Stop();
				OnEndCriticalMethod();
				Destroy(obEffect);
                Destroy(obCheatEffect);
	            obRetureEffect = Instantiate(Resources.Load("returnEffect"), new Vector3(110.20832f, -142.7608f, 399.5632f), Quaternion.identity);
                State = JaesuState.Idle;
       				}

			// Example with slot 1 at x=100 and slot 2 at x=0: at 100 the first test holds, so it
			// faces -90 and moves left; between the slots neither test holds, so the direction is
			// kept; at 0 the second test holds, so it faces 90 and moves right, bouncing between
			// the slots.
			if(m_goCheatingPos[1].transform.position.x <= transform.position.x && m_goCheatingPos[2].transform.position.x < transform.position.x) {
				gameObject.transform.rotation = Quaternion.Euler(0, -90, 0);
				bGoLeft = true;
			}
			else if(m_goCheatingPos[2].transform.position.x >= transform.position.x && m_goCheatingPos[1].transform.position.x > transform.position.x) {
				gameObject.transform.rotation = Quaternion.Euler(0, 90, 0);
				bGoLeft = false;
			}

			yield return null;
		}
        NextState();
	}

	IEnumerator TargetCheating_State()
	{
		float fStartTime = Time.time;
		if (InGame.HAVE_CRITICAL_ITEM) {
			m_fCriticalTime = 2.8f;
		}
		else {
			m_fCriticalTime = 1.2f;
		}

		// When the proctor is shown, the character takes the proctor's side (Right gives 2,
		// otherwise 1). Otherwise Random.Range(1, 3) returns 1 or 2, because the int maximum is
		// exclusive.
		int nCheatingPos = 1;
		if (InGame.PROCTOR_SHOW_IN_FIELD) {
			if(InGame.PROCTOR_POS == ProctorPosition.Right)
				nCheatingPos = 2;
			else
				nCheatingPos = 1;
		}
		else {
			nCheatingPos = Random.Range (1, 3);
			if(nCheatingPos <= 1)
				nCheatingPos = 1;
			else
				nCheatingPos = 2;
		}

		transform.position = m_goCheatingPos [nCheatingPos].transform.position;
		// This is the only cheat state that faces 0 instead of -90.
		gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
		GetComponent<BelnoniaFollower>().ShowTexture();
		m_goJaesuLow.animation.wrapMode = WrapMode.Once;
		m_goJaesuLow.animation.CrossFade ("jaesu_normal_cheat");
		Object obEffect = Instantiate(Resources.Load("targetEffect"), 
		                              new Vector3(m_goCheatingPos[nCheatingPos].transform.position.x, 
		             m_goCheatingPos[nCheatingPos].transform.position.y - 30, 
		             m_goCheatingPos[nCheatingPos].transform.position.z), 
		                              Quaternion.identity);

		Object obCheatEffect = Instantiate(Resources.Load("jumpCheatEffect"), 
		                              new Vector3(m_goCheatingPos[nCheatingPos].transform.position.x, 
		             m_goCheatingPos[nCheatingPos].transform.position.y, 
		             m_goCheatingPos[nCheatingPos].transform.position.z - 40), 
		                               Quaternion.identity);
		yield return null;
        while (State == JaesuState.TargetCheating)
		{
			if(m_bClicked) {
				if(Time.time - fStartTime > m_fCriticalTime) {
					obRetureEffect = Instantiate
						(Resources.Load("returnEffect"),
						 new Vector3(140.20831f, -142.7608f, 399.5632f),
						 Quaternion.identity);
					OnEndCriticalMethod();
					Destroy(obEffect);
					Destroy(obCheatEffect);
					if (m_bClicked) {
						soundNormal.Stop();
						State = JaesuState.NormalBackCheat;
					}
					else {
						soundNormal.Stop();
						obRetureEffect = Instantiate(Resources.Load("returnEffect"), new Vector3(110.20832f, -142.7608f, 399.5632f), Quaternion.identity);
						State = JaesuState.Idle;
					}
				}
			}
			else {
				soundNormal.Stop();
				obRetureEffect = Instantiate(Resources.Load("returnEffect"), new Vector3(110.20832f, -142.7608f, 399.5632f), Quaternion.identity);
				OnEndCriticalMethod();
				Destroy(obEffect);
                Destroy(obCheatEffect);
				State = JaesuState.Idle;
			}
			yield return null;
		}
        NextState();
	}

	/// <summary>
	/// While clicked, each frame subtracts m_fTurnningSpeed from fDegree. At speed 8 from -90 it
	/// reaches -274; the next frame snaps to -280 and enters NormalBackCheat. A release hands over
	/// to the returning state and leaves fDegree where it is.
	/// </summary>
	IEnumerator NormalBackCheatTurnning_State()
	{
		transform.position = m_goCheatingPos[0].transform.position;
		GetComponent<BelnoniaFollower>().HideTexture();
		m_goJaesuLow.animation.wrapMode = WrapMode.Loop;
		m_goJaesuLow.GetComponent<BelnoniaNPCRandAnimation> ().StartRandAnimation ();

		bool bAction = true;
		yield return null;
        while (bAction)
        {
            // While paused, the loop holds without turning or reading the click flag.
            while (m_bPause) {
                yield return null;
            }


			if(m_bClicked) {
				if(fDegree > -270) {
					fDegree -= m_fTurnningSpeed;
					gameObject.transform.rotation = Quaternion.Euler (0, fDegree, 0);
				}
				else {
                    fDegree = -280;
                    gameObject.transform.rotation = Quaternion.Euler(0, fDegree, 0);
					State = JaesuState.NormalBackCheat;
					bAction = false;
				}
			}
			else {
				State = JaesuState.NormalBackCheatReTurnning;
				bAction = false;
			}
			yield return null;
		}
		NextState();
	}

	/// <summary>
	/// Mirror of the turning state: while not clicked it adds m_fTurnningSpeed until fDegree is no
	/// longer below -90. From -280 at speed 8 it climbs to -88, then snaps to -90 and goes Idle. A
	/// click during the return switches back to turning.
	/// </summary>
	IEnumerator NormalBackCheatReTurnning_State()
	{
        transform.position = m_goCheatingPos[0].transform.position;
        GetComponent<BelnoniaFollower>().HideTexture();
        m_goJaesuLow.animation.wrapMode = WrapMode.Loop;
        m_goJaesuLow.GetComponent<BelnoniaNPCRandAnimation>().StartRandAnimation();

        bool bAction = true;
		yield return null;
        while (bAction)
		{
            while (m_bPause) {
                yield return null;
            }

			if(m_bClicked) {
				State = JaesuState.NormalBackCheatTurnning;
				bAction = false;
			}
			else {
				if(fDegree < -90) {
					fDegree += m_fTurnningSpeed;
					gameObject.transform.rotation = Quaternion.Euler (0, fDegree, 0);
				}
				else {
					fDegree = -90;
					gameObject.transform.rotation = Quaternion.Euler (0, fDegree, 0);
					State = JaesuState.Idle;
					bAction = false;
				}
			}
			yield return null;
		}
		NextState();
	}

	IEnumerator NormalBackCheat_State()
	{
		// Sits 10 units above slot 0 facing 90 for as long as the flag stays set; a release goes
		// to the returning state.
		transform.position = new Vector3(m_goCheatingPos[0].transform.position.x, m_goCheatingPos[0].transform.position.y + 10, m_goCheatingPos[0].transform.position.z);
		gameObject.transform.rotation = Quaternion.Euler(0, 90, 0);
		GetComponent<BelnoniaFollower>().HideTexture();
		m_goJaesuLow.animation.wrapMode = WrapMode.Once;
		m_goJaesuLow.animation.CrossFade ("jaesu_normal_cheat");
		yield return null;
        while (State == JaesuState.NormalBackCheat)
        {
       		if(m_bClicked) {
				// Great!!
			}
			else {
				State = JaesuState.NormalBackCheatReTurnning;
			}
			yield return null;
			}
        NextState();
	}

	/// <summary>
	/// Starts the sound, then after at least 1.0 s of clicking picks the cheat state by the saved
	/// LEVEL: 1–5 and 21–25 jump, 6–10 target, 11–15 spin, 16–20 running. For example, level 7
	/// gives TargetCheating. A release at any point ends the critical and returns to Idle.
	/// </summary>
	IEnumerator CriticalReady_State()
	{
		soundNormal.Play (0, 2, true, false, 1.0f, 1.0f);

		float fStartTime = Time.time;
		// Read once on entry; PlayerPrefs.GetInt returns 0 when the key is absent.
		int nCurrentLevel = PlayerPrefs.GetInt ("LEVEL");
		
		Object obEffect = Instantiate(Resources.Load("criticalEffect"), new Vector3(140.20831f, -142.7608f, 399.5632f), Quaternion.identity);
		yield return null;
        while (State == JaesuState.CriticalReady)
		{
			if(m_bClicked) {
				if(Time.time - fStartTime > 1.0f)
				{
					// A level outside 1–25 matches no branch, so State stays CriticalReady and the
					// loop keeps polling.
					if(nCurrentLevel >= 1 && nCurrentLevel < 6) {
						State = JaesuState.JumpCheat;
					}
					else if (nCurrentLevel >= 6 && nCurrentLevel < 11) {
						State = JaesuState.TargetCheating;
					}
					else if (nCurrentLevel >= 11 && nCurrentLevel < 16) {
						State = JaesuState.SpinCheat;
					}
					else if (nCurrentLevel >= 16 && nCurrentLevel < 21) {
						State = JaesuState.RunningCheat;
					}
					else if (nCurrentLevel >= 21 && nCurrentLevel < 26) {
						State = JaesuState.JumpCheat;
					}

					Destroy(obEffect);
				}
			}
 			else {
				soundNormal.Stop();
				OnEndCriticalMethod();
				Destroy(obEffect);
                obRetureEffect = Instantiate(Resources.Load("returnEffect"), new Vector3(110.20832f, -142.7608f, 399.5632f), Quaternion.identity);
                State = JaesuState.Idle;
			}
			yield return null;
		}
        NextState();
	}
	
	IEnumerator LevelUp_State()
	{
		// Plays the cheer clip and waits until it has finished and the game is not paused, then
		// removes the effect and goes Idle.
		m_goJaesuLow.animation.CrossFade("jaesu_ye");
        Object obEffect = Instantiate(Resources.Load("levelUp"), new Vector3(-208.4252f, -100, -18.02563f), Quaternion.identity);
		yield return null;
        while (State == JaesuState.LevelUp)
        {
            if (!m_bPause && !m_goJaesuLow.animation.isPlaying) {
                State = JaesuState.Idle;
                Destroy(obEffect);
            }
            yield return null;
        }
        NextState();
	}

    protected void NextState() {
        // Maps State to its coroutine by reflection; for example, SpinCheat finds the private
        // instance method SpinCheat_State and starts it. A value with no such method makes
        // GetMethod return null, and the Invoke call throws.
        string methodName = State.ToString() + "_State";
        System.Reflection.MethodInfo info =
            GetType().GetMethod(methodName,
                                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        StartCoroutine((IEnumerator)info.Invoke(this, null));
    }
}
