using UnityEngine;

/// <summary>
/// ゲーム終了デリゲート。
/// </summary>
public delegate void GameEndDelegate();

/// <summary>
/// ゲーム終了サウンドデリゲート。
/// </summary>
public delegate void GameEndSoundDelegate();

/// <summary>
/// 現在の難易度デリゲート。
/// </summary>
public delegate void CurrentDifficult(float currentDifficultValue);

/// <summary>
/// 数値、タイマーを表示する。
/// </summary>
public class BelnoniaNumberTimer : MonoBehaviour {
	
	/// <summary>
	/// ゲーム終了デリゲートメソッド。
	/// </summary>
	public GameEndDelegate onGameEndMethod = null;
	
	/// <summary>
	/// ゲーム終了サウンドデリゲートメソッド。
	/// </summary>
	public GameEndSoundDelegate onGameEndSoundMethod = null;

	/// <summary>
	/// 現在の難易度デリゲートメソッド。
	/// </summary>
	public CurrentDifficult OnCurrentDifficultMethod = null;

	/// <summary>
	/// ゲームをプレイする時間またはトータルスコア。
	/// </summary>
	public float m_fPlayTimeOrTotalScore = 60.0f;
	
	/// <summary>
	/// ゲーム終了３秒前などがゲームをプレイするトータルスコア時、定刻に用いる浮動小数点変数。
	/// </summary>
	public float m_fEndingSoundTime = 3.0f;
	
	/// <summary>
	/// プレイ間、難易度を高める時間を感知するための浮動小数点変数。
	/// </summary>
	public float m_fDifficultSendingTerm = 5.0f;
	
	/// <summary>
	/// 難易度を高める数値。
	/// </summary>
	public float m_fAddingDifficult = 0.1f;
	
	/// <summary>
	/// ゲーム開始時間。
	/// </summary>
	private float m_fStartTime; // ゲーム開始時間
	
	/// <summary>
	/// ゲーム開始時間。
	/// </summary>
	private long m_lStartTime;
	
	/// <summary>
	/// ゲーム一時停止時間。
	/// </summary>
	private float m_fPuaseTime; // ゲーム一時停止時間
	
	/// <summary>
	/// ゲーム開始したかを判定する。
	/// </summary>
	private bool m_bStart; // ゲーム開始したかを判定
	
	/// <summary>
	/// タイマーサウンド再生を終える判定。
	/// </summary>
	private bool m_bPlaySound;
	
	/// <summary>
	/// トータルスコア。
	/// </summary>
	private float m_fTotalScore;
	
	/// <summary>
	/// プレイ中、属性の判定を失敗することで、ゲームプレイ時間を減らす時に用いる変数。
	/// </summary>
	public float m_fFailReduceTime; // プレイ中、属性の判定を失敗することで、ゲームプレイ時間を減らす時に用いる変数
	
	/// <summary>
	/// プレイ間、難易度を高める時間を感知するための浮動小数点変数。
	/// </summary>
	private float m_fTimeDifficultTerm; // 難易度を上げる
	
	/// <summary>
	/// 難易度。
	/// </summary>
	private float m_fDifficult;

	/// <summary>
	/// 数値を示すテクスチャー。
	/// </summary>
	public Texture2D m_textureBlank;

	/// <summary>
	/// 数値を示すテクスチャー。
	/// </summary>
	public Texture2D m_textureZero;

	/// <summary>
	/// 数値を示すテクスチャー。
	/// </summary>
	public Texture2D m_textureOne;

	/// <summary>
	/// 数値を示すテクスチャー。
	/// </summary>
	public Texture2D m_textureTwo;
	
	/// <summary>
	/// 数値を示すテクスチャー。
	/// </summary>
	public Texture2D m_textureThree;
	
	/// <summary>
	/// 数値を示すテクスチャー。
	/// </summary>
	public Texture2D m_textureFour;
	
