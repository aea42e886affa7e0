/*
 * Runs a countdown or count-up timer whose start time is stored in PlayerPrefs, so a round carries
 * over across scene loads and app restarts. It shows the timer as a scaled gauge, a label or digit
 * sprites. Start or TimerStart load or save the start time. Update then measures elapsed time each
 * frame, redraws, and fires periodic event callbacks. Once a round's length has passed, Update
 * marks the round finished in PlayerPrefs and calls EndTimer, which either begins the next loop
 * round or stops and optionally destroys the object. A separate manual path, SetGageOrTextManual,
 * shows a value out of a total on the same gauge and digits, optionally counting up over frames in
 * a coroutine.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Both delegate types take no arguments. An unset delegate field makes the call throw, and each
/// call site here swallows exceptions, so an unset callback is simply skipped.
/// </summary>
public delegate void TimerEndDelegate();
public delegate void TimerEventDelegate();


public class NGUITimeItem : MonoBehaviour
{
	/// <summary>
	/// Length of one round in seconds. TimerStart copies it into m_lTimerTime, so a change takes
	/// effect at the next start; it must be non-zero because Update divides by it.
	/// </summary>
	public int m_nTime = 60;
	public long m_lTimerTime;
	public bool m_bAutoPlay = true;
	public bool m_bLoop = false;
	public bool m_bUseGage = true;
	public bool m_bUseTextTime = true;
	public bool m_bTimerTextIncreaseCount = false;
	public bool m_bTimerGageIncreaseCount = false;
	/// <summary>
	/// Events per round. TimerStart divides the round length by it, so 60 s with 3 gives an event
	/// every 20 s, and 60 with 7 gives one every 8 s by integer division; 0 turns events off.
	/// </summary>
	public int m_nTotalTimePerEventCount = 0;
	public long m_lTotalTimePerEventCount = 0;
	public GameObject m_goGage = null;
	
	public bool m_bUseTextByLable = true;
	/// <summary>
	/// How many non-zero units, counted from days down, are shown. With 2, a remaining 90061 s (1d
	/// 1h 1m 1s) shows as "1d 1h".
	/// </summary>
	public int m_nShowTextUpperLevel = 2;
	
	public UILabel m_lbTime = null;
	public UISprite[] m_spriteManualNumber = null;
	public UISprite[] m_spriteDay;
	public UISprite[] m_spriteHour;
	public UISprite[] m_spriteMinute;
	public UISprite[] m_spriteSecond;
	public UISprite[] m_spriteSeparator;
	public string[] m_strNumberTextureName;
	public string[] m_strSeparatorTextureName;
	public string m_strAlphaName = null;
	
	
	public int m_nLoopTime = -1;					// 반복 횟수
	public bool m_bRemoveItem = true;				// 타임이 종료되면 글고 점수가 다 올라간면 오브젝트 삭제
	/// <summary>
	/// The value under this key is the saved start time as a decimal string. TimerStop writes an
	/// empty string, which Start and Update read as not running.
	/// </summary>
	public string m_strSaveItemName = "timeItem_1";	// 타임아이템을 유일하게 구분하는 이름(자동 반복을 하기 위해 반드시 )
	public string m_strSaveItemPasuseName = "timeItemPause_1";
	/// <summary>
	/// Holds 1 once a round has run out, and 0 after TimerStart or Init; Start and TimerStop choose
	/// the title from it.
	/// </summary>
	public string m_strSaveItemFinishedName = "timeItemFinished_1";
	
	public string m_strAtlasName = string.Empty;
	
	public bool m_bShowStayFinishedTitle = false;
	public string m_strFirstShowingTitle = "Ready!";
	public string m_strFinishedShowingTitle = "Finish!";

	public TimerEndDelegate OnItemTimerEndMethod;
	public TimerEndDelegate OnManualScoreAnimEndMethod;
	public TimerEventDelegate OnItemTimerEventMethod;


	
	/// <summary>
	/// -1 means no start is loaded yet, and TimerStart then reads the saved start or saves the
	/// current time. EndTimer sets this ahead before calling TimerStart to begin a loop round.
	/// </summary>
	private long m_lStartTime = -1;		// 현재 시간
	private bool m_bTimerRunning = false;
	/// <summary>
	/// Whole rounds elapsed since the saved start, recomputed on every running frame. EndTimer uses
	/// it both to place the next round and to compare against m_nLoopTime.
	/// </summary>
	private long m_lHowManyTimeLoop = 0;
	/// <summary>
	/// Set by EndTimer and cleared by TimerStart, so a finished round ends only once.
	/// </summary>
	private bool m_bCallEnd = false;
	
	/// <summary>
	/// The value last shown through SetScore; the next animated count starts from it.
	/// </summary>
	private long m_lManualCurrentSize;
	private long m_lManualAnimFinalScore = 0;
	private long m_lManualAnimTotalSize = 0;
	private long m_lManualAnimStep = 0;
	
	private long m_lEventTerm = -1;
	private long m_lNextSendEventTime = -1;
	/// <summary>
	/// Index of the next event: event k fires at start + k * term, starting from 1.
	/// </summary>
	private long m_lEventCount = 1;
	
	
	private long m_lPastTime = 0;
	

	// Use this for initialization
	void Start ()
	{
		string strSaveTimeCheck = PlayerPrefs.GetString(m_strSaveItemName);
		if(strSaveTimeCheck == null || strSaveTimeCheck.Equals(string.Empty))
		{
			if(m_bAutoPlay)
			{
				TimerStart();
			}
		    else
		    {
				if(m_bUseTextByLable)
				{
					if(m_bShowStayFinishedTitle)
					{
						int bFinishedValue= PlayerPrefs.GetInt(m_strSaveItemFinishedName);
				        if(bFinishedValue == 0)
					        m_lbTime.text = m_strFirstShowingTitle;
				        else
				            m_lbTime.text = m_strFinishedShowingTitle;		
					}
					else
					   m_lbTime.text = m_strFirstShowingTitle;					
				}
				else
				{
					
				}
			}
		}
		else
		{
		    int bFinishedValue= PlayerPrefs.GetInt(m_strSaveItemFinishedName);
		    // An unfinished saved round is resumed. m_lStartTime is still -1, so TimerStart reads
		    // the saved start instead of taking the current time.
		    if(bFinishedValue.Equals(0))
		        TimerStart();
		    else
		    {
				// The flag is non-zero here, so with the stay option the finished title is shown.
				if(m_bShowStayFinishedTitle)
				{
			        if(bFinishedValue == 0)
				        m_lbTime.text = m_strFirstShowingTitle;
			        else
			            m_lbTime.text = m_strFinishedShowingTitle;
				}
				else
					m_lbTime.text = m_strFirstShowingTitle;
		
		    }
		}
	}


	// Update is called once per frame
	void Update ()
	{
		if(m_bTimerRunning)
		{
			long lCurrentTime = GetCurrentTime();
			// Elapsed time in the current round, measured from m_lStartTime, which EndTimer moves
			// forward each loop. lPastTime below is measured from the saved first start, which
			// loop rounds leave unchanged.
			long lPeriodPastTime = lCurrentTime - m_lStartTime;			
			string strTime = PlayerPrefs.GetString(m_strSaveItemName);
			
			// A cleared save key, as TimerStop leaves it, skips the whole frame, including the end
			// check.
			if(strTime == null || strTime.Equals(string.Empty))
				return;
			
			long lPastTime = lCurrentTime - long.Parse(strTime);
			
			
			// Example: saved start 1000, now 1130 and a round of 60 give 2 rounds done.
			m_lHowManyTimeLoop = lPastTime / m_lTimerTime;
			m_lPastTime = lPastTime;
						
			if(m_bUseGage)
				SetGage(lCurrentTime);
			if(m_bUseTextTime)
			{				
				if(m_bUseTextByLable)
				{										
					string strText = string.Empty;
					TimeStore ts = null;
					
					// Count-up shows elapsed time and count-down shows the remainder. Once the
					// round is over, ts stays null and the label is cleared.
					if(m_bTimerTextIncreaseCount)
					{
						if(lPeriodPastTime < m_lTimerTime)
							ts = GetTimeFromLong(lPeriodPastTime);
					}
					else
					{
						if(m_lTimerTime - lPeriodPastTime > 0)
							ts = GetTimeFromLong(m_lTimerTime - lPeriodPastTime);
					}
					
					if(ts != null)
					{												
						int nShowLevelCount = 0;
						
						// Each non-zero unit takes one of the m_nShowTextUpperLevel slots, from
						// days down, so zero units neither show nor use a slot.
						if (ts.lDay != 0)
						{
							nShowLevelCount++;
							if(m_nShowTextUpperLevel >= nShowLevelCount)
								strText += ts.lDay + "d";					
						}
						if (ts.lHour != 0)
						{
							nShowLevelCount++;
							if(m_nShowTextUpperLevel >= nShowLevelCount)
								strText += " " + ts.lHour + "h";
						}											
						if (ts.lMinute != 0)
						{
							nShowLevelCount++;
							if(m_nShowTextUpperLevel >= nShowLevelCount)
								strText += " " + ts.lMinute + "m";
						}					
						if (ts.lSecond != 0)
						{
							nShowLevelCount++;
							if(m_nShowTextUpperLevel >= nShowLevelCount)
							{	
								if(strText.Equals(string.Empty))
									strText += ts.lSecond +  "s";
								else
									strText += " " + ts.lSecond +  "s";
							}
						}						
					}
					
					m_lbTime.text = strText;
					
				}
				else
				{
					TimeStore ts = null;
					
					if(m_bTimerTextIncreaseCount)
					{
						if(lPeriodPastTime < m_lTimerTime)
							ts = GetTimeFromLong(lPeriodPastTime);
					}
					else
					{
						if(m_lTimerTime - lPeriodPastTime > 0)
							ts = GetTimeFromLong(m_lTimerTime - lPeriodPastTime);
					}
					
					if(ts != null)
					{												
						int nShowLevelCount = 0;
						
						// Same slot rule as the label, but a unit that is zero or past the limit
						// is blanked with the alpha sprite. Separators 3 to 0 belong to days,
						// hours, minutes and seconds.
						if (ts.lDay != 0)
						{
							nShowLevelCount++;
							if(m_nShowTextUpperLevel >= nShowLevelCount)
								SetTimerNumberTexture(m_spriteDay, m_spriteSeparator[3], m_strSeparatorTextureName[3], ts.lDay);
							else
								SetTimerNumberTexture(m_spriteDay, m_spriteSeparator[3], m_strSeparatorTextureName[3], 0);
						}
						else
							SetTimerNumberTexture(m_spriteDay, m_spriteSeparator[3], m_strSeparatorTextureName[3], 0);
						
						if (ts.lHour != 0)
						{
							nShowLevelCount++;
							if(m_nShowTextUpperLevel >= nShowLevelCount)
								SetTimerNumberTexture(m_spriteHour, m_spriteSeparator[2], m_strSeparatorTextureName[2], ts.lHour);
							else
								SetTimerNumberTexture(m_spriteHour, m_spriteSeparator[2], m_strSeparatorTextureName[2], 0);
						}
						else
							SetTimerNumberTexture(m_spriteHour, m_spriteSeparator[2], m_strSeparatorTextureName[2], 0);
						
						if (ts.lMinute != 0)
						{
							nShowLevelCount++;
							if(m_nShowTextUpperLevel >= nShowLevelCount)
								SetTimerNumberTexture(m_spriteMinute, m_spriteSeparator[1], m_strSeparatorTextureName[1], ts.lMinute);
							else
								SetTimerNumberTexture(m_spriteMinute, m_spriteSeparator[1], m_strSeparatorTextureName[1], 0);
						}
						else
							SetTimerNumberTexture(m_spriteMinute, m_spriteSeparator[1], m_strSeparatorTextureName[1], 0);
						
						if (ts.lSecond != 0)
						{
							nShowLevelCount++;
							if(m_nShowTextUpperLevel >= nShowLevelCount)
								SetTimerNumberTexture(m_spriteSecond, m_spriteSeparator[0], m_strSeparatorTextureName[0], ts.lSecond);
							else
								SetTimerNumberTexture(m_spriteSecond, m_spriteSeparator[0], m_strSeparatorTextureName[0], 0);
						}
						else
							SetTimerNumberTexture(m_spriteSecond, m_spriteSeparator[0], m_strSeparatorTextureName[0], 0);
					}
				}
			}
			// The term is -1 when no events are set. Only one event fires per frame, so if several
			// terms pass within one frame, the rest fire on the following frames.
			if(m_lEventTerm != -1)
			{
				// Computed here on demand because TimerStart resets it to -1 whenever a round
				// begins.
				if(m_lNextSendEventTime == -1)
					m_lNextSendEventTime = m_lStartTime + (m_lEventTerm * m_lEventCount);
				
				if(m_lNextSendEventTime <= lCurrentTime)
				{
					m_lEventCount ++;
					m_lNextSendEventTime = m_lStartTime + (m_lEventTerm * m_lEventCount);
					try
					{
						OnItemTimerEventMethod();
					}
					catch
					{
					}
				}
			}

			// The finished flag is saved before EndTimer runs, because EndTimer may restart the
			// timer, which sets the flag back to 0 for a loop round.
			if(m_bTimerTextIncreaseCount)
			{
				if(lPeriodPastTime >= m_lTimerTime && !m_bCallEnd)
				{
					PlayerPrefs.SetInt(m_strSaveItemFinishedName, 1);
				    PlayerPrefs.Save();
					m_bTimerRunning = false;
					EndTimer();
				}
			}
			else
			{
				if(m_lTimerTime - lPeriodPastTime <= 0 && !m_bCallEnd)
				{
					PlayerPrefs.SetInt(m_strSaveItemFinishedName, 1);
				    PlayerPrefs.Save();
					m_bTimerRunning = false;
					EndTimer();
				}
			}
		}
	}
	
	void OnApplicationQuit() 
	{
	}

	void OnApplicationPause(bool pause)
	{
	}
	
	
	
	/// <summary>
	/// Resets the finished flag and recomputes the round length and event term from the public
	/// fields. The start time is taken fresh only when m_lStartTime is -1 and nothing is saved, so
	/// calling this on a running or resumed timer keeps the old start.
	/// </summary>
	public void TimerStart()
	{
	    PlayerPrefs.SetInt(m_strSaveItemFinishedName, 0);
	    PlayerPrefs.Save();
		m_lTimerTime = m_nTime;
		m_lTotalTimePerEventCount = m_nTotalTimePerEventCount;
		if(m_lTotalTimePerEventCount != 0)
			m_lEventTerm = m_lTimerTime / m_lTotalTimePerEventCount;
		else
			m_lEventTerm = -1;
		
		m_lNextSendEventTime = -1;
		m_lEventCount = 1;
		
		if(m_lStartTime == -1)
		{
			string strSaveTime = PlayerPrefs.GetString(m_strSaveItemName);
			if(strSaveTime.Equals(string.Empty))
			{
				m_lStartTime = GetCurrentTime();	
				// Saved as a decimal string; Update and EndTimer parse it back with long.Parse.
				TimeSave(m_strSaveItemName, m_lStartTime.ToString());
				
				
			}
			else
			{
				m_lStartTime = long.Parse(strSaveTime);
			}
		}
		m_bTimerRunning = true;
		m_bCallEnd = false;
		
	}
	
	
	public void TimerPause()
	{
		
	}
	
	/// <summary>
	/// Clears the saved start so a later Start or TimerStart begins a fresh round. It resets the
	/// gauge to its starting scale: empty when counting up, full when counting down.
	/// </summary>
	public void TimerStop()
	{
		TimeSave(m_strSaveItemName, string.Empty);			
		m_bTimerRunning = false;		
		m_lStartTime = -1;
		
		if(m_bUseGage)
		{
			if(m_bTimerGageIncreaseCount)
				m_goGage.gameObject.transform.localScale = new Vector3(0, 1, 1);
			else
				m_goGage.gameObject.transform.localScale = new Vector3(1, 1, 1);
		}
		// With the finished flag set, the stay option shows the finished title; otherwise the
		// first title is shown.
		int bFinishedValue = PlayerPrefs.GetInt(m_strSaveItemFinishedName);
		if(bFinishedValue == 1)
		{
			if(m_bShowStayFinishedTitle && m_lbTime != null)
				m_lbTime.text = m_strFinishedShowingTitle;
			else
			{
				if(m_lbTime != null)
					m_lbTime.text = m_strFirstShowingTitle;
						
			}
		}
		else
		{
			if(m_lbTime != null)
				m_lbTime.text = m_strFirstShowingTitle;
						
		}
	}
	
	/// <summary>
	/// The finished flag is cleared first, so the TimerStop below shows the first title.
	/// </summary>
	public void Init()
	{
	    PlayerPrefs.SetInt(m_strSaveItemFinishedName, 0);
	    PlayerPrefs.Save();
		TimerStop();
	}
	
	/// <summary>
	/// Stopping first resets m_lStartTime to -1 and clears the save key, so the start that follows
	/// takes the current time.
	/// </summary>
	public void TimerRestart()
	{
		TimerStop();
		TimerStart();
	}
	
	
	public long GetPastTime()
	{
		return m_lPastTime;
	}
	
	public long GetLoopTime()
	{
		return m_lHowManyTimeLoop;
	}

	
	
	
	
	
	/// <summary>
	/// Shows lCurrentSize out of lTotalSize on the gauge and as text or digit sprites, without the
	/// timer. With animation, the shown value climbs by lAnimStep per frame from the last shown
	/// value. A current value above the total is logged and ignored.
	/// </summary>
	public void SetGageOrTextManual(long lTotalSize, long lCurrentSize, bool bUseIncAnimation , long lAnimStep = 8)
	{
		if(lTotalSize < lCurrentSize)
		{
			Debug.LogError("lCurrentSize is never over the lTotalSize");
			return;
		}
		
		if(bUseIncAnimation == false)
		{
			SetScore(lTotalSize, lCurrentSize, bUseIncAnimation);
		}
		else
		{
		
			
			m_lManualAnimStep = lAnimStep;
			
			m_lManualAnimFinalScore = lCurrentSize;
			m_lManualAnimTotalSize = lTotalSize;			
			StartCoroutine(ScoreUpAction_State());
		}
	}
	
	IEnumerator ScoreUpAction_State()
	{
		// Example with a last value of 0, a final value of 20 and a step of 8: the frames show 0,
		// then 8, then 20, since 16 + 8 is not below 20.
		long lAdderValue = m_lManualCurrentSize;
		
		yield return null;
		
		while(lAdderValue + m_lManualAnimStep < m_lManualAnimFinalScore)
		{			
			SetScore(m_lManualAnimTotalSize, lAdderValue, false);
			lAdderValue += m_lManualAnimStep;
			yield return null;
		}		
		
		SetScore(m_lManualAnimTotalSize, m_lManualAnimFinalScore, false);
		try
		{
			OnManualScoreAnimEndMethod();
		}
		catch
		{
			
		}	
		
		// Unlike the direct path, the animated path destroys the object after its end callback
		// when m_bRemoveItem is set.
		if(m_bRemoveItem)
			Destroy(gameObject);
	}
	
	
	private void SetScore(long lTotalSize, long lCurrentSize, bool bUseIncAnimation)
	{
		if(m_bUseGage)
		{				
			// Gauge fraction by float division: 30 of 120 gives 0.25, so the bar is 0.25 wide
			// counting up or 0.75 counting down.
			float fScale = (float)lCurrentSize / lTotalSize;			
			if(m_bTimerGageIncreaseCount)
			{
				if(fScale <= 1.0f)
					m_goGage.gameObject.transform.localScale = new Vector3(fScale, 1, 1);
			}
			else
			{
				if(1.0f - fScale >= 0)
					m_goGage.gameObject.transform.localScale = new Vector3(1.0f - fScale, 1, 1);
			}
				
		}
		if(m_bUseTextTime)
		{
			if(m_bTimerTextIncreaseCount)
			{
				
			}
			else
			{
				// Count-down mode shows what is left: 30 of 120 shows 90.
				lCurrentSize = (lTotalSize - lCurrentSize);
			}
			
			if(m_bUseTextByLable)
			{
				if(m_lbTime != null)
				{
					string strText = string.Empty;
					int nCharCount = 0;
					// Walks the digits left to right and adds a comma wherever a multiple of three
					// digits remains, so 1234567 becomes "1,234,567".
					for(int n = lCurrentSize.ToString().Length - 1; n >= 0; n --)
					{
						strText += lCurrentSize.ToString()[nCharCount].ToString();
						nCharCount ++;
						
						if(n != 0 && n % 3 == 0)
							strText += ",";
					}
					m_lbTime.text = strText;
				}
			}
			else
			{
				// Only the first separator name is passed, and SetNumberTexture uses it for every
				// thousands separator.
				SetNumberTexture(m_spriteManualNumber, m_spriteSeparator, m_strSeparatorTextureName[0], lCurrentSize);
				
			}
		}
		// Stores the value as given, not the reversed one shown in countdown mode, as the base
		// for the next animated count.
		if(bUseIncAnimation == false)
    		m_lManualCurrentSize = (m_bUseTextTime && !m_bTimerTextIncreaseCount) ? lTotalSize - lCurrentSize : lCurrentSize;
	}
	
	/// <summary>
	/// Scales the gauge by the fraction of the round elapsed. Past the end, the scale is left as it
	/// is rather than going outside 0 to 1.
	/// </summary>
	private void SetGage(long lCurrentTime)
	{
		if(m_bUseGage)
		{
			long lPeriodPastTime = lCurrentTime - m_lStartTime;		
			float fScale = (float)lPeriodPastTime / m_lTimerTime;
			
			if(m_bTimerGageIncreaseCount)
			{
				if(fScale <= 1.0f)
					m_goGage.gameObject.transform.localScale = new Vector3(fScale, 1, 1);
			}
			else
			{
				if(1.0f - fScale >= 0)
					m_goGage.gameObject.transform.localScale = new Vector3(1.0f - fScale, 1, 1);
			}
				
		}
	}
	
	
	/// <summary>
	/// Runs once per finished round. Everything, including the end callback, sits in one try, so a
	/// throw anywhere silently stops the remaining steps.
	/// </summary>
	private void EndTimer()
	{		
		
		
		try
		{
			m_bCallEnd = true;
			if(m_bLoop)
			{
		
				
				if(m_nLoopTime == -1)
				{
					// Moves the start to the end of the last whole round since the saved first
					// start, and TimerStart then keeps it because it is no longer -1. Example:
					// saved 1000, a round of 60 and now 1130 give 2 rounds and a new start of
					// 1120, so rounds that passed while Update was not running are skipped.
					long lLoopTime = m_lHowManyTimeLoop * m_lTimerTime;
					long lStartTime = long.Parse(PlayerPrefs.GetString(m_strSaveItemName));
					lStartTime += lLoopTime;
					m_lStartTime = lStartTime;
					TimerStart();
				}
				else
				{
					// A finite m_nLoopTime restarts the timer while fewer rounds than it have
					// passed; once that count is reached, the timer stops.
					if(m_nLoopTime > m_lHowManyTimeLoop)
					{
						long lLoopTime = m_lHowManyTimeLoop * m_lTimerTime;
						long lStartTime = long.Parse(PlayerPrefs.GetString(m_strSaveItemName));
						lStartTime += lLoopTime;
						m_lStartTime = lStartTime;
						TimerStart();
					}
					else
					{
						TimerStop();
						if(m_bRemoveItem)
							Destroy(gameObject);
					}
				}
							
			}
			else
			{
				TimerStop();		
				
				if(m_bRemoveItem)
					Destroy(gameObject);
			}
			
			// Called after either a restart or a stop, and also after Destroy, which Unity defers
			// to the end of the frame, so the callback still runs.
			OnItemTimerEndMethod();
		}
		catch 
		{
		}
	}
	
	
	
	
	
	/// <summary>
	/// Seconds since 1970 (UTC), the ticket timer's clock, so a saved start time from an earlier
	/// month still compares as earlier than now.
	/// </summary>
	private long GetCurrentTime()
	{				
		return BelnoniaGetUseTimeItem.GetCurrentTime();
	}
	
	/// <summary>
	/// Splits a count of seconds into days, hours, minutes and seconds: 90061 gives 1, 1, 1, 1.
	/// </summary>
	private TimeStore GetTimeFromLong(long lTime)
	{
		TimeStore ts = new TimeStore();
		ts.lDay = ((lTime / (24 * 3600)));
		ts.lHour = (lTime - ts.lDay * 3600 * 24) / 3600;
		ts.lMinute = (lTime - (ts.lDay * 3600 * 24 + ts.lHour * 3600)) / 60;
		ts.lSecond = (lTime - (ts.lDay * 3600 * 24 + ts.lHour * 3600 + ts.lMinute * 60));
		return ts;
	}
	
	
	private void TimeSave(string strPlayerPrefsName, string strSaveData)
	{
	    PlayerPrefs.SetString(strPlayerPrefsName, strSaveData);
	    PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Writes the digits of lTime into spriteNumber from the ones digit at index 0 upward, and
	/// blanks the rest. For 42, index 0 gets the '2' name and index 1 the '4' name. Zero blanks
	/// every digit and the separator. The array needs at least as many entries as lTime has digits,
	/// and m_strNumberTextureName needs one name for each digit 0 to 9.
	/// </summary>
	private void SetTimerNumberTexture(UISprite[] spriteNumber, UISprite spriteSeparator, string strSeparatorName, long lTime)	
	{
		if(lTime == 0)
		{
			for(int n = 0; n < spriteNumber.Length; n ++)
			{
				spriteNumber[n].spriteName = m_strAlphaName;
			}
			if(spriteSeparator != null)
				spriteSeparator.spriteName = m_strAlphaName;
			
		}
		else
		{
			int nSpriteCount = 0;
			
			if(spriteSeparator != null)
				spriteSeparator.spriteName = strSeparatorName;
			
			for(int n = lTime.ToString().Length - 1; n >= 0; n --)
			{
				if(spriteNumber[nSpriteCount] != null)
					spriteNumber[nSpriteCount].spriteName = m_strNumberTextureName[int.Parse(lTime.ToString()[n].ToString())];
				
				nSpriteCount ++;
			}
			
			
			for(int n = lTime.ToString().Length; n < spriteNumber.Length; n ++)
			{
				spriteNumber[n].spriteName = m_strAlphaName;
			}
		}
	}
	
	private void SetNumberTexture(UISprite[] spriteNumber, UISprite[] spriteSeparator, string strSeparatorName, long lTime)	
	{
		if(lTime == 0)
		{
			for(int n = 0; n < spriteNumber.Length; n ++)
			{
				spriteNumber[n].spriteName = m_strAlphaName;
			}
			for(int n = 0; n < spriteSeparator.Length; n ++)
			{
				spriteSeparator[n].spriteName = m_strAlphaName;
			}
			
		}
		else
		{
			for(int n = 0; n < spriteSeparator.Length; n ++)
			{
				spriteSeparator[n].spriteName = m_strAlphaName;
			}
			
			int nCharCount = 0;
			int nTotalCount = 0;
			int nSpriteCount = 0;
			
			// Same right-to-left digit order as SetTimerNumberTexture, and every fourth digit
			// shows the next separator. So 1234567 shows separator 0 when its fourth digit from
			// the right is written, and separator 1 at the seventh.
			for(int n = lTime.ToString().Length - 1; n >= 0; n --)
			{
				nCharCount ++;
				if(nCharCount == 4)
				{
					if(spriteSeparator[nTotalCount] != null)
						spriteSeparator[nTotalCount].spriteName = strSeparatorName;
					nTotalCount ++;
					
					nCharCount = 1;
				}
				if(spriteNumber[nSpriteCount] != null)
					spriteNumber[nSpriteCount].spriteName = m_strNumberTextureName[int.Parse(lTime.ToString()[n].ToString())];
				
				nSpriteCount ++;
			}
			
			
			for(int n = lTime.ToString().Length; n < spriteNumber.Length; n ++)
			{
				spriteNumber[n].spriteName = m_strAlphaName;
			}
		}
	}
}

/// <summary>
/// Plain holder for the split made by GetTimeFromLong.
/// </summary>
class TimeStore
{
	public long lDay;
	public long lHour;
	public long lMinute;
	public long lSecond;
}
