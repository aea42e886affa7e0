/*
 * Runs the character selection panel: three checkboxes choose one of three characters, and the
 * second and third must be bought with coins first. Each character keeps its progress in its own
 * prefixed PlayerPrefs keys, while the working keys LEVEL, LEVEL_POINT and ITEM_*_LEVEL hold the
 * active character. UpdateSelection copies the working keys into the current character's prefixed
 * keys, and OnSeletedCharacter later copies the chosen character's prefixed keys back. A purchase
 * goes from OnClickSecond or OnClickThird, which set the price and open a confirm dialog, to
 * OnClickedBuy or OnClickedCancel. m_cbPre remembers which box to re-check when a purchase does
 * not go through.
 */
using UnityEngine;

/// <summary>
/// Signature of OnUpdateDataEvent, raised with no arguments after a selection or a purchase
/// attempt.
/// </summary>
public delegate void updateDataDelegate();

public class CharacterMgr : MonoBehaviour {

    /// <summary>
    /// Always invoked inside try/catch. With no subscriber the delegate is null, so invoking it
    /// throws and the empty catch swallows that, making the call do nothing.
    /// </summary>
    public updateDataDelegate OnUpdateDataEvent;
    public GameObject m_goCharacterSlot;
    public GameObject m_goAlertDialog;
    public UILabel m_lbAlertTitle;

    public GameObject m_goAlertNotCoinDialog;
    public UILabel m_lbAlertNotCoinTitle;

    public GameObject m_goBlackBG;

    /// <summary>
    /// Material whose _MainTex is swapped to one of the three textures below when a character is
    /// chosen.
    /// </summary>
    public Material   m_mtJaesu;
    public Texture2D  m_textureJaesu;
    public Texture2D  m_textureMak;
    public Texture2D  m_textureGrand;
    public NGUIShowAndHide m_nguiAddCharacter;

    public NGUIText     m_text;
    public UILabel      m_lbTitle;
    public UILabel      m_lbFirstName;
    public UILabel      m_lbFirstCont;
    public UILabel      m_lbSecondName;
    public UILabel      m_lbSecondCont;
    public UILabel      m_lbThirdName;
    public UILabel      m_lbThirdCont;

    /// <summary>
    /// Checkbox to re-check when a purchase is cancelled or unaffordable. OnClickFirst,
    /// OnClickSecond and OnClickThird reassign it to the box that is losing its check.
    /// </summary>
    public UICheckbox   m_cbPre;
    public UICheckbox   m_cbFirst;
    public UICheckbox   m_cbSecond;
    public UICheckbox   m_cbThird;

    public NGUIShowAndHide m_sahSecond;
    public NGUIShowAndHide m_sahThird;

    /// <summary>
    /// Unlock price, set to 20 by OnClickSecond or 30 by OnClickThird and read by OnClickedBuy. The
    /// buy handler therefore charges the price of whichever dialog was opened last.
    /// </summary>
    private int         m_nBuyCoin;

	// Use this for initialization
	void Start () {

        // Only the label text depends on m_text; UpdateSelection below still restores the
        // selection when m_text is missing.
        if (m_text != null)
        {

            m_lbTitle.text = m_text.GetText(20);
            m_lbFirstName.text = m_text.GetText(21);
            m_lbFirstCont.text = m_text.GetText(22);
            m_lbSecondName.text = m_text.GetText(23);
            m_lbSecondCont.text = m_text.GetText(24);
            m_lbThirdName.text = m_text.GetText(25);
            m_lbThirdCont.text = m_text.GetText(26);
        }
        UpdateSelection();
	}


