/*
 * Fills the player ID card with a name, the best score from PlayerPrefs, and a rank badge with
 * zero to five stars. Start clears the stars, picks where the name comes from and passes
 * BEST_SCORE to SetRank. SetRank chooses a badge sprite by score tier and a star count within that
 * tier, then calls SetStar to draw that count.
 */
using UnityEngine;

public class IDCardMgr : MonoBehaviour {

    /// <summary>
    /// Badge sprite set by SetRank, ranging from icon_f up to icon_a_plus.
    /// </summary>
    public UISprite         m_spRank;

    /// <summary>
    /// Each of the five star slots shows "icon_star" when lit and "alpha" when empty.
    /// </summary>
    public UISprite         m_spStar1;
    public UISprite         m_spStar2;
    public UISprite         m_spStar3;
    public UISprite         m_spStar4;
    public UISprite         m_spStar5;

    public UILabel          m_lbName;
    public UILabel          m_lbScore;


	// Use this for initialization
	void Start () {

        // Start clears the stars because SetRank leaves them untouched for a score of 0 or less.
        m_spStar1.spriteName = "alpha";
        m_spStar2.spriteName = "alpha";
        m_spStar3.spriteName = "alpha";
        m_spStar4.spriteName = "alpha";
        m_spStar5.spriteName = "alpha";

        // A USE_FACEBOOK value of -1 selects the name held in StaticFacebookInfo. Any other value,
        // including 0 for a missing key, uses the stored ID string.
        if (PlayerPrefs.GetInt("USE_FACEBOOK") == -1)
        {
            m_lbName.text = StaticFacebookInfo.m_strMyName;
        }
        else
        {
            m_lbName.text = PlayerPrefs.GetString("ID");
        }
        m_lbScore.text = PlayerPrefs.GetInt("BEST_SCORE").ToString();
        SetRank(PlayerPrefs.GetInt("BEST_SCORE"));
    }

    /// <summary>
    /// Re-reads the name with the same rule as Start, taking it from StaticFacebookInfo or from the
    /// ID key.
    /// </summary>
    public void SetName(string strName)
    {
        if (PlayerPrefs.GetInt("USE_FACEBOOK") == -1)
        {
            m_lbName.text = StaticFacebookInfo.m_strMyName;
        }
        else
        {
            m_lbName.text = PlayerPrefs.GetString("ID");
        }
    }

