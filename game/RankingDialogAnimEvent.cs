/*
 * Plays a rank-change dialog comparing the player with another player. StartAnim fills both panels
 * with past ranks and current scores, stores the new ranks and starts both animations. ChangeData
 * later swaps the shown ranks to the stored new ranks and shows both icons, so it must run after
 * StartAnim. ShowDialog and EndAnim show and hide the surrounding group.
 */
using UnityEngine;

public class RankingDialogAnimEvent : MonoBehaviour {
    
	public NGUIShowAndHide m_RankingGroup;
        
	public GameObject m_RankingUp;
	public UILabel m_lbRankUpMyID; 
	public UILabel m_lRankUpMyRank;
	public UILabel m_lbRankUpMyScore;
	
	public NGUIShowAndHide m_RankUpIcon;
	
	public GameObject m_RankingDown;
	public UILabel m_lbRankDownID; 
	public UILabel m_lRankDownRank;
	public UILabel m_lbRankDownScore;
	 
	public NGUIShowAndHide m_RankDownIcon;
	
	private string	m_strMyID;
	private long	m_lMyRank;
	private long	m_lMyCurrentScore;
	
	private long	m_lOtherRank;
	
	public void StartAnim(	string strMyID, 
							long lMyPastRank, long lMyRank, long lMyCurrentScore, 
							string strOtherID, long lOtherCurrentRank, long lOtherPastRank, long lOtherScore)
	{
		m_strMyID = strMyID;
		m_lMyRank = lMyRank;
		m_lMyCurrentScore = lMyCurrentScore;
		
		// Only the other player's current rank is kept, because ChangeData needs it later.
		m_lOtherRank = lOtherCurrentRank;
		
		m_lbRankUpMyID.text			= m_strMyID;
		m_lRankUpMyRank.text 		= lMyPastRank.ToString(); 
		m_lbRankUpMyScore.text 		= m_lMyCurrentScore.ToString ();
		
		m_lbRankDownID.text			= strOtherID;
		m_lRankDownRank.text 		= lOtherPastRank.ToString ();
		m_lbRankDownScore.text 		= lOtherScore.ToString ();
		
		m_RankingUp.animation.Play ();
		m_RankingDown.animation.Play ();
	}
	
	void ShowDialog()
	{
		m_RankingGroup.Show (true);
	}
	
	void ChangeData()
	{
		m_lRankUpMyRank.text = m_lMyRank.ToString ();
		m_lRankDownRank.text = m_lOtherRank.ToString();
		
		m_RankUpIcon.Show (true);
		m_RankDownIcon.Show (true);		
	}
	
	void EndAnim()
	{
		m_RankingGroup.Hide (false);
	}
}