    /// <summary>
    /// Checks the box of the saved character and stores the working LEVEL and ITEM values under
    /// that character's prefix, so its progress survives the switch that OnSeletedCharacter makes.
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install selects the first
    /// character. Any exception, such as one from an unassigned widget, is swallowed by the empty
    /// catch, which also skips the unlock checks that follow.
    /// </summary>
    public void UpdateSelection()
    {
        int nSelect = PlayerPrefs.GetInt("SelectedCharacter");
        try
        {
            if (nSelect == 0)
            {
                m_cbFirst.isChecked = true;
                m_cbSecond.isChecked = false;
                m_cbThird.isChecked = false;

                PlayerPrefs.SetInt("JAESU_LEVEL", PlayerPrefs.GetInt("LEVEL"));
                PlayerPrefs.SetInt("JAESU_LEVEL_POINT", PlayerPrefs.GetInt("LEVEL_POINT"));
                PlayerPrefs.SetInt("JAESU_ITEM_ONE_LEVEL", PlayerPrefs.GetInt("ITEM_ONE_LEVEL"));
                PlayerPrefs.SetInt("JAESU_ITEM_TWO_LEVEL", PlayerPrefs.GetInt("ITEM_TWO_LEVEL"));
                PlayerPrefs.SetInt("JAESU_ITEM_THREE_LEVEL", PlayerPrefs.GetInt("ITEM_THREE_LEVEL"));
                PlayerPrefs.Save();
            }
            else if (nSelect == 1)
            {
                m_cbSecond.isChecked = true;
                m_cbFirst.isChecked = false;
                m_cbThird.isChecked = false;

                PlayerPrefs.SetInt("MAK_LEVEL", PlayerPrefs.GetInt("LEVEL"));
                PlayerPrefs.SetInt("MAK_LEVEL_POINT", PlayerPrefs.GetInt("LEVEL_POINT"));
                PlayerPrefs.SetInt("MAK_ITEM_ONE_LEVEL", PlayerPrefs.GetInt("ITEM_ONE_LEVEL"));
                PlayerPrefs.SetInt("MAK_ITEM_TWO_LEVEL", PlayerPrefs.GetInt("ITEM_TWO_LEVEL"));
                PlayerPrefs.SetInt("MAK_ITEM_THREE_LEVEL", PlayerPrefs.GetInt("ITEM_THREE_LEVEL"));
                PlayerPrefs.Save();
            }
            else if (nSelect == 2)
            {
                m_cbThird.isChecked = true;
                m_cbFirst.isChecked = false;
                m_cbSecond.isChecked = false;

                PlayerPrefs.SetInt("GRAND_LEVEL", PlayerPrefs.GetInt("LEVEL"));
                PlayerPrefs.SetInt("GRAND_LEVEL_POINT", PlayerPrefs.GetInt("LEVEL_POINT"));
                PlayerPrefs.SetInt("GRAND_ITEM_ONE_LEVEL", PlayerPrefs.GetInt("ITEM_ONE_LEVEL"));
                PlayerPrefs.SetInt("GRAND_ITEM_TWO_LEVEL", PlayerPrefs.GetInt("ITEM_TWO_LEVEL"));
                PlayerPrefs.SetInt("GRAND_ITEM_THREE_LEVEL", PlayerPrefs.GetInt("ITEM_THREE_LEVEL"));
                PlayerPrefs.Save();
            }

            // 100 is the value OnClickedBuy writes when the second character is bought. This check
            // reapplies each slot's unlocked state on every call.
            if (PlayerPrefs.GetInt("MakDungOpen") == 100)
            {
                m_sahSecond.Hide(false);
            }
            if (PlayerPrefs.GetInt("GrandOpen") == 100)
            {
                m_sahThird.Hide(false);
            }
        }
        catch
        { }
    }

    void Update()
    {

    }

    /// <summary>
    /// Saves the active character's progress before the panel opens, because choosing a character
    /// overwrites the working keys.
    /// </summary>
    void OnClickAddCharacter()
    {
        UpdateSelection();
        m_goCharacterSlot.animation.Play("characterSlotAnim");
        m_goBlackBG.animation.Play("ShowBlackBG");
    }

