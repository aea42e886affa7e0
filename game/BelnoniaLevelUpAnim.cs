/*
 * Shows the saved level and the percent progress through it, from a total point count that
 * m_nLevelEachPoint splits into levels. SetLevel draws the number and gauge for one total at once.
 * StartAnim runs a coroutine that steps the gauge one percent per frame from an old total to a new
 * one; when a level boundary is crossed it raises the saved LEVEL and invokes OnLevelUpMethod. The
 * level number itself lives in PlayerPrefs under LEVEL.
 */
using UnityEngine;
using System.Collections;

public class BelnoniaLevelUpAnim : MonoBehaviour {
	
	public BelnoniaLevelUpDelegate OnLevelUpMethod;
	
	int m_nLevelPoint;
	int m_nNewLevelPoint;
	public GameObject m_goLevel;
	public GameObject m_goCurruntLevelPer;
	public GameObject m_goCurruntLevelPerGage;

	/// <summary>
	/// Points needed for each level, in order. A running sum over this array gives the total at
	/// which each level ends.
	/// </summary>
	public int[] m_nLevelEachPoint;
	
	// Use this for initialization
	void Start () {
		int nLevel = PlayerPrefs.GetInt("LEVEL");
		// GetInt returns 0 for a missing key, so a first run starts at level 1 and saves it.
		if(nLevel == 0)
		{
			nLevel = 1;
			PlayerPrefs.SetInt ("LEVEL", nLevel);
			PlayerPrefs.Save();
		}
		
		m_goLevel.GetComponent<BelnoniaTextureNum>().m_nNumber = nLevel;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Both this method and SetLevel overwrite m_nLevelPoint with the remainder inside a level, so
	/// callers must pass fresh totals each time.
	/// </summary>
	public void StartAnim(int nLevelPoint, int nNewLevelPoint)
	{
		m_nLevelPoint = nLevelPoint;
		m_nNewLevelPoint = nNewLevelPoint;
		StartCoroutine( LevelUpAction_State() );
	}

	public void SetLevel(int nLevelPoint)
	{
		m_nLevelPoint = nLevelPoint;

		m_goLevel.GetComponent<BelnoniaTextureNum>().m_nNumber = PlayerPrefs.GetInt("LEVEL");
	
		
		int nAdder = 0;
		bool bAdder = true;
		int nCount = 0;
		int nLevelPer = 0;
		
		// Finds the first level whose running sum reaches the total and keeps only the points
		// inside that level. Example: with {100, 200, 300} and a total of 250, the loop stops at
		// index 1 and subtracts 100, leaving 150, so the percent is 150 * 100 / 200 = 75. A total
		// beyond the last sum leaves the index at 0 and the total unchanged.
		for(int i = 0 ; i < m_nLevelEachPoint.Length;  ++i)
		{
			nAdder = nAdder + m_nLevelEachPoint[i];
			
			if(m_nLevelPoint <= nAdder && bAdder == true)
			{
				nCount = i;
				
				nAdder = nAdder - m_nLevelEachPoint[nCount];
				m_nLevelPoint = m_nLevelPoint - nAdder;
					
				bAdder = false;

				break;
			}
		}
		
		nLevelPer = m_nLevelPoint * 100 / m_nLevelEachPoint[nCount];
		
		m_goCurruntLevelPer.GetComponent<BelnoniaTextureNum>().m_nNumber = nLevelPer;
		m_goCurruntLevelPerGage.GetComponent<BelnoniaGageTimer>().setCurrentTime(nLevelPer);

		
	}
	
	IEnumerator LevelUpAction_State()
	{
		
		int nAdder = 0;
		bool bAdder = true;
		int nNewAdder = 0;
		int nCount = 0;
		int nNewCount = 0;
		
		// Locates the old and new totals in one pass. bAdder stops the old index from being
		// overwritten once it is found, and the loop breaks when the new total's level is found.
		for(int i = 0 ; i < m_nLevelEachPoint.Length;  ++i)
		{
			nAdder = nAdder + m_nLevelEachPoint[i];
			nNewAdder = nNewAdder + m_nLevelEachPoint[i];
			
			if(m_nLevelPoint <= nAdder && bAdder == true)
			{
				nCount = i;
				
				nAdder = nAdder - m_nLevelEachPoint[nCount];
				m_nLevelPoint = m_nLevelPoint - nAdder;
					
				bAdder = false;
			}
			
			if(m_nNewLevelPoint <= nNewAdder)
			{
				nNewCount = i;
				
				nNewAdder = nNewAdder - m_nLevelEachPoint[nNewCount];
				m_nNewLevelPoint = m_nNewLevelPoint - nNewAdder;
				break;
			}
		}
		
		int nLevelPer = m_nLevelPoint * 100 / m_nLevelEachPoint[nCount];
		
		int nTempLevelPer = 100;

		m_goCurruntLevelPer.GetComponent<BelnoniaTextureNum>().m_nNumber = nLevelPer;
		m_goCurruntLevelPerGage.GetComponent<BelnoniaGageTimer>().setCurrentTime(nLevelPer);
		
		int nNewLevelPer = m_nNewLevelPoint * 100 / m_nLevelEachPoint[nNewCount];

		
		yield return null;
		
		// When the new total falls in a later level, the gauge fills to 100, the level goes up by
		// the levels crossed and is saved, and then it fills again from 0.
		if(nNewCount > nCount)
		{
			while(nLevelPer < nTempLevelPer)
			{
				m_goCurruntLevelPer.GetComponent<BelnoniaTextureNum>().m_nNumber = nLevelPer;
				m_goCurruntLevelPerGage.GetComponent<BelnoniaGageTimer>().setCurrentTime(nLevelPer);
				
				++nLevelPer;

				yield return null;
			}

			int nLevel = PlayerPrefs.GetInt("LEVEL");
			// The gain is the number of level boundaries crossed, and it is added to the saved
			// level rather than taken from the index.
			nLevel += nNewCount - nCount;
			PlayerPrefs.SetInt ("LEVEL", nLevel);
			PlayerPrefs.Save();
			
			OnLevelUpMethod.Invoke();


			m_goLevel.GetComponent<BelnoniaTextureNum>().m_nNumber = nLevel;

			nLevelPer = 0;
			while(nLevelPer <= nNewLevelPer)
			{
				m_goCurruntLevelPer.GetComponent<BelnoniaTextureNum>().m_nNumber = nLevelPer;
				m_goCurruntLevelPerGage.GetComponent<BelnoniaGageTimer>().setCurrentTime(nLevelPer);
				
				++nLevelPer;

				yield return null;
			}
		}
		else
		{
			while(nLevelPer <= nNewLevelPer)
			{
				m_goCurruntLevelPer.GetComponent<BelnoniaTextureNum>().m_nNumber = nLevelPer;
				m_goCurruntLevelPerGage.GetComponent<BelnoniaGageTimer>().setCurrentTime(nLevelPer);
				
				++nLevelPer;
				
				yield return null;
			}
		}
	}
}
