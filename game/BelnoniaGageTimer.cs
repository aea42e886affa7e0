/*
 * Drives a gauge bar by scaling this object along x. In the normal mode x is the elapsed time
 * (Time.time - m_fStartTime) over m_fPlayTimeOrTotalScore; onGameEndSoundMethod fires
 * m_fEndingSoundTime seconds before the end and onGameEndMethod at the end. reduceTime, addingTime
 * and setCurrentTime shift m_fStartTime to change the elapsed time. In reverse mode x starts at
 * m_fReverseStartLocalScale and shrinks each frame by a step set by the combo count given to
 * UnTouched; addingGage raises it and stops the shrinking until UnTouched, and the end comes at x
 * = 0. Pause and StartNew act only when m_gageType is Auto, while Restart and EndGame otherwise
 * just zero m_fTotalScore.
 */
#define UNITY
#undef UNITY
#define _ANDROID_
#undef _ANDROID_

using System.Security.Cryptography;

using UnityEngine;

using P31RestKit;

public class BelnoniaGageTimer : MonoBehaviour {
	
	public GameEndDelegate 					onGameEndMethod;
	public GameEndSoundDelegate 			onGameEndSoundMethod;
	
	private float							m_fStartTime;
	private float							m_fPuaseTime;

	private bool							m_bStart = false;

	private bool							m_bPlaySound = false;

	private float							m_fTotalScore = 0;
	
	/// <summary>
	/// Seconds that reduceTime moves the start back by; e.g. 5 at 20 seconds elapsed makes it 25,
	/// so a 60-second gauge ends 5 seconds sooner.
	/// </summary>
	public float							m_fFailReduceTime;
	
	public bool								m_bAutoPlay = false;
	
	public float                            m_fPlayTimeOrTotalScore = 60;
	/// <summary>
	/// In reverse mode this is compared with the x scale instead of seconds, so 3 fires the warning
	/// at the first frame the scale is above 0 and below 3.
	/// </summary>
	public float							m_fEndingSoundTime = 3;
	public GageType							m_gageType = GageType.Auto;
	
	public bool 							m_bReverse = false;
	public float							m_fReverseStartLocalScale;
	
	private float 							m_fPreTime;
	
	private bool							bTouch = false;
	private int								m_nComboCount = 0;
	