    /// <summary>
    /// Applies whichever box is checked: it swaps the material texture, records SelectedCharacter,
    /// then loads that character's prefixed keys into the working keys and saves. If no box is
    /// checked, only the hide animations and the event run.
    /// </summary>
    void OnSeletedCharacter()
    {
        if(m_cbFirst.isChecked == true)
        {
            m_mtJaesu.SetTexture("_MainTex", m_textureJaesu);
            PlayerPrefs.SetInt("SelectedCharacter", 0);

            // A character that has never been played has a missing level key that reads as 0, so
            // it starts at level 1. Its point and item keys are copied over as 0.
            if (PlayerPrefs.GetInt("JAESU_LEVEL") <= 0)
                PlayerPrefs.SetInt("JAESU_LEVEL", 1);

            PlayerPrefs.SetInt("LEVEL", PlayerPrefs.GetInt("JAESU_LEVEL"));
            PlayerPrefs.SetInt("LEVEL_POINT", PlayerPrefs.GetInt("JAESU_LEVEL_POINT"));
            PlayerPrefs.SetInt("ITEM_ONE_LEVEL", PlayerPrefs.GetInt("JAESU_ITEM_ONE_LEVEL"));
            PlayerPrefs.SetInt("ITEM_TWO_LEVEL", PlayerPrefs.GetInt("JAESU_ITEM_TWO_LEVEL"));
            PlayerPrefs.SetInt("ITEM_THREE_LEVEL", PlayerPrefs.GetInt("JAESU_ITEM_THREE_LEVEL"));
            PlayerPrefs.Save();
        }
        else if(m_cbSecond.isChecked == true)
        {
            m_mtJaesu.SetTexture("_MainTex", m_textureMak);
            PlayerPrefs.SetInt("SelectedCharacter", 1);

            if (PlayerPrefs.GetInt("MAK_LEVEL") <= 0)
                PlayerPrefs.SetInt("MAK_LEVEL", 1);

            PlayerPrefs.SetInt("LEVEL", PlayerPrefs.GetInt("MAK_LEVEL"));
            PlayerPrefs.SetInt("LEVEL_POINT", PlayerPrefs.GetInt("MAK_LEVEL_POINT"));
            PlayerPrefs.SetInt("ITEM_ONE_LEVEL", PlayerPrefs.GetInt("MAK_ITEM_ONE_LEVEL"));
            PlayerPrefs.SetInt("ITEM_TWO_LEVEL", PlayerPrefs.GetInt("MAK_ITEM_TWO_LEVEL"));
            PlayerPrefs.SetInt("ITEM_THREE_LEVEL", PlayerPrefs.GetInt("MAK_ITEM_THREE_LEVEL"));
            PlayerPrefs.Save();
        }
        else if (m_cbThird.isChecked == true)
        {
            m_mtJaesu.SetTexture("_MainTex", m_textureGrand);
            PlayerPrefs.SetInt("SelectedCharacter", 2);

            if (PlayerPrefs.GetInt("GRAND_LEVEL") <= 0)
                PlayerPrefs.SetInt("GRAND_LEVEL", 1);

            PlayerPrefs.SetInt("LEVEL", PlayerPrefs.GetInt("GRAND_LEVEL"));
            PlayerPrefs.SetInt("LEVEL_POINT", PlayerPrefs.GetInt("GRAND_LEVEL_POINT"));
            PlayerPrefs.SetInt("ITEM_ONE_LEVEL", PlayerPrefs.GetInt("GRAND_ITEM_ONE_LEVEL"));
            PlayerPrefs.SetInt("ITEM_TWO_LEVEL", PlayerPrefs.GetInt("GRAND_ITEM_TWO_LEVEL"));
            PlayerPrefs.SetInt("ITEM_THREE_LEVEL", PlayerPrefs.GetInt("GRAND_ITEM_THREE_LEVEL"));
            PlayerPrefs.Save();
        }

        m_goCharacterSlot.animation.Play("characterSlotAnimHide");
        m_goBlackBG.animation.Play("HideBlackBG");

        try
        {
            OnUpdateDataEvent();
        }
        catch
        { }
    }

    /// <summary>
    /// Only the unchecked case does anything: the box that is losing its check is kept in m_cbPre
    /// as the fallback for a failed purchase.
    /// </summary>
    void OnClickFirst()
    {
        if (m_cbFirst.isChecked == true)
        {
            
        }
        else
        {
            m_cbPre = m_cbFirst;
        }
    }

