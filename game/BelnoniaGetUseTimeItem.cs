/*
 * Keeps a count of time-earned items in PlayerPrefs under TIMEITEM and shows it as filled slots in
 * m_goTimeItem, a max texture or an overflow number. Start hooks AddingTimeItem to the
 * BelnoniaNumberTimer on m_goTimeItemTimer, which adds one item per finished period up to the slot
 * count. On pause, quit and spending, TimeSave stores under GETITEM_TIME the current Unix seconds
 * minus the timer's m_nPastTime. On start and resume, UpdateTimeItem(true) turns the time since
 * then into whole items plus a leftover passed to the timer's StartNew. MinursItem spends items
 * and redraws the slots.
 */
#define UNITY
#undef UNITY
#define _ANDROID_
#undef _ANDROID_

using System;
using System.Security.Cryptography;

using UnityEngine;

using P31RestKit;

public class BelnoniaGetUseTimeItem : MonoBehaviour {
	
	public GameObject   m_goTimeItemTimer;
	public GameObject 	m_goTimeItemMax;
	public GameObject 	m_goOverMaxCountNum;
	public GameObject[] m_goTimeItem;
	
	public Texture2D	m_textureTimeItem;
	public Texture2D	m_textureMax;
	
	public Texture2D	m_textrueAlpha;

	// Use this for initialization
	void Start () {
		UpdateTimeItem(true);
		
		m_goTimeItemTimer.GetComponent<BelnoniaNumberTimer>().onGameEndMethod = AddingTimeItem;
	}
	
	public void UpdateTimeItem(bool bLoadTime, bool bStartNew = true){
		long nAddItemResult = 0;
		
		if(bLoadTime){
			string strLastPlayTime = PlayerPrefs.GetString("GETITEM_TIME");

			// When nothing is saved under GETITEM_TIME, the current time stands in, so the gap is
			// 0 and no items are added.
			long nLastPlayTime = GetCurrentTime(); 
			if(strLastPlayTime != string.Empty && strLastPlayTime != null){
				nLastPlayTime = Int64.Parse(strLastPlayTime);
			}

			if(nLastPlayTime > 0){

				long nPastTime = GetCurrentTime() - nLastPlayTime;			

				// E.g. a 300-second period and 750 seconds away give 2 whole items, and (2.5 - 2)
				// * 300 = 150 leftover seconds are passed to StartNew.
				nAddItemResult = (long)(nPastTime / m_goTimeItemTimer.GetComponent<BelnoniaNumberTimer>().m_fPlayTimeOrTotalScore);
				
				long nAddItemResultTime = nAddItemResult;
				float fPastTimeIgnored = nPastTime / m_goTimeItemTimer.GetComponent<BelnoniaNumberTimer>().m_fPlayTimeOrTotalScore;
				nAddItemResult = (long)((fPastTimeIgnored - nAddItemResultTime) * m_goTimeItemTimer.GetComponent<BelnoniaNumberTimer>().m_fPlayTimeOrTotalScore);
				
				int nRemainItemCount = (int)(PlayerPrefs.GetInt("TIMEITEM") + nAddItemResultTime);
				
				// Catch-up applies only while the stored count is at most the slot count, and the
				// result is clamped to 0 through the slot count; e.g. 5 slots, 3 stored and 4
				// earned store 5. A larger stored count is kept as is.
				if(PlayerPrefs.GetInt("TIMEITEM") <=  m_goTimeItem.Length){

                    if (nRemainItemCount >= m_goTimeItem.Length){
                        if (m_goTimeItem.Length > 0){
                            PlayerPrefs.SetInt("TIMEITEM", m_goTimeItem.Length);
                            PlayerPrefs.Save();
                        }else{
                            PlayerPrefs.SetInt("TIMEITEM", 0);
                            PlayerPrefs.Save();
                        }
                    }
                    else if (nRemainItemCount < m_goTimeItem.Length){
                        if (nRemainItemCount > 0){
                            PlayerPrefs.SetInt("TIMEITEM", nRemainItemCount);
                            PlayerPrefs.Save();
                        }else{
                            PlayerPrefs.SetInt("TIMEITEM", 0);
                            PlayerPrefs.Save();
                        }
                    }
				}
			}
		}
		
		// 7개가 되면 타이머는 끄고 100/100으로 표기
		if(PlayerPrefs.GetInt("TIMEITEM") == m_goTimeItem.Length){
			m_goTimeItemTimer.GetComponent<BelnoniaNumberTimer>().Hide();
			m_goTimeItemMax.renderer.material.SetTexture("_MainTex", m_textureMax);
			m_goOverMaxCountNum.GetComponent<BelnoniaTextureNum>().Hide();
		}
		// 7개 이후부터는 타이머는 끄고 숫자는 올림 투명 표기
		else if(PlayerPrefs.GetInt("TIMEITEM") > m_goTimeItem.Length){
			m_goTimeItemTimer.GetComponent<BelnoniaNumberTimer>().Hide();
			m_goTimeItemMax.renderer.material.SetTexture("_MainTex", m_textrueAlpha);
			m_goOverMaxCountNum.GetComponent<BelnoniaTextureNum>().Show(PlayerPrefs.GetInt("TIMEITEM") - m_goTimeItem.Length);
		}
		// 기본은 타이머 재생 표기
		else{
			m_goOverMaxCountNum.GetComponent<BelnoniaTextureNum>().Hide();
			m_goTimeItemMax.renderer.material.SetTexture("_MainTex", m_textrueAlpha);

			// Without loading, nAddItemResult stays 0, so the timer starts a fresh period with no
			// leftover.
			if(bStartNew){
				m_goTimeItemTimer.GetComponent<BelnoniaNumberTimer>().StartNew(nAddItemResult);
			}
		}
		
		// Slot i is filled when i is below the count; e.g. a count of 3 with 5 slots fills slots 0
		// to 2, and a count above the slot count fills every slot.
		for(int i = 0 ; i < m_goTimeItem.Length; i++){
			if(i <= PlayerPrefs.GetInt("TIMEITEM") - 1){
				m_goTimeItem[i].renderer.material.SetTexture("_MainTex", m_textureTimeItem);
			}else{
				m_goTimeItem[i].renderer.material.SetTexture("_MainTex", m_textrueAlpha);
			}
		}
		
	}
	