	/// <summary>
	/// 数値を示すテクスチャー。
	/// </summary>
	public Texture2D m_textureFive;
	
	/// <summary>
	/// 数値を示すテクスチャー。
	/// </summary>
	public Texture2D m_textureSix;
	
	/// <summary>
	/// 数値を示すテクスチャー。
	/// </summary>
	public Texture2D m_textureSeven;
	
	/// <summary>
	/// 数値を示すテクスチャー。
	/// </summary>
	public Texture2D m_textureEight;
	
	/// <summary>
	/// 数値を示すテクスチャー。
	/// </summary>
	public Texture2D m_textureNine;

	/// <summary>
	/// テクスチャー。
	/// </summary>
	public Texture2D m_textureColon;
	
	/// <summary>
	/// 数値(一番右)を表すオブジェクト。
	/// </summary>
	public GameObject m_goFirst;
	
	/// <summary>
	/// 数値(一番右から二番目)を表すオブジェクト。
	/// </summary>
	public GameObject m_goSecond;

	/// <summary>
	/// 数値(一番右から三番目)を表すオブジェクト。
	/// </summary>
	public GameObject m_goThird;
	
	/// <summary>
	/// 数値(一番右から四番目)を表すオブジェクト。
	/// </summary>
	public GameObject m_goFourth;
	
	/// <summary>
	/// コロンを表すオブジェクト。
	/// </summary>
	public GameObject m_goColon;

	/// <summary>
	/// 過去の時間。
	/// </summary>
	public int m_nPastTime;
	
	/// <summary>
	/// Start()時、ゲーム自動ですぐにスタートするのを感知するフラグ。
	/// </summary>
	public bool m_bAutoStart;
	
	/// <summary>
	///  実時間基準なのかを感知するフラグ。
	/// </summary>
	public bool m_bRealTime;
	