    /// <summary>
    /// Maps a score to a badge and a star count through nested bands. The badge tier changes at
    /// 30000, 60000, 90000, 150000, 300000, 440000, 590000, 740000 and 1270000, and each tier has
    /// its own threshold for every star. For example, 47000 is below 60000, so the badge is icon_d,
    /// and 45000 &lt;= 47000 &lt; 50000 gives 3 stars.
    /// </summary>
    public void SetRank(int nScore)
    {
        // A zero or negative score leaves the badge and stars as they were, so the card keeps the
        // empty stars that Start set.
        if(nScore <= 0)
        {

        }
        else if (nScore < 30000)
        {
            m_spRank.spriteName = "icon_f";
            // In the lowest tier the star bands are a fixed 5000 points wide, so 0 to 4999 gives
            // zero stars and 25000 to 29999 gives five.
            if (nScore < 5000)
            {
                SetStar(0);
            }
            else if (nScore < 10000)
            {
                SetStar(1);
            }
            else if (nScore < 15000)
            {
                SetStar(2);
            }
            else if (nScore < 20000)
            {
                SetStar(3);
            }
            else if (nScore < 25000)
            {
                SetStar(4);
            }
            else if (nScore < 30000)
            {
                SetStar(5);
            }
        }
        else if (nScore < 60000)
        {
            m_spRank.spriteName = "icon_d";
            if (nScore < 35000)
            {
                SetStar(0);
            }
            else if (nScore < 40000)
            {
                SetStar(1);
            }
            else if (nScore < 45000)
            {
                SetStar(2);
            }
            else if (nScore < 50000)
            {
                SetStar(3);
            }
            else if (nScore < 55000)
            {
                SetStar(4);
            }
            else if (nScore < 60000)
            {
                SetStar(5);
            }
        }
        else if(nScore < 90000)
        {
            m_spRank.spriteName = "icon_d_plus";
            if (nScore < 65000)
            {
                SetStar(0);
            }
            else if (nScore < 70000)
            {
                SetStar(1);
            }
            else if (nScore < 75000)
            {
                SetStar(2);
            }
            else if (nScore < 80000)
            {
                SetStar(3);
            }
            else if (nScore < 85000)
            {
                SetStar(4);
            }
            else if (nScore < 90000)
            {
                SetStar(5);
            }
        }
        else if (nScore < 150000)
        {
            // The bands in this tier are uneven: 110000 to 134999 earns four stars (for example,
            // 120000 shows icon_c with 4 stars), and 135000 to 149999 earns five.
            m_spRank.spriteName = "icon_c";
            if (nScore < 95000)
            {
                SetStar(0);
            }
            else if (nScore < 100000)
            {
                SetStar(1);
            }
            else if (nScore < 105000)
            {
                SetStar(2);
            }
            else if (nScore < 110000)
            {
                SetStar(3);
            }
            else if (nScore < 135000)
            {
                SetStar(4);
            }
            else if (nScore < 150000)
            {
                SetStar(5);
            }
        }
        else if (nScore < 300000)
        {
            m_spRank.spriteName = "icon_c_plus";
            // Like the tiers from icon_d up, this tier starts with a 5000-point band for zero
            // stars; for example, 152000 gives icon_c_plus with no stars.
            if (nScore < 155000)
            {
                SetStar(0);
            }
            else if (nScore < 180000)
            {
                SetStar(1);
            }
            else if (nScore < 215000)
            {
                SetStar(2);
            }
            else if (nScore < 240000)
            {
                SetStar(3);
            }
            else if (nScore < 275000)
            {
                SetStar(4);
            }
            else if (nScore < 300000)
            {
                SetStar(5);
            }
        }
        else if (nScore < 440000)
        {
            m_spRank.spriteName = "icon_b";
            if (nScore < 305000)
            {
                SetStar(0);
            }
            else if (nScore < 330000)
            {
                SetStar(1);
            }
            else if (nScore < 355000)
            {
                SetStar(2);
            }
            else if (nScore < 380000)
            {
                SetStar(3);
            }
            else if (nScore < 415000)
            {
                SetStar(4);
            }
            else if (nScore < 440000)
            {
                SetStar(5);
            }
        }
        else if (nScore < 590000)
        {
            m_spRank.spriteName = "icon_b_plus";
            if (nScore < 445000)
            {
                SetStar(0);
            }
            else if (nScore < 470000)
            {
                SetStar(1);
            }
            else if (nScore < 505000)
            {
                SetStar(2);
            }
            else if (nScore < 530000)
            {
                SetStar(3);
            }
            else if (nScore < 565000)
            {
                SetStar(4);
            }
            else if (nScore < 590000)
            {
                SetStar(5);
            }
        }
        else if (nScore < 740000)
        {
            m_spRank.spriteName = "icon_a";
            if (nScore < 595000)
            {
                SetStar(0);
            }
            else if (nScore < 620000)
            {
                SetStar(1);
            }
            else if (nScore < 655000)
            {
                SetStar(2);
            }
            else if (nScore < 680000)
            {
                SetStar(3);
            }
            else if (nScore < 715000)
            {
                SetStar(4);
            }
            else if (nScore < 740000)
            {
                SetStar(5);
            }
        }
        else if (nScore < 1270000)
        {
            m_spRank.spriteName = "icon_a_plus";
            // After its first 5000 points, the top tier uses bands 105000 points wide: stars one
            // to five start at 745000, 850000, 955000, 1060000 and 1165000.
            if (nScore < 745000)
            {
                SetStar(0);
            }
            else if (nScore < 850000)
            {
                SetStar(1);
            }
            else if (nScore < 955000)
            {
                SetStar(2);
            }
            else if (nScore < 1060000)
            {
                SetStar(3);
            }
            else if (nScore < 1165000)
            {
                SetStar(4);
            }
            else if (nScore < 1270000)
            {
                SetStar(5);
            }
        }
        else if (nScore >= 1270000)
        {
            // Scores of 1270000 or more keep the top badge and show all five stars.
            m_spRank.spriteName = "icon_a_plus";
            SetStar(5);
        }
    }


    /// <summary>
    /// Resets all five slots to "alpha" before lighting the first nCount, so a lower count that
    /// follows a higher one leaves no stale stars lit. Counts outside 0 to 5 leave every slot
    /// empty.
    /// </summary>
    void SetStar(int nCount)
    {
        m_spStar1.spriteName = "alpha";
        m_spStar2.spriteName = "alpha";
        m_spStar3.spriteName = "alpha";
        m_spStar4.spriteName = "alpha";
        m_spStar5.spriteName = "alpha";

        if (nCount == 0)
        {

        }
        else if (nCount == 1)
        {
            m_spStar1.spriteName = "icon_star";
        }
        else if (nCount == 2)
        {
            m_spStar1.spriteName = "icon_star";
            m_spStar2.spriteName = "icon_star";
        }
        else if (nCount == 3)
        {
            m_spStar1.spriteName = "icon_star";
            m_spStar2.spriteName = "icon_star";
            m_spStar3.spriteName = "icon_star";
        }
        else if (nCount == 4)
        {
            m_spStar1.spriteName = "icon_star";
            m_spStar2.spriteName = "icon_star";
            m_spStar3.spriteName = "icon_star";
            m_spStar4.spriteName = "icon_star";
        }
        else if (nCount == 5)
        {
            m_spStar1.spriteName = "icon_star";
            m_spStar2.spriteName = "icon_star";
            m_spStar3.spriteName = "icon_star";
            m_spStar4.spriteName = "icon_star";
            m_spStar5.spriteName = "icon_star";
        }
    }

}
