using UnityEngine;
using System.Collections;

public class BelnoniaAutoScoreAnim : MonoBehaviour {

	public GameObject m_goResultScore;
	public int m_nSoundIndex = 7;
	
	private int m_nCurrentScore = 0;	// 최종 점수
	private int m_nScoreCount = 0;		// 카운트되는 점수
	                                                    
	public EndAnimationDelegate OnEndAnimationMethod; 

	public NGUISound soundPlayer;
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	// 이 메소드가 처음 실행된다.
	public void StartAnim(float fScore)
	{
		// Parameter로 Float형을 받았다.
		m_nCurrentScore = (int)fScore;
		StartCoroutine(ScoreAnim_State());
	}

	/// <summary>
	/// Counts the shown score toward the final score by a random step each frame. It then writes
	/// the exact final value and calls OnEndAnimationMethod once, so that delegate must be set. A
	/// final score of 0 or below is shown on the first pass.
	/// </summary>
	IEnumerator ScoreAnim_State() 
	{
		bool bScoreCount = true;
		// Ticks sound when this count is 0, 5, 10 and so on, i.e. on the first step and every
		// fifth after.
		int nSoundCount = 0;

		yield return null;
		while(bScoreCount)
        {
			// 최종 점수가 현재 스코어보다 높으면
			if(m_nCurrentScore > m_nScoreCount)	// m_nScoreCount 는 0 이다.
			{
				// The step bound grows with the final score's digit count. Random.Range with ints
				// excludes the maximum, so a 3-digit score adds 1 to 31 per frame. Example: 450 at
				// the average step of 16 takes about 28 frames.
				int nRange = 0;	// 점수가 올라가는 변수

				// 최종 점수의 길이가 2보다 작거나 같으면 4 이면 
				if(m_nCurrentScore.ToString().Length <= 2)
				{
					nRange = 4;
				}// 3자리 이면 32
				else if(m_nCurrentScore.ToString().Length == 3)
				{
					nRange = 32;
				}// 4자리 이면 278
				else if(m_nCurrentScore.ToString().Length == 4)
				{
					nRange = 278;
				}// 5자리 이면 2161
				else if(m_nCurrentScore.ToString().Length == 5)
				{
					nRange = 2161;
				}// 6자리 이면 5656
				else if(m_nCurrentScore.ToString().Length == 6)
				{
					nRange = 5656;
				}// 7자리 이면 14632
				else if(m_nCurrentScore.ToString().Length == 7)
				{
					nRange = 14632;
				}
	
				// 5 단위로 사운드가 나고
				if(nSoundCount % 5 == 0)
				{
					// 점수 올라갈 때... 사운드 낸다!!!!!! 5번에 한 번씩만...
					soundPlayer.Play(0, m_nSoundIndex, false, false, 1f, 1f);
				}
				// 사운드 카운트를 늘리고
				nSoundCount++;
				int nAdder = UnityEngine.Random.Range(1, nRange);
				m_nScoreCount += nAdder;
				
				// 여기에서 현재 점수와 최종 점수를 체크해서는, 
				// m_nScoreCount 의 자리수가 m_nCurrentScore 의 길이보다 작거나 같으면
				if(m_nScoreCount.ToString().Length <= m_nCurrentScore.ToString().Length)
				{
					// m_goResultScore.GetComponent<BelnoniaTextureNum> 로 m_nNumber 에 값을 넣어준다.
					m_goResultScore.GetComponent<BelnoniaTextureNum>().m_nNumber = m_nScoreCount;
				}
			}
			else
			{
				// m_goResultScore.GetComponent<BelnoniaTextureNum> 로 m_nNumber 에 값을 넣어준다.
				m_goResultScore.GetComponent<BelnoniaTextureNum>().m_nNumber = m_nCurrentScore;
				bScoreCount = false;
				
				OnEndAnimationMethod();
			}

			yield return null;
		}
	}
}