	/// <summary>
	///  数値を隠したかを判定するフラグ。
	/// </summary>
	public bool m_bHide;
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	private void Start () {
		
		// Two clocks are kept apart: real-time mode uses m_lStartTime from
		// BelnoniaGetUseTimeItem.GetCurrentTime, otherwise m_fStartTime from Time.time. Only the
		// Time.time fields are touched by reduceTime, Pause and Restart.
		if(m_bRealTime) {
			
			if(m_bAutoStart) {		// 自動でゲームプレイ始まるのなら
				
				m_bStart = true;
				m_lStartTime = BelnoniaGetUseTimeItem.GetCurrentTime();
				m_fTimeDifficultTerm = Time.time;
			}
			
		}else{
			
			if(m_bAutoStart) {		// 自動でゲームプレイ始まるのなら
				
				m_bStart = true;
				m_fStartTime = Time.time;
				m_fTimeDifficultTerm = Time.time;
			}
		}
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	private void Update() {
		
		if(m_bHide) return;
		
		if(m_bRealTime){			// 実時間基準なら
			
			if(m_bStart) {
				
				long currentTime = BelnoniaGetUseTimeItem.GetCurrentTime();
			
				long passedTime = currentTime - m_lStartTime;
				
				// passedTime is a long compared with a float limit, so the remaining value shown
				// is the limit minus whole elapsed units.
				if(passedTime >= m_fPlayTimeOrTotalScore) {	// ゲーム終了
					
					// Resetting the start makes the next frame measure from now instead of ending
					// again at once, though EndGame already clears m_bStart.
					m_lStartTime = currentTime;
					EndGame ();
					
					try {
						// A null delegate throws here and the empty catch swallows it, so an unset
						// callback is simply skipped.
						onGameEndMethod();
					} catch {
					}
				} else if(passedTime >= m_fPlayTimeOrTotalScore - m_fEndingSoundTime) { // ゲーム終了時、３秒前サウンドを再生
					
					// m_bPlaySound keeps the warning sound to one call per run; EndGame and
					// StartNew clear it again.
					if(!m_bPlaySound) {
						
						m_bPlaySound = true;
						
						try {
							onGameEndSoundMethod();
						} catch {
						}
					}
					
					m_nPastTime = (int)passedTime;
					
					// With a limit of 60 and passedTime 58, this shows 2, i.e. 00:02.
					setNumberTexture((int)(m_fPlayTimeOrTotalScore - passedTime));	// 数値を表示
					
				}else{
					
					m_nPastTime = (int)passedTime;
					setNumberTexture ((int)(m_fPlayTimeOrTotalScore - passedTime));	// 数値を表示
					
					// Difficulty timing always uses Time.time, even in real-time mode.
					if(Time.time - m_fTimeDifficultTerm > m_fDifficultSendingTerm){	// 時間感知
						
						m_fTimeDifficultTerm = Time.time;
						
						// Difficulty only grows; with 0.1 every 5 seconds a 60-second run reaches
						// about 1.1. No difficulty step is sent during the warning window.
						m_fDifficult += m_fAddingDifficult;
						
						try {
							OnCurrentDifficultMethod(m_fDifficult);
						} catch {
						}
					}
				}
				
			}
			
		}else{
			
			if(m_bStart) {
				
				// Time.time is game time, so a timeScale of 0 also stops this countdown.
				float passedTime = Time.time - m_fStartTime;
			
			if(Time.time - m_fStartTime >= m_fPlayTimeOrTotalScore) {	// ゲーム終了
				
				// Both stamps are reset together so a later Restart or StartNew does not see a
				// stale difficulty interval.
				m_fStartTime = Time.time;
				m_fTimeDifficultTerm = Time.time;
				EndGame ();
				
				try {
					onGameEndMethod();
				} catch {
				}
				
			} else if(Time.time - m_fStartTime >= m_fPlayTimeOrTotalScore - m_fEndingSoundTime) { // ゲーム終了時、３秒前サウンドを再生
					
					if(!m_bPlaySound) {
						
						m_bPlaySound = true;
						
						try {
							onGameEndSoundMethod();
						} catch {
						}
					}
					
					setNumberTexture((int)(m_fPlayTimeOrTotalScore - passedTime));	// 数値を表示
					
				}else{
					
					setNumberTexture ((int)(m_fPlayTimeOrTotalScore - passedTime));	// 数値を表示
					
					if(Time.time - m_fTimeDifficultTerm > m_fDifficultSendingTerm){	// 時間感知
						
						m_fTimeDifficultTerm = Time.time;
						
						m_fDifficult += m_fAddingDifficult;
						
						try {
							OnCurrentDifficultMethod(m_fDifficult);
						} catch {
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 時間を減少させる。
	/// </summary>
	public void reduceTime() {
		
		// Moving the start earlier shortens the remaining time by m_fFailReduceTime; the
		// difficulty stamp moves too so that interval is not pushed early relative to play time.
		m_fStartTime -= m_fFailReduceTime;
		m_fTimeDifficultTerm -= m_fFailReduceTime;
	}

	/// <summary>
	/// 時間を一時停止する。
	/// </summary>
	public void Pause() {
		
		m_bStart = false; // ゲーム開始したかを判定
		
		m_fPuaseTime = Time.time;		// 一時停止の始め時間
	}

	/// <summary>
	/// ゲームを再スタートする。
	/// </summary>
	public void Restart() {
		
		// Adds the paused span to both stamps. Paused at 10, resumed at 14 with a start of 2 gives
		// a start of 6, so 8 seconds still count as passed.
		m_fStartTime = Time.time - m_fPuaseTime + m_fStartTime; // 一時停止の始めた時間ほど減らしながら
		// Restart assumes Pause ran first; otherwise m_fPuaseTime is 0 and the whole game time so
		// far is added.
		m_fTimeDifficultTerm = Time.time - m_fPuaseTime + m_fTimeDifficultTerm;
		
		m_bStart = true;
	}

	/// <summary>
	/// エンドゲームを設定する。
	/// </summary>
	public void EndGame() {

		m_bPlaySound = false;
		
		m_bStart = false; // ゲーム開始したかを判定
	}

	/// <summary>
	/// ゲームの情報を新たに入れる。
	/// </summary>
	public void StartNew() {

		if(m_goColon != null) {
			// Restores the colon, which Hide replaces with the blank texture.
			m_goColon.renderer.material.SetTexture("_MainTex", m_textureColon);
		}
		
		m_bPlaySound = false;

		m_fStartTime = Time.time;
		m_fTimeDifficultTerm = Time.time;
		m_fDifficult = 0;
		
		m_bStart = true;		// ゲーム開始したかを判定
	}

	/// <summary>
	/// ゲームを新規にスタートする。
	/// </summary>
	/// <param name='fMinersTime'>
	/// 数量を引く時間。
	/// </param>
	public void StartNew(float fMinersTime) {
		
		if(m_goColon != null) {
			m_goColon.renderer.material.SetTexture("_MainTex", m_textureColon);
		}
		
		m_bPlaySound = false;
		
		// fMinersTime counts as already passed, so with 60 to play and 20 given, 40 remain.
		m_fStartTime = Time.time - fMinersTime;
		
		m_fTimeDifficultTerm = Time.time - fMinersTime;
		m_fDifficult = 0;
		
		m_bStart = true;		// ゲーム開始したかを判定
		
	}
	
	/// <summary>
	/// ゲームを新規にスタートする。
	/// </summary>
	/// <param name='lMinersTime'>
	/// 数量を引く時間。
	/// </param>
	public void StartNew(long lMinersTime) {
		
		if(m_goColon != null) {
			m_goColon.renderer.material.SetTexture("_MainTex", m_textureColon);
		}
		
		m_lStartTime = BelnoniaGetUseTimeItem.GetCurrentTime() - lMinersTime;
		m_fTimeDifficultTerm = Time.time - lMinersTime;
		m_fDifficult = 0;
		
		m_bPlaySound = false;

		m_bStart = true;		// ゲーム開始したかを判定
	}
	
	/// <summary>
	/// 数値を隠す。
	/// </summary>
	public void Hide(){
		
		// Update returns early while m_bHide is set, and nothing shown here clears it.
		m_bHide = true;
		
		if(m_goFirst != null) {
			m_goFirst.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
				
		if(m_goSecond != null) {
			m_goSecond.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
		
		if(m_goThird != null) {
			m_goThird.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
		
		if(m_goFourth != null) {
			m_goFourth.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
		
		if(m_goColon != null) {
			m_goColon.renderer.material.SetTexture("_MainTex", m_textureBlank);
		}
	}

	/// <summary>
	/// スコアを添加する。
	/// </summary>
	/// <param name='fScore'>
	/// スコア。
	/// </param>
	public void SetAddScore(float fScore) {
		
		m_fTotalScore += fScore;

		// The score is capped at the target, so the display stops at 00:00 and later calls raise
		// the end callback again.
		if(m_fTotalScore >= m_fPlayTimeOrTotalScore) {	// ゲーム終了
				
			m_fTotalScore = m_fPlayTimeOrTotalScore;
			
			try {
				onGameEndMethod();
			} catch {
			}
		}
	
		setNumberTexture((int)(m_fPlayTimeOrTotalScore - m_fTotalScore));		// 数値を表示
	}

	/// <summary>
	/// 数値、時間のテクスチャーを設定する。
	/// </summary>
	/// <param name='nNumber'>
	/// 数値又は過去の時間。
	/// </param>
	public void setNumberTexture(int nNumber){
		
		// nNumber is in seconds; 125 gives 2 minutes and 5 seconds, shown as 02:05.
		int nMinute = nNumber / 60;					// 分
		
		int nSecond = nNumber - nMinute * 60;		// 秒
		
		// Negative numbers (time run out) are drawn as 00 in place of minus signs.
		if(nSecond >= 0){
			
			if(nSecond.ToString().Length == 1 ){
				
				if(m_goSecond != null) {
					m_goSecond.renderer.material.SetTexture("_MainTex", m_textureZero);
				}
				
				if(m_goFirst != null) {
					m_goFirst.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nSecond.ToString()[0].ToString())));
				}
				
			}else if(nSecond.ToString().Length == 2 ){
				
				if(m_goSecond != null) {
					m_goSecond.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nSecond.ToString()[0].ToString())));
				}
				
				if(m_goFirst != null) {
					m_goFirst.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nSecond.ToString()[1].ToString())));
				}
				
			}else{
				
				if(m_goSecond != null) {
					m_goSecond.renderer.material.SetTexture("_MainTex", m_textureZero);
				}
				
				if(m_goFirst != null) {
					m_goFirst.renderer.material.SetTexture("_MainTex", m_textureZero);
				}
			}
		}else{
			
			if(m_goSecond != null) {
				m_goSecond.renderer.material.SetTexture("_MainTex", m_textureZero);
			}
			
			if(m_goFirst != null) {
				m_goFirst.renderer.material.SetTexture("_MainTex", m_textureZero);
			}
		}
		
		if(nMinute >= 0){
			
			if(nMinute.ToString().Length == 1 ){
				
				if(m_goFourth != null) {
					m_goFourth.renderer.material.SetTexture("_MainTex", m_textureZero);
				}
				
				if(m_goThird != null) {
					m_goThird.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nMinute.ToString()[0].ToString())));
				}
				
			}else if(nMinute.ToString().Length == 2 ){
				
				if(m_goFourth != null) {
					m_goFourth.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nMinute.ToString()[0].ToString())));
				}
				
				if(m_goThird != null) {
					m_goThird.renderer.material.SetTexture("_MainTex", getNumberTexture(int.Parse(nMinute.ToString()[1].ToString())));
				}
				
			}else{
				
				if(m_goFourth != null) {
					m_goFourth.renderer.material.SetTexture("_MainTex", m_textureZero);
				}
				
				if(m_goThird != null) {
					m_goThird.renderer.material.SetTexture("_MainTex", m_textureZero);
				}
			}
		}else{
			
			if(m_goFourth != null) {
				m_goFourth.renderer.material.SetTexture("_MainTex", m_textureZero);
			}
			
			if(m_goThird != null) {
				m_goThird.renderer.material.SetTexture("_MainTex", m_textureZero);
			}
		}
	}

	/// <summary>
	/// 数値を示すテクスチャーを手に入れる。
	/// </summary>
	/// <returns>
	/// 数値を示すテクスチャー。
	/// </returns>
	/// <param name='nNumber'>
	/// 数値。
	/// </param>
	private Texture2D getNumberTexture(int nNumber){
		
		// Values outside 0 to 9 return null, which would clear the digit texture.
		Texture2D texture = null;
		
		if(nNumber == 0){
			
			texture = m_textureZero;
			
		}else if(nNumber == 1){
			
			texture = m_textureOne;
			
		}else if(nNumber == 2){
			
			texture = m_textureTwo;
			
		}else if(nNumber == 3){
			
			texture = m_textureThree;
			
		}else if(nNumber == 4){
			
			texture = m_textureFour;
			
		}else if(nNumber == 5){
			
			texture = m_textureFive;
			
		}else if(nNumber == 6){
			
			texture = m_textureSix;
			
		}else if(nNumber == 7){
			
			texture = m_textureSeven;
			
		}else if(nNumber == 8){
			
			texture = m_textureEight;
			
		}else if(nNumber == 9){
			
			texture = m_textureNine;
		}
		
		return texture;
	}
}