	// Use this for initialization
	void Start () {
		if (m_bAutoPlay) {
			m_bStart = true;
			m_fStartTime = Time.time;
		}
		
		if (m_bReverse) {
				gameObject.transform.localScale = new Vector3 (m_fReverseStartLocalScale, 1, 1);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (m_bStart) {
			if(m_bReverse){
				if(gameObject.transform.localScale.x <= 0) {
					gameObject.transform.localScale = new Vector3 (0, 1, 1);
					
					m_fStartTime = Time.time;
					m_bPlaySound = false;
					
					onGameEndMethod();
				}else{
					// The end sound fires once when the scale drops between 0 and
					// m_fEndingSoundTime, and again only after the gauge has run out.
					if(gameObject.transform.localScale.x < m_fEndingSoundTime){
						if(gameObject.transform.localScale.x > 0 && !m_bPlaySound){
							m_bPlaySound = true;
							onGameEndSoundMethod();
						}
					}
				
					float fTime = Time.time - m_fStartTime;
					if(!bTouch){
						// The shrink per frame grows with each ten combos; e.g. 25 combos take
						// 0.0017 and 70 or more take 0.004. Because the step is per frame, the
						// drain rate follows the frame rate.
						if(m_nComboCount < 10){
							gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - 0.0008f, 1, 1);
						}else if(m_nComboCount < 20){
							gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - 0.0012f, 1, 1);
						}else if(m_nComboCount < 30){
							gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - 0.0017f, 1, 1);
						}else if(m_nComboCount < 40){
							gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - 0.002f, 1, 1);
						}else if(m_nComboCount < 50){
							gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - 0.0025f, 1, 1);
						}else if(m_nComboCount < 60){
							gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - 0.003f, 1, 1);
						}else if(m_nComboCount < 70){
							gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - 0.0035f, 1, 1);
						}else{
							gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - 0.004f, 1, 1);
						}
					}
				}
			}else{
			
			
				float fTime = Time.time - m_fStartTime;
			
							
				if(Time.time - m_fStartTime >= m_fPlayTimeOrTotalScore){
					m_fStartTime = Time.time;
				
					EndGame();
				
					try{
						onGameEndMethod();
					}catch {}
				}
				else if (Time.time - m_fStartTime >= (m_fPlayTimeOrTotalScore - m_fEndingSoundTime))
				{
					if(!m_bPlaySound){
						m_bPlaySound = true;
				
						try{
							onGameEndSoundMethod();
						}catch{}
					}
				
					gameObject.transform.localScale = new Vector3(fTime / m_fPlayTimeOrTotalScore, 1, 1);
				}else{
					gameObject.transform.localScale = new Vector3(fTime / m_fPlayTimeOrTotalScore, 1, 1);
				}

			}

		}
	}
	
	
	
	public void reduceTime()
	{
		if(m_gageType == GageType.Auto){
			m_fStartTime -= m_fFailReduceTime;
		}
	}
	
	/// <summary>
	/// Not gated by m_gageType: sets x to fTime / m_fPlayTimeOrTotalScore at once and moves the
	/// start later by fTime, clamped to now so the elapsed time never goes below zero.
	/// </summary>
	public void setCurrentTime(float fTime){
				
		gameObject.transform.localScale = new Vector3(fTime / m_fPlayTimeOrTotalScore, 1, 1);
		
		m_fStartTime += fTime;
		if(m_fStartTime >= Time.time){
			m_fStartTime = Time.time;
		}
	}
	
	public void addingTime(float fAddingTime)
	{
		if(m_gageType == GageType.Auto){
			m_fStartTime += fAddingTime;
			if(m_fStartTime >= Time.time){
				m_fStartTime = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Below 1 the step is added in full, so 0.95 plus 0.1 gives 1.05, which the next call clamps
	/// to 1.
	/// </summary>
	public void addingGage(float fAddingSize)
	{
		if(m_gageType == GageType.Auto){
		
			if(gameObject.transform.localScale.x < 1f){
				gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + fAddingSize, 1, 1);
			}else if(gameObject.transform.localScale.x >= 1f){
				gameObject.transform.localScale = new Vector3(1, 1, 1);
			}else if(gameObject.transform.localScale.x <= 0){
				gameObject.transform.localScale = new Vector3(0, 1, 1);
			}
		}
		
		bTouch = true;
	}

	
	
	public void UnTouched(int nComboCount)
	{
		bTouch = false;
		m_nComboCount = nComboCount;
	}
	
	
	public void Pause(){
		if(m_gageType == GageType.Auto){
			m_bStart = false;
			m_fPuaseTime = Time.time;
		}
	}
	
	/// <summary>
	/// Moves the start by the paused span so the pause does not count; e.g. paused at 20 seconds
	/// elapsed for 5 seconds, the elapsed time resumes at 20.
	/// </summary>
	public void Restart(){
		if(m_gageType == GageType.Auto){
			m_fStartTime += Time.time - m_fPuaseTime;
			m_bStart = true;
		}else{
			m_fTotalScore = 0;
		}
	}
	
	public void EndGame(){
		if(m_gageType == GageType.Auto){
			m_bPlaySound = false;
			m_bStart = false;
		}else{
			m_fTotalScore = 0;
		}
	}
	
	
	public void StartNew(){
		if(m_gageType == GageType.Auto){
			m_bPlaySound = false;
			m_bStart = true;
			m_fStartTime = Time.time;
		}
	}
	
	
}
