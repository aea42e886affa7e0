/*
 * Switches between the Facebook ranking panel and the general ranking panel, and offers a reward
 * based on the player's place when the final ranking closes. HideFinalRanking reads the static
 * IM_IN_RANK and MY_RANK, stores the reward amounts in fields and shows an alert. GetRankItem then
 * adds those amounts to the PlayerPrefs balances and raises onDataUpdateEvent, so it relies on
 * HideFinalRanking having run first.
 */
using UnityEngine;

public delegate void dataUpdateDelegate();

public class EventMgr : MonoBehaviour {

    public dataUpdateDelegate onDataUpdateEvent;

    public GameObject m_facebookRanking;
    public NGUIShowAndHide m_btFacebookRank;
    public GameObject m_Ranking;

    public GameObject m_goFinalRanking;
    public GameObject m_goBack;
    public GameObject m_goAlert;
    public UILabel m_lbAlertCont;
    public NGUIText m_text;

    /// <summary>
    /// MY_RANK starts at -1, which is outside the rewarded places 1 to 3.
    /// </summary>
    public static bool IM_IN_RANK = false;
    public static bool SHOW_FACEBOOK = true;
    public static int MY_RANK = -1;

    private int nCoin;
    private int nItemOne;
    private int nItemTwo;
    private int nItemThree;
  
    /// <summary>
    /// Each show method records which board is current in SHOW_FACEBOOK and plays "hideResult_2" on
    /// the other board.
    /// </summary>
    public void ShowFacebookRanking()
    {
        SHOW_FACEBOOK = true;
        m_facebookRanking.animation.Play();
        m_Ranking.animation.Play("hideResult_2");
    }
    public void ShowRanking()
    {
        SHOW_FACEBOOK = false;
        m_Ranking.animation.Play();
        m_facebookRanking.animation.Play("hideResult_2");
    }
    public void HideFacebookBtn()
    {
        m_btFacebookRank.Hide(false);
    }

    /// <summary>
    /// Place 1, 2 or 3 gives 3, 2 or 1 of the coin and of each item. For example, place 2 yields 2
    /// coins plus 2 of each item. Any other place leaves the fields at their previous values, which
    /// are 0 if never set.
    /// </summary>
    public void HideFinalRanking()
    {
        m_goFinalRanking.animation.Play("HideFinalRanking");

        if (IM_IN_RANK == true)
        {
            if (MY_RANK == 1)
            {
                nCoin = 3;
                nItemOne = 3;
                nItemTwo = 3;
                nItemThree = 3;
            }
            else if (MY_RANK == 2)
            {
                nCoin = 2;
                nItemOne = 2;
                nItemTwo = 2;
                nItemThree = 2;
            }
            else if (MY_RANK == 3)
            {
                nCoin = 1;
                nItemOne = 1;
                nItemTwo = 1;
                nItemThree = 1;
            }

            string strCoin = m_text.GetText(27) + " " + nCoin.ToString() + m_text.GetText(37) + ", ";
            string strItemOne = m_text.GetText(3) + " " + nItemOne.ToString() + m_text.GetText(37) + ", ";
            string strItemTwo = m_text.GetText(4) + " " + nItemTwo.ToString() + m_text.GetText(37) + ", ";
            string strItemThree = m_text.GetText(5) + " " + nItemThree.ToString() + m_text.GetText(37);

            m_lbAlertCont.text = MY_RANK.ToString() + " " + m_text.GetText(35) + " " + strCoin + strItemOne + strItemTwo + strItemThree + m_text.GetText(36);

            m_goAlert.animation.Play();
        }
        else
        {
            m_goBack.animation.Play("HideBlackBG");
        }
    }

    /// <summary>
    /// Adds the amounts chosen in HideFinalRanking to the stored totals. A null delegate throws
    /// when invoked, and the empty catch ignores that.
    /// </summary>
    public void GetRankItem()
    {
        PlayerPrefs.SetInt("COIN", PlayerPrefs.GetInt("COIN") + nCoin);
        PlayerPrefs.SetInt("ETC_ITEM_ONE", PlayerPrefs.GetInt("ETC_ITEM_ONE") + nItemOne);
        PlayerPrefs.SetInt("ETC_ITEM_TWO", PlayerPrefs.GetInt("ETC_ITEM_TWO") + nItemTwo);
        PlayerPrefs.SetInt("ETC_ITEM_THREE", PlayerPrefs.GetInt("ETC_ITEM_THREE") + nItemThree);

        try
        {
            onDataUpdateEvent();
        }
        catch{ }

        m_goAlert.animation.Play("pauseOut");
        m_goBack.animation.Play("HideBlackBG");
    }
}