    /// <summary>
    /// When the second box becomes checked while still locked, this sets the price to 20 coins,
    /// builds the confirm text in the word order of the current language and opens the dialog. An
    /// unlocked box needs no action here.
    /// </summary>
    void OnClickSecond()
    {
        if(m_cbSecond.isChecked == true)
        {
            if (PlayerPrefs.GetInt("MakDungOpen") == 100)
            {
                
            }
            else
            {
                m_nBuyCoin = 20;
                // Korean puts the price before the name, while the others read
                // "<prefix><name> by <price> <unit>".
                if (CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
                {
                    m_lbAlertTitle.text = m_text.GetText(27) + m_nBuyCoin + m_text.GetText(28) + "\n" + m_text.GetText(23) + " " + m_text.GetText(29);
                }
                else
                {
                    m_lbAlertTitle.text = m_text.GetText(27) + m_text.GetText(23) + " by " +  m_nBuyCoin + " " + m_text.GetText(28);
                }

                m_goAlertDialog.animation.Play("pauseIn");
                
                // Moves the black background to z -280 while the dialog is open; OnClickedBuy and
                // OnClickedCancel put it back at -100.
                m_goBlackBG.transform.localPosition = new Vector3(m_goBlackBG.transform.localPosition.x, m_goBlackBG.transform.localPosition.y, -280f);
            }
        }
        else
        {
            m_cbPre = m_cbSecond;
        }
    }

    /// <summary>
    /// Follows the same flow as OnClickSecond for the third character, with a price of 30 coins and
    /// an unlock check against GrandOpen.
    /// </summary>
    void OnClickThird()
    {
        if (m_cbThird.isChecked == true)
        {
            if (PlayerPrefs.GetInt("GrandOpen") == 100)
            {
                
            }
            else
            {
                m_nBuyCoin = 30;
                if (CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
                {
                    m_lbAlertTitle.text = m_text.GetText(27) + m_nBuyCoin + m_text.GetText(28) + "\n" + m_text.GetText(25) + " " + m_text.GetText(29);
                }
                else
                {
                    m_lbAlertTitle.text = m_text.GetText(27) + m_text.GetText(25) + " by " + m_nBuyCoin + " " + m_text.GetText(28);
                }

                m_goAlertDialog.animation.Play("pauseIn");
                m_goBlackBG.transform.localPosition = new Vector3(m_goBlackBG.transform.localPosition.x, m_goBlackBG.transform.localPosition.y, -280f);
            }
        }
        else
        {
            m_cbPre = m_cbThird;
        }
    }

    /// <summary>
    /// Charges m_nBuyCoin when the stored COIN balance covers it. For example, 25 coins can buy the
    /// second character (20), leaving 5, but not the third (30). On success the checked box's
    /// unlock flag is set to 100. Otherwise the previous box is re-checked, the slot panel hides
    /// and the not-enough-coins dialog plays. Both paths close the confirm dialog and raise
    /// OnUpdateDataEvent.
    /// </summary>
    void OnClickedBuy()
    {
        if (PlayerPrefs.GetInt("COIN") >= m_nBuyCoin )
        {
            if (m_cbSecond.isChecked == true)
            {
                PlayerPrefs.SetInt("MakDungOpen", 100);
                m_sahSecond.Hide(false);
            }
            else if (m_cbThird.isChecked == true)
            {
                PlayerPrefs.SetInt("GrandOpen", 100);
                m_sahThird.Hide(false);
            }

            PlayerPrefs.SetInt("COIN", PlayerPrefs.GetInt("COIN") - m_nBuyCoin);
            PlayerPrefs.Save();

            m_goAlertDialog.animation.Play("pauseOut");
            m_goBlackBG.transform.localPosition = new Vector3(m_goBlackBG.transform.localPosition.x, m_goBlackBG.transform.localPosition.y, -100f);
        }
        else
        {
            m_cbPre.isChecked = true;

            m_goAlertDialog.animation.Play("pauseOut");
            m_goBlackBG.transform.localPosition = new Vector3(m_goBlackBG.transform.localPosition.x, m_goBlackBG.transform.localPosition.y, -100f);

            m_goCharacterSlot.animation.Play("characterSlotAnimHide");
            m_lbAlertNotCoinTitle.text = m_text.GetText(30);
            m_goAlertNotCoinDialog.animation.Play();
        }

        try
        {
            OnUpdateDataEvent();
        }
        catch
        { }
    }

    /// <summary>
    /// Backs out of the purchase by re-checking m_cbPre and closing the dialog; no coins or unlock
    /// flags change.
    /// </summary>
    void OnClickedCancel()
    {
        m_cbPre.isChecked = true;

        m_goAlertDialog.animation.Play("pauseOut");
        m_goBlackBG.transform.localPosition = new Vector3(m_goBlackBG.transform.localPosition.x, m_goBlackBG.transform.localPosition.y, -100f);
    }

    void OnMainCameraAnimEnd()
    {
        m_nguiAddCharacter.Show(true);
    }
}
