/*
 * Runs one round of a hold-to-score classroom game. The player holds on a touch target to earn
 * score and combo while a proctor walks across the field, and the round ends on a timer or when
 * the proctor catches the player. Start reads saved progress from PlayerPrefs, sets up the
 * selected character, consumes one of each held item, wires every callback from the timer, gauge,
 * touch, button, multi-choice and character components, and starts a countdown chain of
 * coroutines. Update then polls the hold, the player and proctor states, scoring, warnings and the
 * heart indicator every frame. Pause, Continue and the critical pair freeze and resume those
 * components together, and the end coroutines set a flag that Update turns into a move to the
 * result scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGame : MonoBehaviour {

	public NGUISound soundNormal;
	public NGUISound soundBG;
	public NGUISound soundJaesu;
	public NGUISound soundBaby;
	public NGUISound soundGrand;
	public NGUISound soundProctor;
	private NGUISound soundCharacter;

	/// <summary>
	/// Shared round state that FindCheating, Hearting and the end coroutines read. Warning is set
	/// when the player is caught and falls back to Normal after m_nWarningTime frames. Every path
	/// that leaves the round resets it to Normal, because a static outlives the scene.
	/// </summary>
	public static GameState GAME_STATE = GameState.Normal;
	/// <summary>
	/// Side of the seat the proctor stands on, refreshed each frame in Update. When both x values
	/// are equal it keeps its last value.
	/// </summary>
	public static ProctorPosition PROCTOR_POS;
	/// <summary>
	/// True while the proctor's x lies within 80 units beyond the left and right error markers.
	/// SetDifficult reads it before sending the running man.
	/// </summary>
	public static bool PROCTOR_SHOW_IN_FIELD = false;

	/// <summary>
	/// Length of a warning, counted in Update frames and not in seconds, so its real duration
	/// depends on the frame rate.
	/// </summary>
	public int m_nWarningTime = 800;	
	private int m_nWarningCount = 0;

	public GameObject m_goTimer;
	public GameObject m_goWarning;

	public UILabel m_lbHaveNotTicket;
	public NGUIText m_text;

	/// <summary>
	/// Seconds of continuous holding before the hold effect moves to its next texture stage and
	/// stronger camera shake.
	/// </summary>
	public float m_fEffectChangeTime = 3.0f;
	public GameObject m_goJaeSu;
	public GameObject m_goProctor;

	public GameObject m_goNumberOneLow;
	public GameObject m_goNumberTwoLow;
	public GameObject m_goNumberThreeLow;
	public GameObject m_goNumberFourLow;

	public GameObject m_goSeatPos;
	public GameObject[] m_goCheatingPos;
	public GameObject m_goLeftStartPos;
	public GameObject m_goRightStartPos;
	public GameObject m_goLeftErrorPos;
	public GameObject m_goRightErrorPos;

	public Camera m_camera;
	public Camera m_uiCamera;
	public GameObject m_goEffect;
	private float m_fStartTime;
	public Texture2D[] m_effectOne;
	public Texture2D[] m_effectTwo;

	private bool m_bEffectClick = false;
	private int m_nEffectCount = 0;

	/// <summary>
	/// Number of effect stages. It is taken from m_effectOne, so m_effectTwo must be at least as
	/// long.
	/// </summary>
	private int m_nEffectTotalSize;

	public GameObject m_goHeart;
	public GameObject m_goCombo;
	/// <summary>
	/// Time the current combo step began. Update adds a combo point each time m_fComboTime has
	/// passed since this value.
	/// </summary>
	private float m_fStartComboTime = 0.5f;

	public Texture2D m_textureCombo;
	public Texture2D m_textureAlpha;
	public GameObject m_goComboOne;
	public GameObject m_goComboTwo;
	public GameObject m_goComboGage;

	public UISprite m_goStart;
	
	/// <summary>
	/// Score added on each scoring frame before combo bonuses.
	/// </summary>
	public float m_fBaseScore = 0.5f; 
	private float m_fScore = 0.0f;
	public float m_fComboTime = 0.5f;
	/// <summary>
	/// Amount taken off the score each time FindCheating catches the player.
	/// </summary>
	public float m_fPenaltySocre;
	public GameObject m_goBestScore;
	public GameObject m_goScore;
	public GameObject m_goPauseBtn;

	private bool m_bPause;

	public Texture2D m_textureBlack;
	public Texture2D m_textureStartBlack;
	public Texture2D m_gotextureBlackFourty;

	public GameObject m_goBGBlack;
	public GameObject m_goFirstWarning;
	public GameObject m_goBGBlackFourty;

	public UISprite m_goTimeOver;

	public GameObject m_goCritical;
	/// <summary>
	/// Upper bound of the critical roll in Update. A larger value makes criticals rarer.
	/// </summary>
	public int m_nCriticalPer = 300;
	public Texture2D m_textureCritical;
	public GameObject m_goPause;

	private bool m_bCriticalPuase;
	
	public GameObject m_goAlert;

	/// <summary>
	/// When true, Update blanks the combo display while the player is not holding. ComboGageEnd
	/// sets it and the start of a hold clears it.
	/// </summary>
	private bool m_bResetComboTime = true;

	public GameObject m_goMultiChoice;
	public GameObject m_goMultiChoiceOne;
	public GameObject m_goMultiChoiceTwo;
	public GameObject m_goMultiChoiceThree;
	public GameObject m_goMultiChoiceFour;

	public GameObject m_goBtFork;
	private Vector3 m_vForkOriPos;

	/// <summary>
	/// Set by both end coroutines so that ForkBtn does nothing once the round is ending.
	/// </summary>
	private bool m_bStartTimeOver;
	/// <summary>
	/// Set when the end screen shows. From then on Update counts m_nTimeOverCounts frames and loads
	/// the result scene at 50.
	/// </summary>
	private bool m_bTimeOver;
	private int m_nTimeOverCounts;

	/// <summary>
	/// When set in the inspector, Start overwrites the saved progress with starting values before
	/// anything reads it.
	/// </summary>
	public bool m_bResetPlayerPrefs;

	/// <summary>
	/// X positions of the start and error markers, cached once in Start. Hearting compares the
	/// proctor's x against them.
	/// </summary>
	private float m_fRightStartDis;
	private float m_fLeftStartDis;
	private float m_fRightErrorDis;
	private float m_fLeftErrorDis;

	public GameObject m_goItemMoney;
	public GameObject m_goItemFork;
	public GameObject m_goItemCritical;
	
	/// <summary>
	/// Item flags for this round, set in Start from the stored ETC_ITEM counts. The money shield is
	/// spent by UseMoneyItem or at the end of a warning. The fork item doubles multi-choice points.
	/// </summary>
	public static bool HAVE_MONEY_ITEM = false;
	public static bool HAVE_MONEY_SHIELD_ITEM = false;
	public static bool HAVE_FORK_ITEM = false;
	public static bool HAVE_CRITICAL_ITEM = false;
	
	public UIPanel scoreView;
	public UISprite plusScore;
	public UISprite popSprite;
	public UILabel lbDistanse;

	private bool m_bStartGame;
	private int m_nFeelItemLevel;
	/// <summary>
	/// Extra distance from FEEL_ITEM that widens the near zone around each error marker in
	/// Hearting.
	/// </summary>
	private float m_fErrorDis;
	/// <summary>
	/// Current combo. -1 means no combo, and the first combo step jumps straight to 1. SetScore
	/// picks its bonus and popup band from this value.
	/// </summary>
	public static float m_fComboPoint = -1;

	public Material m_mtJaesu;
	public Texture2D m_textureJaesu;
	public Texture2D m_textureMak;
	public Texture2D m_textureGrand;
	
	public GameObject m_goCharacterInfo;
	public UILabel m_lbName;
	public UILabel m_lbLevel;
	public UILabel m_lbSight;
	public UILabel m_lbAgility;
	public UILabel m_lbFeel;

	public GameObject m_goRunningMan;

	/// <summary>
	/// Criticals started this round. It is capped by the player level in Update.
	/// </summary>
	private int m_nCriticalCount;
	/// <summary>
	/// Index of the chosen character read from PlayerPrefs. 0, 1 and 2 pick the texture, name and
	/// voice, and 2 also doubles critical score.
	/// </summary>
	private int m_nSelectedCharacter = -1;

	private AndroidJavaObject _activity;
	private AudioSource m_asFirstJeasu;
	
	#region - Start / End

	/// <summary>
	/// Sets up the round before the first frame. The order matters: the reset block must run before
	/// any pref is read, and items are consumed before LoadGame is saved.
	/// </summary>
	void Start(){

		// A stored value of -1 skips the Android bridge. Otherwise, on the free build, the current
		// activity is asked to hide its ad.
		if(PlayerPrefs.GetInt("INAPP_SHOW_AD") != -1){
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			_activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			if(CommonStaticData.PAYED_APP == PayedType.Free){
				_activity.Call("HideAd");
			}
		}

		if(m_bResetPlayerPrefs){
			
			PlayerPrefs.SetInt("FIRST_START", 0);
			PlayerPrefs.SetInt("TIMEITEM", 5);
			PlayerPrefs.SetInt("SCORE", 0);
			
			PlayerPrefs.SetInt("LEVEL", 1);
			PlayerPrefs.SetInt("LEVEL_POINT", 0);
			PlayerPrefs.SetInt("ITEM_ONE_LEVEL", 1);	
			PlayerPrefs.SetInt("ITEM_TWO_LEVEL", 1);	
			PlayerPrefs.SetInt("ITEM_THREE_LEVEL", 1);
			
			
			PlayerPrefs.SetInt("JAESU_LEVEL", 0);
			PlayerPrefs.SetInt("JAESU_LEVEL_POINT", 0);
			PlayerPrefs.SetInt("JAESU_ITEM_ONE_LEVEL", 1);	
			PlayerPrefs.SetInt("JAESU_ITEM_TWO_LEVEL", 1);	
			PlayerPrefs.SetInt("JAESU_ITEM_THREE_LEVEL", 1);

			PlayerPrefs.SetInt("MAK_LEVEL", 0);
			PlayerPrefs.SetInt("MAK_LEVEL_POINT", 0);
			PlayerPrefs.SetInt("MAK_ITEM_ONE_LEVEL", 1);	
			PlayerPrefs.SetInt("MAK_ITEM_TWO_LEVEL", 1);	
			PlayerPrefs.SetInt("MAK_ITEM_THREE_LEVEL", 1);

			PlayerPrefs.SetInt("GRAND_LEVEL", 0);
			PlayerPrefs.SetInt("GRAND_LEVEL_POINT", 0);
			PlayerPrefs.SetInt("GRAND_ITEM_ONE_LEVEL", 1);	
			PlayerPrefs.SetInt("GRAND_ITEM_TWO_LEVEL", 1);	
			PlayerPrefs.SetInt("GRAND_ITEM_THREE_LEVEL", 1);
			
			
			PlayerPrefs.SetInt("SSAINPEN", 0);
			PlayerPrefs.SetInt("COIN", 1000);
			PlayerPrefs.SetInt("BEST_SCORE", 0);
			PlayerPrefs.SetString("GETITEM_TIME", "-1");
			PlayerPrefs.SetString("ID", string.Empty);
			
			PlayerPrefs.SetInt("ETC_ITEM_ONE", 100);	
			PlayerPrefs.SetInt("ETC_ITEM_TWO", 100);	
			PlayerPrefs.SetInt("ETC_ITEM_THREE", 100);	
			
			PlayerPrefs.SetFloat("SIGHT_ITEM", 0.0f);
			PlayerPrefs.SetFloat("AGILITY_ITEM", 0.0f);
			PlayerPrefs.SetFloat("FEEL_ITEM", 0.0f);
			
			PlayerPrefs.SetInt("JaeSuOpen", 100);
			PlayerPrefs.SetInt("MakDungOpen", 0);
			PlayerPrefs.SetInt("GrandOpen", 0);
			
			PlayerPrefs.SetInt("SelectedCharacter", 0);
			
			PlayerPrefs.Save();			
		}

		// Characters 1 and 2 also add 15 to the timer's m_fPlayTimeOrTotalScore before StartNew
		// runs, so the bonus is part of the new round.
		m_nSelectedCharacter = PlayerPrefs.GetInt("SelectedCharacter");
		
		if(m_nSelectedCharacter == 0){
			m_mtJaesu.SetTexture("_MainTex", m_textureJaesu);
			m_lbName.text = m_text.GetText(1);
			soundCharacter = soundJaesu;
		}else if(m_nSelectedCharacter == 1){
			m_mtJaesu.SetTexture("_MainTex", m_textureMak);
			m_goTimer.GetComponent<BelnoniaNumberTimer>().m_fPlayTimeOrTotalScore += 15.0f;
			m_lbName.text = m_text.GetText(2);
			soundCharacter = soundBaby;
		}else if(m_nSelectedCharacter == 2){
			m_mtJaesu.SetTexture("_MainTex", m_textureGrand);
			m_goTimer.GetComponent<BelnoniaNumberTimer>().m_fPlayTimeOrTotalScore += 15.0f;
			m_lbName.text = m_text.GetText(3);
			
			soundCharacter = soundGrand;
		}

		m_lbLevel.text = PlayerPrefs.GetInt("LEVEL").ToString();

		int sight = (int)PlayerPrefs.GetFloat("SIGHT_ITEM");
		int agillity = (int)PlayerPrefs.GetFloat("AGILITY_ITEM");

		int sight_l = PlayerPrefs.GetInt("ITEM_ONE_LEVEL");
		int agillity_l = PlayerPrefs.GetInt("ITEM_TWO_LEVEL");

		// At level 1 only the level is shown. Higher levels also show the stored bonus: SIGHT_ITEM
		// as is and AGILITY_ITEM minus 8. For example, an agility of 18 reads as 10%.
		if(sight_l <= 1){
			m_lbSight.text = m_text.GetText(4) + " Lv. " + sight_l.ToString();
		}else{
			m_lbSight.text = m_text.GetText(4) + " Lv. " + sight_l.ToString() + "  " + sight.ToString() + "%";
		}
		if(agillity_l <= 1){
			m_lbAgility.text = m_text.GetText(5) + " Lv. " + agillity_l.ToString();
		}else{
			m_lbAgility.text = m_text.GetText(5) + " Lv. " + agillity_l.ToString() + "  " + (agillity - 8).ToString() + "%";
		}
		m_lbFeel.text = m_text.GetText(6) + " Lv. " + PlayerPrefs.GetInt("ITEM_THREE_LEVEL").ToString();

		m_lbHaveNotTicket.text = m_text.GetText(0);

		m_fRightStartDis = m_goRightStartPos.transform.position.x;
		m_fLeftStartDis = m_goLeftStartPos.transform.position.x;
		m_fRightErrorDis = m_goRightErrorPos.transform.position.x;
		m_fLeftErrorDis = m_goLeftErrorPos.transform.position.x;

		Time.timeScale = 1.0f;

		// The timer reports the end of the round, the end sound and each difficulty step through
		// these delegates. It is started here and frozen at once by StartPause below.
		m_goTimer.GetComponent<BelnoniaNumberTimer>().onGameEndMethod = GameEnd;
		m_goTimer.GetComponent<BelnoniaNumberTimer>().onGameEndSoundMethod = GameEndFork;
		m_goTimer.GetComponent<BelnoniaNumberTimer>().OnCurrentDifficultMethod = SetDifficult;
		m_goTimer.GetComponent<BelnoniaNumberTimer>().StartNew();

		m_goEffect.GetComponent<BelnoniaObjectTouch>().onObjectTouchMethod = EffectTouch;
		m_goEffect.GetComponent<BelnoniaObjectTouch>().onObjectTouchUpMethod = EffectTouchUp;
		
		m_goPauseBtn.GetComponent<BelnoniaButton>().onClickMethod = PauseBtn;
		m_goBtFork.GetComponent<BelnoniaButton>().onClickMethod = ForkBtn;
		
		// All four multi-choice panels feed the same two handlers, which count answers in
		// m_nMultiCount.
		m_goMultiChoiceOne.GetComponent<MultiChoiceMgr>().OnCorrectMethod = MultiCorrect;
		m_goMultiChoiceOne.GetComponent<MultiChoiceMgr>().OnWrongDelegate = MultiWrong;
		
		m_goMultiChoiceTwo.GetComponent<MultiChoiceMgr>().OnCorrectMethod = MultiCorrect;
		m_goMultiChoiceTwo.GetComponent<MultiChoiceMgr>().OnWrongDelegate = MultiWrong;
		
		m_goMultiChoiceThree.GetComponent<MultiChoiceMgr>().OnCorrectMethod = MultiCorrect;
		m_goMultiChoiceThree.GetComponent<MultiChoiceMgr>().OnWrongDelegate = MultiWrong;
		
		m_goMultiChoiceFour.GetComponent<MultiChoiceMgr>().OnCorrectMethod = MultiCorrect;
		m_goMultiChoiceFour.GetComponent<MultiChoiceMgr>().OnWrongDelegate = MultiWrong;
		
		m_nEffectTotalSize = m_effectOne.Length;

		// The end of the combo gauge resets the combo through ComboGageEnd.
		m_goComboGage.GetComponent<BelnoniaGageTimer>().onGameEndMethod = ComboGageEnd;
		m_goComboGage.GetComponent<BelnoniaGageTimer>().onGameEndSoundMethod = ShowFork;
		
		m_goJaeSu.GetComponent<JaesuMovement>().OnEndCriticalMethod = CriticalContinue;
		m_goProctor.GetComponent<ProctorMovement>().OnGameOverMethod = GameOver;
		m_goProctor.GetComponent<ProctorMovement>().OnUseMoneyItemMethod = UseMoneyItem;
		popSprite.GetComponent<StartMgr>().OnEndAnimationMethod = PopupEnd;
		
		m_goBestScore.GetComponent<BelnoniaTextureNum>().m_nNumber = PlayerPrefs.GetInt("TOTAL_BEST_SCORE");
		
		// Each item with a stored count above 0 is armed for this round and costs one from the
		// store, even if it is never used. With a count of 0 its icon gets the transparent
		// texture.
		if(PlayerPrefs.GetInt("ETC_ITEM_ONE") <= 0){
			HAVE_MONEY_ITEM = false;
			HAVE_MONEY_SHIELD_ITEM = false;
			m_goItemMoney.renderer.material.SetTexture("_MainTex", m_textureAlpha);
		}else{
			HAVE_MONEY_ITEM = true;
			HAVE_MONEY_SHIELD_ITEM = true;
			
			int nCount = PlayerPrefs.GetInt("ETC_ITEM_ONE");
			nCount--;
			PlayerPrefs.SetInt("ETC_ITEM_ONE", nCount);
		}
		
		if(PlayerPrefs.GetInt("ETC_ITEM_TWO") <= 0){
			HAVE_FORK_ITEM = false;
			m_goItemFork.renderer.material.SetTexture("_MainTex", m_textureAlpha);
		}else{
			HAVE_FORK_ITEM = true;

			int nCount = PlayerPrefs.GetInt("ETC_ITEM_TWO");
			nCount--;
			PlayerPrefs.SetInt("ETC_ITEM_TWO", nCount);
		}
		
		if(PlayerPrefs.GetInt("ETC_ITEM_THREE") <= 0){
			HAVE_CRITICAL_ITEM = false;
			m_goItemCritical.renderer.material.SetTexture("_MainTex", m_textureAlpha);
		}else{
			HAVE_CRITICAL_ITEM = true;

			int nCount = PlayerPrefs.GetInt("ETC_ITEM_THREE");
			nCount--;
			PlayerPrefs.SetInt("ETC_ITEM_THREE", nCount);
		}

		m_fErrorDis = PlayerPrefs.GetFloat("FEEL_ITEM");
		m_nFeelItemLevel = PlayerPrefs.GetInt("ITEM_THREE_LEVEL");
		
		// Feel levels 2 and above show the heart indicator, and levels 4 and 5 also show the
		// distance label that Update fills.
		if(m_nFeelItemLevel == 0){
			
		}else if(m_nFeelItemLevel == 1){
			
		}else if(m_nFeelItemLevel == 2){
			m_goHeart.GetComponent<NGUIShowAndHide>().Show(true);
		}else if(m_nFeelItemLevel == 3){
			m_goHeart.GetComponent<NGUIShowAndHide>().Show(true);
		}else if(m_nFeelItemLevel == 4){
			m_goHeart.GetComponent<NGUIShowAndHide>().Show(true);
			lbDistanse.GetComponent<NGUIShowAndHide>().Show(true);
		}else if(m_nFeelItemLevel == 5){
			m_goHeart.GetComponent<NGUIShowAndHide>().Show(true);
			lbDistanse.GetComponent<NGUIShowAndHide>().Show(true);
		}

		PlayerPrefs.SetInt("LoadGame", 1);
		PlayerPrefs.Save();

		// Freezes the timer, gauge and blink effects behind the dark start overlay. The countdown
		// coroutine lifts this in StartCount.
		StartPause();
		StartCoroutine(StartFourCount());
	}
	
	/// <summary>
	/// Last numbered step of the countdown: shows "One", waits just over a second, then starts
	/// StartCount.
	/// </summary>
	IEnumerator StartOneCount(){
		soundNormal.Play(0, 0, false, false, 0.5f);
		float fStartTime = Time.time;

		m_goStart.spriteName = "txtStartOne";
		m_goStart.animation.Play();
		yield return null;
		while(true){
			if(Time.time - fStartTime > 1.0f){
				StartCoroutine(StartCount());
				break;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Countdown step: shows "Two" for just over a second, then chains to StartOneCount.
	/// </summary>
	IEnumerator StartTwoCount(){
		soundNormal.Play(0, 0, false, false, 0.5f);
		float fStartTime = Time.time;

		m_goStart.spriteName = "txtStartTwo";
		m_goStart.animation.Play();
		yield return null;
		while(true){
			if(Time.time - fStartTime > 1.0f){
				StartCoroutine(StartOneCount());
				break;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Countdown step: shows "Three" for just over a second, then chains to StartTwoCount.
	/// </summary>
	IEnumerator StartThreeCount(){
		soundNormal.Play(0, 0, false, false, 0.5f);
		float fStartTime = Time.time;

		m_goStart.spriteName = "txtStartThree";
		m_goStart.animation.Play();
		yield return null;
		while(true){
			if(Time.time - fStartTime > 1.0f){
				StartCoroutine(StartTwoCount());
				break;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// First countdown step: shows the blank sprite for about a second with no sound, then chains
	/// to StartThreeCount. The whole chain runs about five seconds.
	/// </summary>
	IEnumerator StartFourCount(){
		float fStartTime = Time.time;
		m_goStart.spriteName = "alpha";
		yield return null;
		while(true){
			if(Time.time - fStartTime > 1.0f){
				StartCoroutine(StartThreeCount());
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Final countdown step. StartContinue runs at once, so the timer and gauge run while "Start"
	/// is shown. m_bStartGame, the music and the character intro only come after the next second,
	/// and until then the Escape key and app suspension cannot pause the round.
	/// </summary>
	IEnumerator StartCount(){
		soundNormal.Play(0, 1, false, false, 1);
		float fStartTime = Time.time;

		m_goStart.spriteName = "txtStart";
		m_goStart.animation.Play();
		StartContinue();
		yield return null;
		while(true){
			if(Time.time - fStartTime > 1.0f){
				m_bStartGame = true;
				soundBG.Play(0, 0, true, false, 0.8f);
				soundCharacter.Play(0, 0, false, false, 1);
				
				m_goCharacterInfo.animation.Play();
				break;
			}
			yield return null;
		
		}
	}
	
	/// <summary>
	/// Freezes the blink effects, timer and gauge and shows the start overlay. It does not set
	/// m_bPause and does not touch the characters or NPCs.
	/// </summary>
	void StartPause(){
		
		m_goEffect.GetComponent<BelnoniaBlinkObject>().m_bPause = true;
		m_goWarning.GetComponent<BelnoniaBlinkObject>().m_bPause = true;
		
		m_goTimer.GetComponent<BelnoniaNumberTimer>().Pause();
		m_goComboGage.GetComponent<BelnoniaGageTimer>().Pause();
		
		m_goBGBlack.renderer.material.SetTexture("_MainTex", m_textureStartBlack);
		m_goBGBlack.transform.position = new Vector3(m_goBGBlack.transform.position.x, m_goBGBlack.transform.position.y, 280.0f);
	}
	
	/// <summary>
	/// Undoes StartPause: resumes the blink effects, timer and gauge and moves the overlay back to
	/// z 400 with the transparent texture.
	/// </summary>
	void StartContinue(){
		
		m_goEffect.GetComponent<BelnoniaBlinkObject>().m_bPause = false;
		m_goWarning.GetComponent<BelnoniaBlinkObject>().m_bPause = false;
		
		m_goTimer.GetComponent<BelnoniaNumberTimer>().Restart();
		m_goComboGage.GetComponent<BelnoniaGageTimer>().Restart();
		
		m_goBGBlack.renderer.material.SetTexture("_MainTex", m_textureAlpha);
		m_goBGBlack.transform.position = new Vector3(m_goBGBlack.transform.position.x, m_goBGBlack.transform.position.y, 400.0f);
		
	}
	
	/// <summary>
	/// Opens the four-question multi-choice round. The button hides even when the round is ending.
	/// m_bForkTime blocks EffectTouch until DeleyMulti clears it, and ComboGageEnd drops the
	/// current combo.
	/// </summary>
	void ForkBtn(){
		
		m_goBtFork.GetComponent<NGUIShowAndHide>().Hide(false);
		
		if(m_bStartTimeOver){
			return;
		}
		
		m_bForkTime = true;
		
		soundNormal.Play(0, 5, false, false, 1);
		
		m_nMultiCorrectCount = 0;
		m_nMultiCount = 0;
		
		ComboGageEnd();
		
		m_goMultiChoice.animation.Play();
		
		m_goBGBlack.renderer.material.SetTexture("_MainTex", m_textureBlack);
		m_goBGBlack.transform.position = new Vector3(m_goBGBlack.transform.position.x, m_goBGBlack.transform.position.y, 280.0f);
		
		m_goMultiChoiceOne.GetComponent<MultiChoiceMgr>().ResetAll();
		m_goMultiChoiceTwo.GetComponent<MultiChoiceMgr>().ResetAll();
		m_goMultiChoiceThree.GetComponent<MultiChoiceMgr>().ResetAll();
		m_goMultiChoiceFour.GetComponent<MultiChoiceMgr>().ResetAll();
		
		popSprite.spriteName = "popFork";
		popSprite.animation.Play();
		soundNormal.Play(0, 13, false, false, 1);
	}

	#endregion;

	private int m_nDifficultCount = 0;

	void GameEndFork(){
	}
	
	void ShowFork(){
	}
	
	/// <summary>
	/// Called by the timer at each difficulty step with the new value for the proctor's turning
	/// time. From the 7th call on, if the proctor is out of the field and no critical is running,
	/// the proctor is paused and the running-man animation plays.
	/// </summary>
	void SetDifficult(float fDifficult){
		m_goProctor.GetComponent<ProctorMovement>().m_fTimeAddingMoveTurnning = fDifficult;
		
		m_nDifficultCount++;
		
		if(m_nDifficultCount > 6){
			if(!PROCTOR_SHOW_IN_FIELD && !m_bCriticalPuase){
				m_goProctor.GetComponent<ProctorMovement>().Pause();
				m_goRunningMan.animation.Play();
				soundNormal.Play(0, 15, false, false, 1);
			}
		}
	}
	
	private int m_nMultiCount;
	private int m_nMaxCombo = 0;
	
	private bool m_bForkTime = false;
	private bool m_bMustShowFork = false;
	
	/// <summary>
	/// Ignored after the round ends. Each correct answer scores 5000, or 10000 with the fork item.
	/// The fourth answer, right or wrong, starts DeleyMulti.
	/// </summary>
	void MultiCorrect(){
		
		if(m_bGameOver){ return; }

		soundNormal.Play(0, 6, false, false, 1);
		
		if(HAVE_FORK_ITEM){
			SetScore(m_nMultiChoiceScore * 2, true);
		}else{
			SetScore(m_nMultiChoiceScore, true);
		}
		
		m_nMultiCorrectCount++;
		
		m_nMultiCount++;
		
		if(m_nMultiCount >= 4){
		
			StartCoroutine(DeleyMulti(0.5f));
		}
	}
	
	/// <summary>
	/// A wrong answer scores nothing but still counts toward the four answers that close the round.
	/// </summary>
	void MultiWrong(){
		
		if(m_bGameOver){ return; }

		soundNormal.Play(0, 7, false, false, 1);
		
		m_nMultiCount++;
		
		if(m_nMultiCount >= 4){
	
			StartCoroutine(DeleyMulti(0.5f));
		}
	}
	
	private int m_nMultiCorrectCount = 0;
	
	/// <summary>
	/// Scores the bonus at once: with 3 or more correct it adds another m_nMultiChoiceScore times
	/// 2. For example, 3 correct with the fork item give 3 × 10000 + 10000 = 40000. Only hiding the
	/// panel and overlay and clearing m_bForkTime wait for fTimeDeley.
	/// </summary>
	IEnumerator DeleyMulti(float fTimeDeley){

		if(m_nMultiCorrectCount >= 3){
			soundNormal.Play(0, 12, false, false, 1);
			SetScore(m_nMultiChoiceScore * 2, true);
			
			popSprite.spriteName = "popGood";
			popSprite.animation.Play();
		}else{
			soundNormal.Play(0, 11, false, false, 1);
			popSprite.spriteName = "popHelong";
			popSprite.animation.Play();
		}
		
		float fStartTime = Time.time;
		yield return null;
		while(true){
			if(Time.time - fStartTime > fTimeDeley){
				m_bForkTime = false;

				m_goMultiChoice.animation.Play("hideMultiChoice");
				m_goBGBlack.renderer.material.SetTexture("_MainTex", m_textureAlpha);
				m_goBGBlack.transform.position = new Vector3(m_goBGBlack.transform.position.x, m_goBGBlack.transform.position.y, 400.0f);
				break;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Toggle used by the pause button, the Android back key and OnApplicationPause.
	/// </summary>
	void PauseBtn(){
		if(m_bPause){
			Continue();
		}else{
			Pause();
		}
	}
	
	#region - GameEnd / GameOver

	private bool m_bGameOver = false;
	/// <summary>
	/// Called by the proctor when it catches the player. m_bGameOver lets only the first of
	/// GameOver and GameEnd run, and clearing m_bEffectClick stops scoring from a hold in progress.
	/// </summary>
	void GameOver(){
		if(!m_bGameOver){
			m_bGameOver = true;
			m_bEffectClick = false;
			StartCoroutine(GameOverTimer());
		}
	}

	/// <summary>
	/// Called by the timer when time runs out. It shares the m_bGameOver guard with GameOver.
	/// </summary>
	void GameEnd(){
		if(!m_bGameOver){
			
			m_bGameOver = true;
			
			m_bEffectClick = false;
			
			StartCoroutine(GameEndTimer());
		}
	}
	
	/// <summary>
	/// Time-up ending: shows the result popup, then after 2 seconds saves the score, freezes the
	/// round without the pause dialog, clears the round items and state, and sets m_bTimeOver for
	/// Update.
	/// </summary>
	IEnumerator GameEndTimer(){
	
		m_bStartTimeOver = true;
		
		soundBG.Play(0, 4, false, true, 0.8f);
		
		float fStartTime = Time.time;
		
		popSprite.spriteName = "popResult";
		popSprite.animation.Play("popDialogStop");
		
		yield return null;
		while(true){
			
			if(Time.time - fStartTime > 2.0f){
				PlayerPrefs.SetInt("SCORE", (int)m_fScore);
				
				
				Pause(false);
				soundBG.Play(0, 3, false, false, 1.0f);
				m_goTimeOver.spriteName = "txt_timeover";
				m_goTimeOver.animation.Play();
				m_bTimeOver = true;
							
				HAVE_CRITICAL_ITEM = false;
				HAVE_MONEY_SHIELD_ITEM = false;
				InGame.GAME_STATE = GameState.Normal;
				
				break;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Called by the proctor. The money popup and voice play only while the shield is still held.
	/// The sound, the loss of the shield and the blank icon happen on every call.
	/// </summary>
	void UseMoneyItem(){
		
		if(HAVE_MONEY_SHIELD_ITEM){
			popSprite.spriteName = "popMoney";
			popSprite.animation.Play();
			soundCharacter.Play(0, 2, false, false, 0.5f);
		}
		
		soundNormal.Play(0, 8, false, false, 1.0f);
		
		HAVE_MONEY_SHIELD_ITEM = false;
		m_goItemMoney.renderer.material.SetTexture("_MainTex", m_textureAlpha);	
	}
	
	/// <summary>
	/// Called when a popup animation ends. After the money popup the proctor's reaction sound
	/// follows it.
	/// </summary>
	void PopupEnd(){
		if(popSprite.spriteName == "popMoney"){
			soundProctor.Play(0, 0, false, false, 1);
		}
	}

	/// <summary>
	/// Caught ending. It matches GameEndTimer but waits longer and shows the game-over text instead
	/// of time over.
	/// </summary>
	IEnumerator GameOverTimer(){

		m_bStartTimeOver = true;

		float fStartTime = Time.time;
		
		popSprite.spriteName = "popHit";
		popSprite.animation.Play("popDialogStop");
		
		soundBG.Play(0, 2, false, true, 1);
		yield return null;
		while(true){

			// Caught-by-proctor ending waits 3.68 s before freezing the game.
			if(Time.time - fStartTime > 3.68f){
				// Writing SCORE before the freeze leaves the final score stored for the result
				// scene that Update loads 50 frames after m_bTimeOver.
				PlayerPrefs.SetInt("SCORE", (int)m_fScore);
				Pause(false);
				soundBG.Play(0, 3, false, false, 1.0f);
				m_goTimeOver.spriteName = "txt_gameOver";
				m_goTimeOver.animation.Play();
				m_bTimeOver = true;
				
				HAVE_CRITICAL_ITEM = false;
				HAVE_MONEY_SHIELD_ITEM = false;
				InGame.GAME_STATE = GameState.Normal;
				
				break;
			}
			yield return null;
		}
	}
	
	public void EndTimeOverAnimation(){

	}
	#endregion

	/// <summary>
	/// Resumes everything that Pause froze. bDialog false skips the dialog's closing animation.
	/// Clearing m_bQuitPause lets a later app suspension pause again.
	/// </summary>
	public void Continue(bool bDialog = true){

		m_bQuitPause = false;
		if(bDialog){
			m_goPause.animation.Play("pauseOut");
		}
		m_bPause = false;
		
		m_goEffect.GetComponent<BelnoniaBlinkObject>().m_bPause = m_bPause;
		m_goWarning.GetComponent<BelnoniaBlinkObject>().m_bPause = m_bPause;
		
		m_goNumberOneLow.GetComponent<BelnoniaNPCRandAnimation>().Continue();
		m_goNumberTwoLow.GetComponent<BelnoniaNPCRandAnimation>().Continue();
		m_goNumberThreeLow.GetComponent<BelnoniaNPCRandAnimation>().Continue();
		m_goNumberFourLow.GetComponent<BelnoniaNPCRandAnimation>().Continue();

		m_goJaeSu.GetComponent<JaesuMovement>().Continue();
		
		m_goProctor.GetComponent<ProctorMovement>().Continue();

		m_goTimer.GetComponent<BelnoniaNumberTimer>().Restart();
		m_goComboGage.GetComponent<BelnoniaGageTimer>().Restart();
		
		m_goBGBlack.renderer.material.SetTexture("_MainTex", m_textureAlpha);
		m_goBGBlack.transform.position = new Vector3(m_goBGBlack.transform.position.x, m_goBGBlack.transform.position.y, 400.0f);
		
	}
	
	public void ContinuePause(){

		Continue();
	}
	
	/// <summary>
	/// Freezes the blink effects, the four NPC rows, the player, the proctor, the timer and the
	/// gauge, and shows the dark overlay. The end coroutines pass false so that no pause dialog
	/// appears over the end screen.
	/// </summary>
	private void Pause(bool bShowPauseDialog = true){

		if(bShowPauseDialog){
			m_goPause.animation.Play("pauseIn");
		}

		m_bPause = true;
		m_goEffect.GetComponent<BelnoniaBlinkObject>().m_bPause = m_bPause;
		m_goWarning.GetComponent<BelnoniaBlinkObject>().m_bPause = m_bPause;
		
		m_goNumberOneLow.GetComponent<BelnoniaNPCRandAnimation>().PauseAnimation();
		m_goNumberTwoLow.GetComponent<BelnoniaNPCRandAnimation>().PauseAnimation();
		m_goNumberThreeLow.GetComponent<BelnoniaNPCRandAnimation>().PauseAnimation();
		m_goNumberFourLow.GetComponent<BelnoniaNPCRandAnimation>().PauseAnimation();
		
		m_goJaeSu.GetComponent<JaesuMovement>().Pause();
		
		m_goProctor.GetComponent<ProctorMovement>().Pause();

		m_goTimer.GetComponent<BelnoniaNumberTimer>().Pause();
		m_goComboGage.GetComponent<BelnoniaGageTimer>().Pause();
		
		m_goBGBlack.renderer.material.SetTexture("_MainTex", m_textureBlack);
		m_goBGBlack.transform.position = new Vector3(m_goBGBlack.transform.position.x, m_goBGBlack.transform.position.y, 280.0f);
	}
	
	/// <summary>
	/// Runs once per critical, with m_bCriticalPuase as the guard. Only the NPCs, the proctor and
	/// the blink effects stop. The timer, gauge and player keep running, and Update adds critical
	/// score every frame until JaesuMovement calls CriticalContinue.
	/// </summary>
	private void CriticalPause(){
		
		if(!m_bCriticalPuase){
			m_bCriticalPuase = true;
			m_camera.gameObject.animation.Play("cameraShake_5");

			m_goEffect.GetComponent<BelnoniaBlinkObject>().m_bPause = m_bPause;
			m_goWarning.GetComponent<BelnoniaBlinkObject>().m_bPause = m_bPause;
			
			m_goNumberOneLow.GetComponent<BelnoniaNPCRandAnimation>().PauseAnimation();
			m_goNumberTwoLow.GetComponent<BelnoniaNPCRandAnimation>().PauseAnimation();
			m_goNumberThreeLow.GetComponent<BelnoniaNPCRandAnimation>().PauseAnimation();
			m_goNumberFourLow.GetComponent<BelnoniaNPCRandAnimation>().PauseAnimation();

			m_goProctor.GetComponent<ProctorMovement>().Pause();

			m_goBGBlackFourty.renderer.material.SetTexture("_MainTex", m_gotextureBlackFourty);
			m_goCritical.renderer.material.SetTexture("_MainTex", m_textureCritical);
			m_goCritical.animation.Play();
		}
	}
	
	/// <summary>
	/// Called by JaesuMovement when a critical finishes. It restarts the stage clock and replays
	/// the shake of the current effect stage. Clearing m_bDoEffect makes the next held frame in
	/// Update restart the blink.
	/// </summary>
	private void CriticalContinue(){

		m_bCriticalPuase = false;
		
		m_fStartTime = Time.time;
		
		if(m_nEffectCount == 1){
			m_camera.gameObject.animation.Play("cameraShake_2");
		}else if(m_nEffectCount == 2){
			m_camera.gameObject.animation.Play("cameraShake_3");
		}else if(m_nEffectCount == 3){
			m_camera.gameObject.animation.Play("cameraShake_4");
		}else if(m_nEffectCount == 4){
			m_camera.gameObject.animation.Play("cameraShake_5");
		}
		
		m_bDoEffect = false;
		
		m_goEffect.GetComponent<BelnoniaBlinkObject>().SetDonotBlink();
		m_goEffect.GetComponent<BelnoniaBlinkObject>().m_bPause = m_bPause;
		m_goWarning.GetComponent<BelnoniaBlinkObject>().m_bPause = m_bPause;
		
		m_goNumberOneLow.GetComponent<BelnoniaNPCRandAnimation>().Continue();
		m_goNumberTwoLow.GetComponent<BelnoniaNPCRandAnimation>().Continue();
		m_goNumberThreeLow.GetComponent<BelnoniaNPCRandAnimation>().Continue();
		m_goNumberFourLow.GetComponent<BelnoniaNPCRandAnimation>().Continue();
		
		m_goProctor.GetComponent<ProctorMovement>().Continue();
		
		m_goBGBlackFourty.renderer.material.SetTexture("_MainTex", m_textureAlpha);
	}
	
	/// <summary>
	/// Restarting costs one TIMEITEM and reloads the scene. With none left, the pause dialog is
	/// swapped for the alert, and GoOk swaps it back.
	/// </summary>
	public void GoReplay(){

		int nTimeItem = PlayerPrefs.GetInt("TIMEITEM");
		
		if(nTimeItem > 0){
			
			nTimeItem--;
			PlayerPrefs.SetInt("TIMEITEM", nTimeItem);
			InGame.HAVE_MONEY_SHIELD_ITEM = false;
			InGame.GAME_STATE = GameState.Normal;			
			Application.LoadLevel("ingame");
		}else{
			
			m_goPause.animation.Play("pauseOut");
			m_goAlert.animation.Play("pauseIn");
		}
	}
	
	/// <summary>
	/// Clears the static round state before leaving, because statics survive the scene load, and
	/// opens the result scene in ranking mode.
	/// </summary>
	public void GoMain(){
		InGame.HAVE_CRITICAL_ITEM = false;
		InGame.HAVE_MONEY_SHIELD_ITEM = false;
		InGame.GAME_STATE = GameState.Normal;

		result.ResultSceneType = ResultType.Ranking;
		Application.LoadLevel("result");
	}
	
	public void GoBuy(){
	}

	public void GoOk(){
		m_goAlert.animation.Play("pauseOut");
		m_goPause.animation.Play("pauseIn");
	}

	private int m_nMultiChoiceScore = 5000;

	private float m_fTenScore;

	/// <summary>
	/// Adds one step of score. With no combo (-1) it adds the base score or fCriticalPoint. With a
	/// combo it adds that value plus combo × 3, or, on a 1 in 99 roll since Random.Range excludes
	/// its int max, plus combo × base × 7. For example, combo 5 and base 0.5 gives 15.5 usually and
	/// 18 on the lucky roll. m_fTenScore grows by the same amount.
	/// </summary>
	void SetScore(float fCriticalPoint = 0, bool bMulti = false){
		
		if(m_fComboPoint == -1){
			
			if(fCriticalPoint == 0f){
				m_fScore += m_fBaseScore;
				m_fTenScore += m_fBaseScore;
			}else{

				m_fScore += fCriticalPoint;
				m_fTenScore += fCriticalPoint;
			}
			
		}else{

			if(fCriticalPoint == 0){
				
				if(Random.Range(1, 100) == 1){
					m_fScore += (m_fBaseScore + (m_fComboPoint * m_fBaseScore * 7));
					m_fTenScore += (m_fBaseScore + (m_fComboPoint * m_fBaseScore * 7));
				}else{
					m_fScore += m_fBaseScore + (m_fComboPoint * 3);
					m_fTenScore += m_fBaseScore + (m_fComboPoint * 3);
				}
				
			}else{
				if(Random.Range(1, 100) == 1){
					m_fScore += fCriticalPoint + (m_fComboPoint * m_fBaseScore * 7);
					m_fTenScore += fCriticalPoint + (m_fComboPoint * m_fBaseScore * 7);
				}else{
					m_fScore += fCriticalPoint + (m_fComboPoint * 3);
					m_fTenScore += fCriticalPoint + (m_fComboPoint * 3);
				}				
			}

		}
		
		m_goScore.GetComponent<BelnoniaTextureNum>().m_nNumber = (int)m_fScore;	
		
		// Popup choice: multi-choice scores show one popup per whole 10000 in m_fTenScore, 0.25 s
		// apart, so 23000 gives two. Other critical scores use style 3 with skip 7. Hold scores
		// pick style and skip from the combo band, with higher combos showing popups more often.
		if(fCriticalPoint != 0){
			
			if(bMulti){
				
				int nShowCount = (int)(m_fTenScore / 10000);

				for(int i = 0; i < nShowCount; i++){
					ShowGetScore(4, 0, 0.25f * i);
				}
				
			}else{
				ShowGetScore(3, 7);
			}

		}else{
			

			if(m_fComboPoint < 15){
				
				if(m_fComboPoint < 5){

					ShowGetScore(0, 16);
				}else if(m_fComboPoint < 10){
					ShowGetScore(0, 15);
				}else if(m_fComboPoint < 15){
					ShowGetScore(0, 14);
				}
				
			}else if(m_fComboPoint < 30){
				
				if(m_fComboPoint < 20){
					ShowGetScore(1, 13);
				}else if(m_fComboPoint < 25){
					ShowGetScore(1, 12);
				}else if(m_fComboPoint < 30){
					ShowGetScore(1, 11);
				}
				
			}else if(m_fComboPoint < 45){
				
				if(m_fComboPoint < 35){
					ShowGetScore(2, 10);
				}else if(m_fComboPoint < 40){
					ShowGetScore(2, 9);
				}else if(m_fComboPoint < 45){
					ShowGetScore(2, 8);
				}
				
			}else if(m_fComboPoint < 50){
				ShowGetScore(3, 7);
			}else if(m_fComboPoint < 55){
				ShowGetScore(3, 6);
			}else{
				ShowGetScore(3, 5);
			}
		}
	}
	
	#region - Score Show

	private int m_nSkipCount = 0;

	/// <summary>
	/// Throttles popups: one shows once m_nSkipCount reaches nMaxSkip, then the count restarts.
	/// With nMaxSkip 16, that is about one popup every 16 calls. With 0, every call shows one.
	/// </summary>
	void ShowGetScore(int nNum, int nMaxSkip = 0, float fTimeDeley = 0.0f){	
		if(nMaxSkip <= m_nSkipCount){
			m_nSkipCount = 0;
			
			StartCoroutine(SetShowScore(nNum, fTimeDeley));
		
		}
		
		m_nSkipCount++;
		
	}
	
	/// <summary>
	/// Waits fTimeDeley, then clones the plusScore sprite under scoreView, sets its sprite and
	/// sound by nNum, fades it out while it rises 100 units over 1.2 s, and destroys it when the
	/// tween ends.
	/// </summary>
	IEnumerator SetShowScore(int nNum, float fTimeDeley){	
		
		float fStartTime = Time.time;
		yield return null;
		
		while(true){
			
			if(Time.time - fStartTime > fTimeDeley){
				UISprite goTextScore = (UISprite)Instantiate(plusScore);
				
				goTextScore.gameObject.transform.parent = scoreView.transform;
				
				goTextScore.gameObject.transform.localPosition = plusScore.transform.localPosition;
				goTextScore.gameObject.transform.localScale = plusScore.transform.localScale;
				
				if(nNum == 0){
					soundNormal.Play(0, 9, false, false, 1f);
					goTextScore.spriteName = "txtPlusTen";
				}else if(nNum == 1){
					soundNormal.Play(0, 9, false, false, 1f);
					goTextScore.spriteName = "txtPlusTw";
				}else if(nNum == 2){
					soundNormal.Play(0, 9, false, false, 1f);
					goTextScore.spriteName = "txtPlusThir";
				}else if(nNum == 3){
					soundNormal.Play(0, 10, false, false, 1f);
					goTextScore.spriteName = "txtPlusFour";
				}else if(nNum == 4){
					soundNormal.Play(0, 10, false, false, 1f);
					goTextScore.spriteName = "txtPlusFive";
				}
				
				TweenAlpha.Begin(goTextScore.gameObject, 1.2f, 0.0f);
				TweenPosition.Begin(goTextScore.gameObject, 1.2f, new Vector3(plusScore.transform.localPosition.x, plusScore.transform.localPosition.y + 100.0f, plusScore.transform.localPosition.z));
				
				Destroy(goTextScore.gameObject, 1.2f);
				break;
			}
			yield return null;
		
		}
	
	}

	#endregion

	/// <summary>
	/// Ends the combo by setting it back to -1. Callers are the gauge's end callback, ForkBtn and
	/// FindCheating. It does nothing while paused, so a combo survives the pause.
	/// </summary>
	void ComboGageEnd(){
		
		if(m_bPause){
			return;
		}
		
		m_bResetComboTime = true;
		m_fStartComboTime = Time.time;

		m_fComboPoint = -1;
		m_nMaxCombo = 0;
	}
	
	/// <summary>
	/// Start of a hold. It is ignored after the round ends, during the multi-choice round and while
	/// paused. Otherwise it starts the looping character voice and flags the hold for Update and
	/// JaesuMovement.
	/// </summary>
	void EffectTouch(){
		
		if(m_bGameOver){ return; }

		if(m_bForkTime){ return; }
		
		if(m_bPause){ return; }
		
		soundCharacter.Play(0, 1, true, false, 1.0f);
		
		m_bEffectClick = true;
		
		m_goJaeSu.GetComponent<JaesuMovement>().m_bClicked = true;
	}
	
	/// <summary>
	/// End of a hold, also forced by FindCheating when the player is caught. The gauge gets the
	/// combo and the voice stops even while paused. The rest resets the hold effect to stage 0,
	/// stops the camera shake, and leaves the blink on during a critical.
	/// </summary>
	void EffectTouchUp(){
		
		m_goComboGage.GetComponent<BelnoniaGageTimer>().UnTouched((int)m_fComboPoint);
		soundCharacter.Stop();
		if(m_bPause){ return; }

		m_goJaeSu.GetComponent<JaesuMovement>().m_bClicked = false;
		
		m_bDoEffect = false;
		if(!m_bCriticalPuase){
			m_goEffect.GetComponent<BelnoniaBlinkObject>().SetDonotBlink();
		}
		
		m_bEffectClick = false;
		m_nEffectCount = 0;
		m_fStartTime = 0;
		m_bResetComboTime = false;
		
		m_goEffect.GetComponent<BelnoniaBlinkObject>().m_textureOne = m_effectOne[m_nEffectCount];
		m_goEffect.GetComponent<BelnoniaBlinkObject>().m_textureTwo = m_effectTwo[m_nEffectCount];
		
		m_camera.gameObject.animation.Stop();
	
	}
	
	#region - Update

	private bool m_bDoEffect;

	/// <summary>
	/// Per-frame driver. The back key and the time-over countdown are handled before the pause
	/// check, so the result scene still loads after the end coroutines have frozen the round.
	/// Everything after that check runs only while unpaused.
	/// </summary>
	void Update(){
		
		if(Application.platform == RuntimePlatform.Android) {
            if(m_bStartGame){
				if(Input.GetKeyDown(KeyCode.Escape)){
					PauseBtn();
				}
			}
        }

		if(m_bTimeOver){
			m_nTimeOverCounts++;
			
			if(m_nTimeOverCounts >= 50){
				result.ResultSceneType = ResultType.Result;
				Application.LoadLevel("result");
			}
		}
		
		if(m_bPause){ return; }
		
		if(m_bEffectClick){
			
			// While the player is in Idle or turning states nothing is scored. Holding only
			// moves the state forward: Idle further below, the turn in JaesuMovement.
			if((m_goJaeSu.GetComponent<JaesuMovement>().State == JaesuState.Idle
			    || m_goJaeSu.GetComponent<JaesuMovement>().State == JaesuState.NormalBackCheatReTurnning) 
			   || (m_goJaeSu.GetComponent<JaesuMovement>().State == JaesuState.NormalBackCheatTurnning)){
				
			}else{
				// First scoring frame of a hold: starts the blink and shake and restarts the stage
				// and combo clocks.
				if(!m_bDoEffect){
					
					m_goEffect.GetComponent<BelnoniaBlinkObject>().SetDoBlink();
					m_fStartTime = Time.time;
					m_fStartComboTime = Time.time;
					m_bResetComboTime = false;
					
					m_camera.gameObject.animation.Play();
					
					m_bDoEffect = true;
				}
				
				// Each m_fEffectChangeTime seconds of holding outside a critical advances one
				// effect stage with its own textures and shake. Past the last stage the count
				// keeps rising, but textures stop changing.
				if(!m_bCriticalPuase){
					if(Time.time - m_fStartTime > m_fEffectChangeTime){

						m_nEffectCount++;
						
						if(m_nEffectTotalSize > m_nEffectCount){
							
							if(m_nEffectCount == 1){
								m_camera.gameObject.animation.Play("cameraShake_2");
							}else if(m_nEffectCount == 2){
								m_camera.gameObject.animation.Play("cameraShake_3");
							}else if(m_nEffectCount == 3){
								m_camera.gameObject.animation.Play("cameraShake_4");
							}else if(m_nEffectCount == 4){
								m_camera.gameObject.animation.Play("cameraShake_5");
							}
							
							m_goEffect.GetComponent<BelnoniaBlinkObject>().m_textureOne = m_effectOne[m_nEffectCount];
							m_goEffect.GetComponent<BelnoniaBlinkObject>().m_textureTwo = m_effectTwo[m_nEffectCount];
							m_fStartTime = Time.time;
						}
					}
				}
				
				// Each m_fComboTime of holding adds a combo point. The first step goes from -1 to
				// 1, so with 0.5 s the combo reads 1, 2, 3 after 0.5, 1.0 and 1.5 s.
				if(Time.time - m_fStartComboTime >= m_fComboTime){
					
					soundNormal.Play(0, 3, false, false, 1);
					m_goCombo.renderer.material.SetTexture("_MainTex", m_textureCombo);

					m_goCombo.animation.Play();
					
					if(m_fComboPoint == -1){
						m_fComboPoint +=2;
					}else{
						m_fComboPoint++;
					}
					
					
					m_fStartComboTime = Time.time;
					
				}
				
				m_goCombo.GetComponent<BelnoniaTextureNum>().m_nNumber = (int)m_fComboPoint;
				
				m_nMaxCombo = (int)m_fComboPoint;
				
				// The gauge rises by 0.0012 and SetScore runs on every scoring frame, so hold
				// score grows with the frame rate.
				m_goComboGage.GetComponent<BelnoniaGageTimer>().addingGage(0.0012f);

				SetScore();
			}
			
			// Holding while idle starts the player's turn. In NormalBackCheat each frame rolls for
			// a critical, limited to level × 1.5 criticals per round, so level 4 allows 6.
			if(m_goJaeSu.GetComponent<JaesuMovement>().State == JaesuState.Idle){
				m_goJaeSu.GetComponent<JaesuMovement>().State = JaesuState.NormalBackCheatTurnning;
			}else if(m_goJaeSu.GetComponent<JaesuMovement>().State == JaesuState.NormalBackCheat){
				
				int nLevel = PlayerPrefs.GetInt("LEVEL");
				
				if(m_nCriticalCount < nLevel * 1.5){
					
					// The roll passes only when it lands on its minimum. With SIGHT_ITEM 0 and
					// m_nCriticalPer 300, that is 1 chance in 299 per frame, and a higher sight
					// narrows the range.
					int nRandom = Random.Range(1 + (int)PlayerPrefs.GetFloat("SIGHT_ITEM"), m_nCriticalPer);

					if(nRandom <= 1 + (int)PlayerPrefs.GetFloat("SIGHT_ITEM")){
						
						m_nCriticalCount++;
						
						m_goJaeSu.GetComponent<JaesuMovement>().State = JaesuState.CriticalReady;
						
						// At levels 16 to 20 a critical also moves the proctor to a random start
						// marker.
						if(nLevel > 15 && nLevel <= 20){
							nRandom = Random.Range(1, 3);
							if(nRandom == 1){
								m_goProctor.transform.position = new Vector3(m_goLeftStartPos.transform.position.x, m_goProctor.transform.position.y,m_goProctor.transform.position.z);
							}else{
								m_goProctor.transform.position = new Vector3(m_goRightStartPos.transform.position.x, m_goProctor.transform.position.y,m_goProctor.transform.position.z);
							}
						}
					}
				}
			}
			
			// Checks for being caught every held frame. When not holding, it checks only while the
			// player is turning and no warning is running.
			FindCheating();
			
		}else{
			
			if(m_bResetComboTime){
				m_goCombo.renderer.material.SetTexture("_MainTex", m_textureAlpha);
				m_goCombo.GetComponent<BelnoniaTextureNum>().m_nNumber = (int)m_fComboPoint;
			}
			
			if((m_goJaeSu.GetComponent<JaesuMovement>().State == JaesuState.NormalBackCheatReTurnning)
			   || (m_goJaeSu.GetComponent<JaesuMovement>().State == JaesuState.NormalBackCheatTurnning)){
				if(InGame.GAME_STATE == GameState.Normal){
					FindCheating();
				}
			}
			
		}
		
		// During a critical, score is added every frame as a flat amount that rises every five
		// levels, doubled for character 2. Levels outside 1 to 25 get none.
		if(m_bCriticalPuase){
			int nLevelCritical = PlayerPrefs.GetInt("LEVEL");
			
			if(nLevelCritical >= 1 && nLevelCritical < 6){
				if(m_nSelectedCharacter == 2){
					SetScore(2.0f);
				}else{
					SetScore(1.0f);
				}
				
			}else if(nLevelCritical >= 6 && nLevelCritical < 11){
				if(m_nSelectedCharacter == 2){
					SetScore(3.0f);
				}else{
					SetScore(1.5f);
				}
				
			}else if(nLevelCritical >= 11 && nLevelCritical < 16){
				if(m_nSelectedCharacter == 2){
					SetScore(4.0f);
				}else{
					SetScore(2.0f);
				}
				
			}else if(nLevelCritical >= 16 && nLevelCritical < 21){
				if(m_nSelectedCharacter == 2){
					SetScore(5.0f);
				}else{
					SetScore(2.5f);
				}
				
			}else if(nLevelCritical >= 21 && nLevelCritical < 26){
				if(m_nSelectedCharacter == 2){
					SetScore(6.0f);
				}else{
					SetScore(3.0f);
				}
				
			}
		}
		
		if(m_goSeatPos.transform.position.x < m_goProctor.transform.position.x){
			PROCTOR_POS = ProctorPosition.Right;
		}else if(m_goSeatPos.transform.position.x > m_goProctor.transform.position.x){
			PROCTOR_POS = ProctorPosition.Left;
		}

		// Counts frames into a warning. At m_nWarningTime the blink stops, the state returns to
		// Normal, and any held money item and shield are used up.
		if(GAME_STATE == GameState.Warning){
			
			m_nWarningCount++;
			
			if(m_nWarningCount >= m_nWarningTime){

				m_goWarning.GetComponent<BelnoniaBlinkObject>().SetDonotBlink();
				GAME_STATE = GameState.Normal;

				m_nWarningCount = 0;
				
				if(HAVE_MONEY_ITEM){
					HAVE_MONEY_ITEM = false;
					HAVE_MONEY_SHIELD_ITEM = false;
				}

				m_goFirstWarning.GetComponent<TweenAlpha>().alpha = 1.0f;
				m_goFirstWarning.GetComponent<NGUIShowAndHide>().Hide(false);
			}
		}
		
		ProcterMoveDirection pmdData = m_goProctor.GetComponent<ProctorMovement>().State;
		
		// Distance along x only, since the proctor's y and z are reused. Feel level 4 shows it
		// divided by 100 as metres, level 5 shows it raw as centimetres.
		float dis = Vector3.Distance(m_goProctor.transform.position, new Vector3(m_goSeatPos.transform.position.x, m_goProctor.transform.position.y, m_goProctor.transform.position.z));

		if(m_nFeelItemLevel == 0){
			Hearting(pmdData);
		}else if(m_nFeelItemLevel == 1){
			Hearting(pmdData);
		}else if(m_nFeelItemLevel == 2){
			Hearting(pmdData);
		}else if(m_nFeelItemLevel == 3){
			Hearting(pmdData);
		}else if(m_nFeelItemLevel == 4){
			lbDistanse.text = ((int)dis / 100).ToString() + " m";
			Hearting(pmdData);
		}else if(m_nFeelItemLevel == 5){
			lbDistanse.text = ((int)dis).ToString() + " Cm";
			Hearting(pmdData);
		}

		if(m_goProctor.transform.position.x >= m_fLeftErrorDis - 80){
			if(m_goProctor.transform.position.x <= m_fRightErrorDis + 80){
				PROCTOR_SHOW_IN_FIELD = true;
			}else{
				PROCTOR_SHOW_IN_FIELD = false;
			}
		}else{
			PROCTOR_SHOW_IN_FIELD = false;
		}
	}

	bool m_bLeft = false;
	bool m_bRight = false;
	
	bool m_bTurning = false;
	bool m_bWarning = false;
	
	/// <summary>
	/// Sets the heart animation from the proctor's x and heading relative to the cached error and
	/// start markers, with m_fErrorDis widening the near zone. m_bLeft and m_bRight let the
	/// near-zone voice play once per pass in each direction, m_bWarning once per warning, and
	/// m_bTurning once per turn unless the proctor is frozen.
	/// </summary>
	void Hearting(ProcterMoveDirection pmd){
		if(pmd == ProcterMoveDirection.Right){
			
			m_bTurning = false;
			m_bLeft = false;
			
			if(m_goProctor.transform.position.x > m_fRightErrorDis + m_fErrorDis){
				m_goHeart.animation.CrossFade("heartLv_one");
			}else if(m_goProctor.transform.position.x > m_fRightErrorDis){
				m_goHeart.animation.CrossFade("heartLv_one");
			}else if(m_goProctor.transform.position.x < m_fLeftStartDis 
			         && m_goProctor.transform.position.x < m_fLeftErrorDis - m_fErrorDis){
				m_goHeart.animation.CrossFade("heartLv_two");
			}else if(m_goProctor.transform.position.x >= m_fLeftErrorDis - m_fErrorDis 
			         && m_goProctor.transform.position.x < m_fLeftErrorDis){
				m_goHeart.animation.CrossFade("heartLv_four");
				
				if(!m_bRight){
					m_bRight = true;
					soundProctor.PlayRandom(1, 0, 5, false, true);
				}
			}else if(m_goProctor.transform.position.x >= m_fLeftErrorDis){
				m_goHeart.animation.CrossFade("heartLv_three");
			}
			
			if(GAME_STATE == GameState.Warning){
				if(!m_bWarning){
					m_bWarning = true;
					if(InGame.HAVE_MONEY_ITEM){
						soundProctor.PlayRandom(2, 0, 1, false, true);
					}else{
						soundProctor.PlayRandom(3, 0, 3, false, true);
						soundCharacter.Play(0, 3, false, true);
					}
				}
			}else{
				m_bWarning = false;
			}
			
			
		}else if(pmd == ProcterMoveDirection.Left){
			
			m_bTurning = false;
			m_bRight = false;
			
			if(m_goProctor.transform.position.x < m_fLeftErrorDis - m_fErrorDis){
				m_goHeart.animation.Stop();
			}else if(m_goProctor.transform.position.x < m_fLeftErrorDis){
				m_goHeart.animation.CrossFade("heartLv_one");
			}else if(m_goProctor.transform.position.x > m_fRightStartDis
			         && m_goProctor.transform.position.x > m_fRightErrorDis + m_fErrorDis){
				m_goHeart.animation.CrossFade("heartLv_two");
			}else if(m_goProctor.transform.position.x <= m_fRightErrorDis + m_fErrorDis
			         && m_goProctor.transform.position.x > m_fRightErrorDis){
				m_goHeart.animation.CrossFade("heartLv_four");
				
				if(!m_bLeft){
					m_bLeft = true;
					soundProctor.PlayRandom(1, 0, 5, false, true);
				}
			}else if(m_goProctor.transform.position.x <= m_fRightErrorDis){
				m_goHeart.animation.CrossFade("heartLv_three");
			}
			
			if(GAME_STATE == GameState.Warning){
				if(!m_bWarning){
					m_bWarning = true;
					
					if(InGame.HAVE_MONEY_ITEM){
						soundProctor.PlayRandom(2, 0, 1, false, true);
					}else{
						soundProctor.PlayRandom(3, 0, 3, false, true);
						soundCharacter.Play(0, 3, false, true);
					}
				}
			}else{
				m_bWarning = false;
			}
		}else{
			m_goHeart.animation.CrossFade("heartLv_one");
			if(pmd != ProcterMoveDirection.Freeze && !m_bTurning){
				m_bTurning = true;

				if(InGame.GAME_STATE != GameState.Warning){
					soundProctor.PlayRandom(4, 0, 18, false, true);
				}
			}
		}
	}
	#endregion;

	/// <summary>
	/// A critical in progress or a jump cheat sends control to CriticalPause instead of detection.
	/// Otherwise the player is caught when the proctor, heading toward the seat, lies between the
	/// seat and the error marker on its side.
	/// </summary>
	void FindCheating(){
		if(m_goJaeSu.GetComponent<JaesuMovement>().State == JaesuState.CriticalReady 
		   || m_goJaeSu.GetComponent<JaesuMovement>().State == JaesuState.JumpCheat){
			CriticalPause();
			return;
		}

		ProcterMoveDirection pmd = m_goProctor.GetComponent<ProctorMovement>().State;
		
		if(pmd == ProcterMoveDirection.Left){
			if(m_goSeatPos.transform.position.x < m_goProctor.transform.position.x){
			   if(m_goRightErrorPos.transform.position.x > m_goProctor.transform.position.x){
					// A catch forces the hold to end, starts a warning, drops the combo, empties
					// the gauge, takes the penalty off the score and flashes the first-warning
					// sprite.
					EffectTouchUp();
					m_goWarning.GetComponent<BelnoniaBlinkObject>().SetDoBlink();
					GAME_STATE = GameState.Warning;
					m_nWarningCount = 0;
					
					ComboGageEnd();
					
					m_goCombo.renderer.material.SetTexture("_MainTex", m_textureAlpha);
					m_goCombo.GetComponent<BelnoniaTextureNum>().m_nNumber = (int)m_fComboPoint;
					
					m_goComboGage.GetComponent<BelnoniaGageTimer>().addingGage(-1);
					
					// The penalty takes the score down to 0 at most.
					if(m_fScore - m_fPenaltySocre >= 0){
						m_fScore = m_fScore - m_fPenaltySocre;
						m_goScore.GetComponent<BelnoniaTextureNum>().m_nNumber = (int)m_fScore;
					}else{
						m_fScore = 0;
						m_goScore.GetComponent<BelnoniaTextureNum>().m_nNumber = 0;
					}

					m_goFirstWarning.GetComponent<NGUIShowAndHide>().Show(true);
					TweenAlpha.Begin(m_goFirstWarning, 1.5f, 0.0f);
				}
			}
			
		}else if(pmd == ProcterMoveDirection.Right){
			if(m_goSeatPos.transform.position.x > m_goProctor.transform.position.x){
				if(m_goLeftErrorPos.transform.position.x < m_goProctor.transform.position.x){
					EffectTouchUp();
					m_goWarning.GetComponent<BelnoniaBlinkObject>().SetDoBlink();
					GAME_STATE = GameState.Warning;
					m_nWarningCount = 0;
					
					ComboGageEnd();

					m_goCombo.renderer.material.SetTexture("_MainTex", m_textureAlpha);
					m_goCombo.GetComponent<BelnoniaTextureNum>().m_nNumber = (int)m_fComboPoint;

					m_goComboGage.GetComponent<BelnoniaGageTimer>().addingGage(-1);
					
					if(m_fScore - m_fPenaltySocre >= 0){
						m_fScore = m_fScore - m_fPenaltySocre;
						m_goScore.GetComponent<BelnoniaTextureNum>().m_nNumber = (int)m_fScore;
					}else{
						m_fScore = 0;
						m_goScore.GetComponent<BelnoniaTextureNum>().m_nNumber = 0;
					}
					m_goFirstWarning.GetComponent<NGUIShowAndHide>().Show(true);
					TweenAlpha.Begin(m_goFirstWarning, 1.5f, 0.0f);
				}
			}
		}
	}

	bool m_bQuitPause = false;


	void OnApplicationQuit() {
	}
	
	/// <summary>
	/// Suspending the app opens the pause menu once; a round already paused or frozen stays so.
	/// m_bQuitPause blocks a second pause until Continue clears it, and nothing happens before the
	/// countdown finishes.
	/// </summary>
	void OnApplicationPause(bool pause) {
		
		if(pause && !m_bPause && !m_bQuitPause){
			if(m_bStartGame){
				m_bQuitPause = true;
				
				PauseBtn();
			}
		}
	}
}