	private void AddingTimeItem(){
		Debug.Log("AddingTimeItem(CurrentItemCount) - " + PlayerPrefs.GetInt("TIMEITEM"));
		int nCurrentItemTime = PlayerPrefs.GetInt("TIMEITEM");

		if(nCurrentItemTime < 0){
			nCurrentItemTime = 0;
		}

		// Below the last slot an item is added and the timer restarts; one short of the slot
		// count, the item fills the last slot and the timer hides; at or above the slot count
		// nothing changes before the redraw.
		if(nCurrentItemTime < m_goTimeItem.Length - 1){
			nCurrentItemTime++;
			if(nCurrentItemTime > 0){
				PlayerPrefs.SetInt("TIMEITEM", nCurrentItemTime);
				PlayerPrefs.Save();
			}else{
				nCurrentItemTime = 0;
				PlayerPrefs.SetInt("TIMEITEM", nCurrentItemTime);
				PlayerPrefs.Save();
			}
			
			m_goTimeItemTimer.GetComponent<BelnoniaNumberTimer>().StartNew();
			m_goTimeItemMax.renderer.material.SetTexture("_MainTex", m_textrueAlpha);
			
			m_goOverMaxCountNum.GetComponent<BelnoniaTextureNum>().Hide();
		}else if(nCurrentItemTime == m_goTimeItem.Length - 1) {
			nCurrentItemTime++;
			if(nCurrentItemTime > 0){
				PlayerPrefs.SetInt("TIMEITEM", nCurrentItemTime);
				PlayerPrefs.Save();
			}else{
				nCurrentItemTime = 0;
				PlayerPrefs.SetInt("TIMEITEM", nCurrentItemTime);
				PlayerPrefs.Save();
			}
				
			m_goTimeItemTimer.GetComponent<BelnoniaNumberTimer>().Hide();
			m_goOverMaxCountNum.GetComponent<BelnoniaTextureNum>().Hide();
			m_goTimeItemMax.renderer.material.SetTexture("_MainTex", m_textureMax);
		}
		
		UpdateTimeItem(false);
		
	}
	
	public void TimeSave(){
		// The saved point is the current time minus the timer's m_nPastTime, so UpdateTimeItem
		// later measures the gap from that earlier point; only a positive value is written.
		long nLastPlayTime = GetCurrentTime() - m_goTimeItemTimer.GetComponent<BelnoniaNumberTimer>().m_nPastTime;

		if(nLastPlayTime > 0){
			PlayerPrefs.SetString("GETITEM_TIME", nLastPlayTime.ToString());		
			PlayerPrefs.Save();
		}
	}
	
	
	public static long GetCurrentTime()
	{
		return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

	}

	
	/// <summary>
	/// Succeeds when the count is at least nMinursCount; e.g. 2 stored and 2 asked leaves 0 and
	/// returns true. Otherwise it returns false with nothing changed. The time is saved before the
	/// count drops.
	/// </summary>
	public bool MinursItem(int nMinursCount){
		
		if(PlayerPrefs.GetInt("TIMEITEM") > nMinursCount - 1){
			TimeSave();
			int nTempItemCount = PlayerPrefs.GetInt("TIMEITEM");
			nTempItemCount -= nMinursCount;
			if(nTempItemCount > 0){
				PlayerPrefs.SetInt("TIMEITEM", nTempItemCount);
				PlayerPrefs.Save();
			}else{
				nTempItemCount = 0;
				PlayerPrefs.SetInt("TIMEITEM", nTempItemCount);
				PlayerPrefs.Save();
			}
			
			for(int i = 0 ; i < m_goTimeItem.Length; i++){
				if(i <= PlayerPrefs.GetInt("TIMEITEM") - 1){
					m_goTimeItem[i].renderer.material.SetTexture("_MainTex", m_textureTimeItem);
				}else{
					m_goTimeItem[i].renderer.material.SetTexture("_MainTex", m_textrueAlpha);
				}
			}
			
			return true;
		}
		
		return false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnApplicationQuit() {
		TimeSave();
	}
	
	/// <summary>
	/// Pausing saves the time; resuming runs the catch-up so items earned while away are added.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if(pause) {
			TimeSave();
		}
		else {
			UpdateTimeItem(true);
		}
	}
}
