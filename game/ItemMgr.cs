/*
 * A six-slot shop panel that stores item state in PlayerPrefs. Slots 1–3 are upgradable items
 * whose 1-based levels pick a stat value that is written back as a float. Slots 4–6 are
 * consumables whose counts go up by one per purchase. Each slot needs two taps: the first selects
 * it and shows its description, and the second opens a confirm dialog. OnClickedBuy then spends
 * the "SSAINPEN" balance, or turns the dialog into a shortage notice whose next OK hands off to
 * OnBuySsainpenUpMethod. Item buttons disable the three bottom buttons while a dialog is open, and
 * every close path re-enables them.
 */
using UnityEngine;

public class ItemMgr : MonoBehaviour
{
    public NGUISound soundNormal;
    public NGUIText textMgr;

    /// <summary>
    /// OnClickedBuy calls these callbacks directly, with no null check, so they must be assigned
    /// before a purchase can succeed. Only OnUpdateServerData is wrapped in a try block.
    /// </summary>
    public UpdateServerDataDelegte OnUpdateServerData;
    public UseSsainpenDelegate OnUseSsainpenMethod;
    public ItemLevelUpDelegate OnItemLevelUpMethod;
    public BuySsainpenDelegate OnBuySsainpenUpMethod;
    public UILabel m_lbTitle;
    public UILabel m_lbContents;

    public UILabel m_lbItemOneLevel;
    public UILabel m_lbItemTwoLevel;
    public UILabel m_lbItemThreeLevel;
    public UILabel m_lbEtcItemOnePrice;
    public UILabel m_lbEtcItemTwoPrice;
    public UILabel m_lbEtcItemThreePrice;
    public UILabel m_lbEtcItemOneCount;
    public UILabel m_lbEtcItemTwoCount;
    public UILabel m_lbEtcItemThreeCount;

    /// <summary>
    /// Selection flags for the six slots, indexed 0–5. After any SetTrue call exactly one entry is
    /// true. An item click checks its own entry to tell a first tap, which selects, from a second
    /// tap, which opens the dialog.
    /// </summary>
    public bool[] m_bClicked = new bool[6];
    public UISlicedSprite m_itemOneBG;
    public UISlicedSprite m_itemTwoBG;
    public UISlicedSprite m_itemThreeBG;
    public UISlicedSprite m_itemFourBG;
    public UISlicedSprite m_itemFiveBG;
    public UISlicedSprite m_itemSixBG;

    public GameObject m_goAlertDialog;
    public GameObject m_goAlertFinishUpgradeDialog;
    public GameObject m_goBlackBG;
    public UILabel m_lbDialogTitle;

    /// <summary>
    /// Indexed by the current level, not level-1, so the entry at index L is the cost of going from
    /// level L to L+1. Index 0 is never read for an upgrade. m_nItemUpgradPrice serves slots 1 and
    /// 2, and the Feel array serves slot 3 only.
    /// </summary>
    public int[] m_nItemUpgradPrice;
    public int[] m_nItemUpgradPriceFeel;
    /// <summary>
    /// Fixed prices for the three consumable slots, in order. Index 0 belongs to slot 4.
    /// </summary>
    public int[] m_nEtcItemPrice;
    /// <summary>
    /// The 1-based slot (1–6) that the next OnClickedBuy acts on. It is set only when a confirm
    /// dialog opens. While it still holds -1, a buy matches no branch and falls into the shortage
    /// path.
    /// </summary>
    public int m_nClickedItemNum = -1;

    /// <summary>
    /// Stat value per level, read at index level-1. The array length is also the maximum level: at
    /// level == Length, the item click shows the finish-upgrade dialog instead of a price.
    /// </summary>
    public float[] m_fSightPoint;
    public float[] m_fAgilityPoint;
    public float[] m_fFeelPoint;

    public GameObject m_goBtAddCoin;
    public GameObject m_goBtAddSuhumpyo;
    public GameObject m_goBtAddSsainpen;

    /// <summary>
    /// True while the alert dialog is a purchase confirmation. A failed purchase sets it false, so
    /// the next OK on the same dialog leaves the shop instead of buying. Every item click resets it
    /// to true.
    /// </summary>
    private bool m_bDialogIsBuy = true;

    // Use this for initialization
    void Start()
    {
        // 전에 유저가 갖고 있던 아이템 Level 로드
        
        if (PlayerPrefs.GetInt("ITEM_ONE_LEVEL") == 0)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a first run gets level 1. This
            // keeps the level-1 indexes below from going negative.
            PlayerPrefs.SetInt("ITEM_ONE_LEVEL", 1);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.GetInt("ITEM_TWO_LEVEL") == 0)
        {
            PlayerPrefs.SetInt("ITEM_TWO_LEVEL", 1);
            PlayerPrefs.Save();
        }
        if (PlayerPrefs.GetInt("ITEM_THREE_LEVEL") == 0)
        {
            PlayerPrefs.SetInt("ITEM_THREE_LEVEL", 1);
            PlayerPrefs.Save();
        }

        // Slot 1 starts selected, with its description texts (0 and 6) shown. A first tap on slot
        // 1 therefore opens its dialog at once.
        SetTrue(0);
        m_lbTitle.text = textMgr.GetText(0);
        m_lbContents.text = textMgr.GetText(6);

        int nLevel = PlayerPrefs.GetInt("ITEM_ONE_LEVEL");
        m_lbItemOneLevel.text = "LV " + nLevel;

        nLevel = PlayerPrefs.GetInt("ITEM_TWO_LEVEL");
        m_lbItemTwoLevel.text = "LV " + nLevel;

        nLevel = PlayerPrefs.GetInt("ITEM_THREE_LEVEL");
        m_lbItemThreeLevel.text = "LV " + nLevel;

        m_lbEtcItemOnePrice.text = m_nEtcItemPrice[0].ToString();
        m_lbEtcItemTwoPrice.text = m_nEtcItemPrice[1].ToString();
        m_lbEtcItemThreePrice.text = m_nEtcItemPrice[2].ToString();

        // Counts come from PlayerPrefs and read 0 when never bought.
        m_lbEtcItemOneCount.text = PlayerPrefs.GetInt("ETC_ITEM_ONE").ToString();
        m_lbEtcItemTwoCount.text = PlayerPrefs.GetInt("ETC_ITEM_TWO").ToString();
        m_lbEtcItemThreeCount.text = PlayerPrefs.GetInt("ETC_ITEM_THREE").ToString();

        // This pushes each item's current stat into PlayerPrefs for other readers. For example,
        // ITEM_ONE_LEVEL = 3 stores m_fSightPoint[2] as SIGHT_ITEM. A stored level above the array
        // length would index past its end.
        PlayerPrefs.SetFloat("SIGHT_ITEM", m_fSightPoint[PlayerPrefs.GetInt("ITEM_ONE_LEVEL") - 1]);
        PlayerPrefs.SetFloat("AGILITY_ITEM", m_fAgilityPoint[PlayerPrefs.GetInt("ITEM_TWO_LEVEL") - 1]);
        PlayerPrefs.SetFloat("FEEL_ITEM", m_fFeelPoint[PlayerPrefs.GetInt("ITEM_THREE_LEVEL") - 1]);

        PlayerPrefs.Save();

        m_itemOneBG.spriteName = "item_sight_o";
    }

    // 상점 밑에 버튼을 비활성, 활성을 셋팅한다. Param : true Set Active true, flase Btn Active false
    void EnableBtn(bool bAble)
    {
        // This toggles m_bAble on the BelnoniaButton of the three bottom buttons. It is passed
        // false whenever a dialog opens and true on each close path, so those buttons cannot act
        // behind an open dialog.
        m_goBtAddCoin.GetComponent<BelnoniaButton>().m_bAble = bAble;
        m_goBtAddSuhumpyo.GetComponent<BelnoniaButton>().m_bAble = bAble;
        m_goBtAddSsainpen.GetComponent<BelnoniaButton>().m_bAble = bAble;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickedBuy()
    {
        // The confirm branch. It runs only while the dialog still offers a purchase, and it reads
        // the balance once into nTemp.
        if (m_bDialogIsBuy)
        {
            bool bIsBought = false;
            int nTemp = PlayerPrefs.GetInt("SSAINPEN");

            // Slots 1–3 follow the same steps: check the balance against the price for the current
            // level, save the reduced balance, notify through OnUseSsainpenMethod, then raise and
            // save the level and notify through OnItemLevelUpMethod. For example, with a balance
            // of 500, level 2 and a price[2] of 300, the result is a balance of 200 and level 3.
            if (m_nClickedItemNum == 1)
            {
                int nItemOneLevel = PlayerPrefs.GetInt("ITEM_ONE_LEVEL");

                // The level cap is checked in OnClickItemOne before this dialog opens, not here.
                // Here only the balance decides.
                if (nTemp >= m_nItemUpgradPrice[nItemOneLevel])
                {
                    nTemp -= m_nItemUpgradPrice[nItemOneLevel];

                    PlayerPrefs.SetInt("SSAINPEN", nTemp);
                    PlayerPrefs.Save();

                    // The balance is saved before this call, so listeners see the new value.
                    OnUseSsainpenMethod();

                    nItemOneLevel++;

                    m_lbItemOneLevel.text = "LV " + nItemOneLevel;

                    PlayerPrefs.SetInt("ITEM_ONE_LEVEL", nItemOneLevel);
                    PlayerPrefs.Save();

                    bIsBought = true;
                    // The new level is saved before the callback. The stat floats are rewritten
                    // later, by UpdateData in the success path below.
                    OnItemLevelUpMethod();
                }
                else
                {
                    bIsBought = false;
                }
            }
            else if (m_nClickedItemNum == 2)
            {
                int nItemTwoLevel = PlayerPrefs.GetInt("ITEM_TWO_LEVEL");

                if (nTemp >= m_nItemUpgradPrice[nItemTwoLevel])
                {
                    nTemp -= m_nItemUpgradPrice[nItemTwoLevel];

                    PlayerPrefs.SetInt("SSAINPEN", nTemp);
                    PlayerPrefs.Save();

                    OnUseSsainpenMethod();
                    nItemTwoLevel++;

                    m_lbItemTwoLevel.text = "LV " + nItemTwoLevel;

                    PlayerPrefs.SetInt("ITEM_TWO_LEVEL", nItemTwoLevel);
                    PlayerPrefs.Save();

                    bIsBought = true;
                    OnItemLevelUpMethod();
                }
                else
                {
                    bIsBought = false;
                }
            }
            else if (m_nClickedItemNum == 3)
            {
                int nItemThreeLevel = PlayerPrefs.GetInt("ITEM_THREE_LEVEL");

                // Slot 3 is priced from m_nItemUpgradPriceFeel, unlike slots 1 and 2.
                if (nTemp >= m_nItemUpgradPriceFeel[nItemThreeLevel])
                {
                    nTemp -= m_nItemUpgradPriceFeel[nItemThreeLevel];

                    PlayerPrefs.SetInt("SSAINPEN", nTemp);
                    PlayerPrefs.Save();

                    OnUseSsainpenMethod();
                    nItemThreeLevel++;

                    m_lbItemThreeLevel.text = "LV " + nItemThreeLevel;

                    PlayerPrefs.SetInt("ITEM_THREE_LEVEL", nItemThreeLevel);
                    PlayerPrefs.Save();

                    bIsBought = true;
                    OnItemLevelUpMethod();
                }
                else
                {
                    bIsBought = false;
                }
            }
            else if (m_nClickedItemNum == 4)
            {
                // Slots 4–6 have no level. A purchase takes the fixed price from m_nEtcItemPrice,
                // adds one to the stored count, and updates the count label.
                if (nTemp >= m_nEtcItemPrice[0])
                {
                    nTemp -= m_nEtcItemPrice[0];

                    PlayerPrefs.SetInt("SSAINPEN", nTemp);
                    PlayerPrefs.Save();

                    OnUseSsainpenMethod();

                    int nEtcItemCountOne = PlayerPrefs.GetInt("ETC_ITEM_ONE");
                    nEtcItemCountOne++;

                    m_lbEtcItemOneCount.text = nEtcItemCountOne.ToString();

                    PlayerPrefs.SetInt("ETC_ITEM_ONE", nEtcItemCountOne);
                    PlayerPrefs.Save();

                    bIsBought = true;
                }
                else
                {
                    bIsBought = false;
                }
            }
            else if (m_nClickedItemNum == 5)
            {
                if (nTemp >= m_nEtcItemPrice[1])
                {
                    nTemp -= m_nEtcItemPrice[1];

                    PlayerPrefs.SetInt("SSAINPEN", nTemp);
                    PlayerPrefs.Save();

                    OnUseSsainpenMethod();

                    int nEtcItemCountTwo = PlayerPrefs.GetInt("ETC_ITEM_TWO");
                    nEtcItemCountTwo++;

                    m_lbEtcItemTwoCount.text = nEtcItemCountTwo.ToString();

                    PlayerPrefs.SetInt("ETC_ITEM_TWO", nEtcItemCountTwo);
                    PlayerPrefs.Save();

                    bIsBought = true;
                }
                else
                {
                    bIsBought = false;
                }
            }
            else if (m_nClickedItemNum == 6)
            {
                if (nTemp >= m_nEtcItemPrice[2])
                {
                    nTemp -= m_nEtcItemPrice[2];

                    PlayerPrefs.SetInt("SSAINPEN", nTemp);
                    PlayerPrefs.Save();

                    OnUseSsainpenMethod();

                    int nEtcItemCountThree = PlayerPrefs.GetInt("ETC_ITEM_THREE");
                    nEtcItemCountThree++;

                    m_lbEtcItemThreeCount.text = nEtcItemCountThree.ToString();

                    PlayerPrefs.SetInt("ETC_ITEM_THREE", nEtcItemCountThree);
                    PlayerPrefs.Save();

                    bIsBought = true;
                }
                else
                {
                    bIsBought = false;
                }
            }

            // The dialog is always dismissed first. On a failed purchase it is played back in at
            // once with new text.
            m_goAlertDialog.animation.Play("pauseOut");

            // Shortage path. The dialog shows text 15, the black background stays up and the
            // buttons stay disabled. Clearing m_bDialogIsBuy makes the next OK take the else
            // branch below.
            if (bIsBought == false)
            {
                m_lbDialogTitle.text = textMgr.GetText(15);
                m_goAlertDialog.animation.Play("pauseIn");
                m_bDialogIsBuy = false;
            }
            else
            {
                // Success path. It hides the overlay and calls UpdateData, which rewrites the
                // level labels and the SIGHT/AGILITY/FEEL floats from the new levels. Then it
                // re-enables the buttons.
                m_goBlackBG.animation.Play("HideBlackBG");
                m_bDialogIsBuy = true;
                UpdateData();

                EnableBtn(true);
            }
        }
        else
        {
            // OK on the shortage notice. It closes everything and calls OnBuySsainpenUpMethod,
            // which the Korean comment says moves to the store.
            m_goAlertDialog.animation.Play("pauseOut");
            m_goBlackBG.animation.Play("HideBlackBG");

            EnableBtn(true);

            // 상점으로 이동한다.
            OnBuySsainpenUpMethod();
        }

        // This runs after both branches, whether or not anything was bought. Any exception the
        // callback throws, including one from an unassigned delegate, is caught and discarded.
        try
        {
            OnUpdateServerData(3);
        }
        catch
        {

        }
    }

    /// <summary>
    /// This closes the confirm or shortage dialog without buying. The balance, levels and
    /// m_nClickedItemNum are left unchanged.
    /// </summary>
    public void OnClickedCancel()
    {
        m_goAlertDialog.animation.Play("pauseOut");
        m_goBlackBG.animation.Play("HideBlackBG");

        EnableBtn(true);
    }

    /// <summary>
    /// This dismisses the max-level notice that the slot 1–3 clicks show.
    /// </summary>
    public void OnClickedOkFinishUpgrade()
    {
        m_goAlertFinishUpgradeDialog.animation.Play("pauseOut");
        m_goBlackBG.animation.Play("HideBlackBG");

        EnableBtn(true);
    }

    public void OnClickItemOne()
    {
        int nItemOneLevel = PlayerPrefs.GetInt("ITEM_ONE_LEVEL");
        // Any click on this slot turns the shared dialog back into a purchase confirmation.
        m_bDialogIsBuy = true;
        // 클릭을 하고 있지 않은 상태이면
        if (m_bClicked[0] == false)
        {
            // First tap: play the click sound, show texts 0 and 6, and make slot 1 the only
            // selected slot. Nothing is bought yet.
            soundNormal.Play(0, 6, false, false, 1f, 1f);

            m_lbTitle.text = textMgr.GetText(0);
            m_lbContents.text = textMgr.GetText(6);

            SetTrue(0);
        }
        else
        {
            // Second tap: while the level is below m_fSightPoint.Length, the confirm dialog shows
            // the price at index level. Once the level reaches the length (for example 5 with 5
            // entries), the finish dialog opens instead and m_nClickedItemNum keeps its previous
            // value.
            if (nItemOneLevel < m_fSightPoint.Length)
            {
                if (CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
                {
                    // Both language branches build the same text: text 12, the upgrade price, then
                    // text 13.
                    m_lbDialogTitle.text = textMgr.GetText(12) + " " +
                        m_nItemUpgradPrice[nItemOneLevel].ToString() + " " + textMgr.GetText(13);
                }
                else
                {
                    m_lbDialogTitle.text = textMgr.GetText(12) + " " +
                        m_nItemUpgradPrice[nItemOneLevel].ToString() + " " + textMgr.GetText(13);
                }

                m_goAlertDialog.animation.Play("pauseIn");
                m_goBlackBG.animation.Play("ShowBlackBG");

                EnableBtn(false);

                // This records the slot for OnClickedBuy, which reads it when OK is pressed.
                m_nClickedItemNum = 1;
            }
            else
            {
                m_goAlertFinishUpgradeDialog.animation.Play("pauseIn");
                m_goBlackBG.animation.Play("ShowBlackBG");

                EnableBtn(false);
            }
        }
    }

    /// <summary>
    /// This follows the OnClickItemOne pattern for slot 2. It selects with texts 1 and 7, caps the
    /// level at m_fAgilityPoint.Length, and uses m_nItemUpgradPrice.
    /// </summary>
    public void OnClickItemTwo()
    {
        int nItemTwoLevel = PlayerPrefs.GetInt("ITEM_TWO_LEVEL");
        m_bDialogIsBuy = true;
        // 클릭을 하고 있지 않은 상태이면
        if (m_bClicked[1] == false)
        {
            soundNormal.Play(0, 6, false, false, 1f, 1f);

            m_lbTitle.text = textMgr.GetText(1);
            m_lbContents.text = textMgr.GetText(7);
            SetTrue(1);
        }
        else
        {
            if (nItemTwoLevel < m_fAgilityPoint.Length)
            {
                if (CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
                {
                    m_lbDialogTitle.text = textMgr.GetText(12) + " " +
                        m_nItemUpgradPrice[nItemTwoLevel].ToString() + " " + textMgr.GetText(13);
                }
                else
                {
                    m_lbDialogTitle.text = textMgr.GetText(12) + " " +
                        m_nItemUpgradPrice[nItemTwoLevel].ToString() + " " + textMgr.GetText(13);
                }

                m_goAlertDialog.animation.Play("pauseIn");
                m_goBlackBG.animation.Play("ShowBlackBG");

                EnableBtn(false);

                m_nClickedItemNum = 2;
            }
            else
            {
                m_goAlertFinishUpgradeDialog.animation.Play("pauseIn");
                m_goBlackBG.animation.Play("ShowBlackBG");

                EnableBtn(false);
            }
        }
    }

    /// <summary>
    /// This follows the same pattern for slot 3. It selects with texts 2 and 8, caps the level at
    /// m_fFeelPoint.Length, and prices from m_nItemUpgradPriceFeel.
    /// </summary>
    public void OnClickItemThree()
    {
        int nItemThreeLevel = PlayerPrefs.GetInt("ITEM_THREE_LEVEL");
        m_bDialogIsBuy = true;

        // 클릭을 하고 있지 않은 상태이면
        if (m_bClicked[2] == false)
        {
            soundNormal.Play(0, 6, false, false, 1f, 1f);

            m_lbTitle.text = textMgr.GetText(2);
            m_lbContents.text = textMgr.GetText(8);

            SetTrue(2);
        }
        else
        {
            if (nItemThreeLevel < m_fFeelPoint.Length)
            {
                if (CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
                {
                    m_lbDialogTitle.text = textMgr.GetText(12) + " " +
                        m_nItemUpgradPriceFeel[nItemThreeLevel].ToString() + " " + textMgr.GetText(13);
                }
                else
                {
                    m_lbDialogTitle.text = textMgr.GetText(12) + " " +
                        m_nItemUpgradPriceFeel[nItemThreeLevel].ToString() + " " + textMgr.GetText(13);
                }

                m_goAlertDialog.animation.Play("pauseIn");
                m_goBlackBG.animation.Play("ShowBlackBG");

                EnableBtn(false);

                m_nClickedItemNum = 3;
            }
            else
            {
                m_goAlertFinishUpgradeDialog.animation.Play("pauseIn");
                m_goBlackBG.animation.Play("ShowBlackBG");

                EnableBtn(false);
            }
        }
    }

    /// <summary>
    /// Consumable slot 4. The pattern has no level cap, so a second tap always opens the confirm
    /// dialog at the m_nEtcItemPrice[0] price.
    /// </summary>
    public void OnClickItemFour()
    {
        m_bDialogIsBuy = true;
        // 클릭을 하고 있지 않은 상태이면
        if (m_bClicked[3] == false)
        {
            soundNormal.Play(0, 6, false, false, 1f, 1f);

            m_lbTitle.text = textMgr.GetText(3);
            m_lbContents.text = textMgr.GetText(9);
            SetTrue(3);
        }
        else
        {
            // Korean text puts text 12 before the price. Other languages use text 27 followed by
            // the literal "item by ". Both end with text 14 rather than the 13 used for upgrades.
            if (CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
            {
                m_lbDialogTitle.text = textMgr.GetText(12) + " " +
                        m_nEtcItemPrice[0].ToString() + " " + textMgr.GetText(14);
            }

            else
            {
                m_lbDialogTitle.text = textMgr.GetText(27) + "item by " +
                        m_nEtcItemPrice[0].ToString() + " " + textMgr.GetText(14);
            }

            m_goAlertDialog.animation.Play("pauseIn");
            m_goBlackBG.animation.Play("ShowBlackBG");

            EnableBtn(false);

            m_nClickedItemNum = 4;
        }
    }

    /// <summary>
    /// This matches OnClickItemFour for slot 5, with texts 4 and 10 and m_nEtcItemPrice[1].
    /// </summary>
    public void OnClickItemFive()
    {
        m_bDialogIsBuy = true;
        // 클릭을 하고 있지 않은 상태이면
        if (m_bClicked[4] == false)
        {
            soundNormal.Play(0, 6, false, false, 1f, 1f);

            m_lbTitle.text = textMgr.GetText(4);
            m_lbContents.text = textMgr.GetText(10);

            SetTrue(4);
        }
        else
        {
            if (CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
            {
                m_lbDialogTitle.text = textMgr.GetText(12) + " " +
                        m_nEtcItemPrice[1].ToString() + " " + textMgr.GetText(14);
            }

            else
            {
                m_lbDialogTitle.text = textMgr.GetText(27) + "item by " +
                        m_nEtcItemPrice[1].ToString() + " " + textMgr.GetText(14);
            }
            m_goAlertDialog.animation.Play("pauseIn");
            m_goBlackBG.animation.Play("ShowBlackBG");

            EnableBtn(false);

            m_nClickedItemNum = 5;
        }
    }

    /// <summary>
    /// This matches OnClickItemFour for slot 6, with texts 5 and 11 and m_nEtcItemPrice[2].
    /// </summary>
    public void OnClickItemSix()
    {
        m_bDialogIsBuy = true;
        // 클릭을 하고 있지 않은 상태이면
        if (m_bClicked[5] == false)
        {
            soundNormal.Play(0, 6, false, false, 1f, 1f);
            m_lbTitle.text = textMgr.GetText(5);
            m_lbContents.text = textMgr.GetText(11);

            SetTrue(5);
        }
        else
        {
            if (CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
            {
                m_lbDialogTitle.text = textMgr.GetText(12) + " " +
                        m_nEtcItemPrice[2].ToString() + " " + textMgr.GetText(14);
            }

            else
            {
                m_lbDialogTitle.text = textMgr.GetText(27) + "item by " +
                        m_nEtcItemPrice[2].ToString() + " " + textMgr.GetText(14);
            }
            m_goAlertDialog.animation.Play("pauseIn");
            m_goBlackBG.animation.Play("ShowBlackBG");

            EnableBtn(false);

            m_nClickedItemNum = 6;
        }
    }

    /// <summary>
    /// This repeats Start's level defaulting, label refresh and stat-float writes, but leaves the
    /// consumable labels alone. OnClickedBuy calls it after a successful purchase, and it is public
    /// so it can be called after levels change elsewhere.
    /// </summary>
    public void UpdateData()
    {
        if (PlayerPrefs.GetInt("ITEM_ONE_LEVEL") == 0)
        {
            PlayerPrefs.SetInt("ITEM_ONE_LEVEL", 1);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.GetInt("ITEM_TWO_LEVEL") == 0)
        {
            PlayerPrefs.SetInt("ITEM_TWO_LEVEL", 1);
            PlayerPrefs.Save();
        }
        if (PlayerPrefs.GetInt("ITEM_THREE_LEVEL") == 0)
        {
            PlayerPrefs.SetInt("ITEM_THREE_LEVEL", 1);
            PlayerPrefs.Save();
        }

        int nLevel = PlayerPrefs.GetInt("ITEM_ONE_LEVEL");
        m_lbItemOneLevel.text = "LV " + nLevel;

        nLevel = PlayerPrefs.GetInt("ITEM_TWO_LEVEL");
        m_lbItemTwoLevel.text = "LV " + nLevel;

        nLevel = PlayerPrefs.GetInt("ITEM_THREE_LEVEL");
        m_lbItemThreeLevel.text = "LV " + nLevel;

        PlayerPrefs.SetFloat("SIGHT_ITEM", m_fSightPoint[PlayerPrefs.GetInt("ITEM_ONE_LEVEL") - 1]);
        PlayerPrefs.SetFloat("AGILITY_ITEM", m_fAgilityPoint[PlayerPrefs.GetInt("ITEM_TWO_LEVEL") - 1]);
        PlayerPrefs.SetFloat("FEEL_ITEM", m_fFeelPoint[PlayerPrefs.GetInt("ITEM_THREE_LEVEL") - 1]);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// This only reads the three consumable counts into their labels. Unlike UpdateData, it writes
    /// nothing back to PlayerPrefs.
    /// </summary>
    public void UpdateEtcItem()
    {
        int nCount = PlayerPrefs.GetInt("ETC_ITEM_ONE");
        m_lbEtcItemOneCount.text = nCount.ToString();

        nCount = PlayerPrefs.GetInt("ETC_ITEM_TWO");
        m_lbEtcItemTwoCount.text = nCount.ToString();

        nCount = PlayerPrefs.GetInt("ETC_ITEM_THREE");
        m_lbEtcItemThreeCount.text = nCount.ToString();
    }

    /// <summary>
    /// This walks all six slots. The matching index gets its flag set and the sprite with the "_o"
    /// suffix, and every other slot is cleared to its plain sprite. An nNum outside 0–5 clears all
    /// six.
    /// </summary>
    void SetTrue(int nNum)
    {
        for (int i = 0; i < 6; i++)
        {
            if (i == nNum)
            {
                m_bClicked[i] = true;

                if (i == 0)
                {
                    m_itemOneBG.spriteName = "item_sight_o";
                }
                else if (i == 1)
                {
                    m_itemTwoBG.spriteName = "item_agility_o";
                }
                else if (i == 2)
                {
                    m_itemThreeBG.spriteName = "item_chok_o";
                }

                else if (i == 3)
                {
                    m_itemFourBG.spriteName = "item_money_o";
                }
                else if (i == 4)
                {
                    m_itemFiveBG.spriteName = "item_barri_o";
                }
                else if (i == 5)
                {
                    m_itemSixBG.spriteName = "item_none_o";
                }
            }
            else
            {
                m_bClicked[i] = false;

                if (i == 0)
                {
                    m_itemOneBG.spriteName = "item_sight";
                }
                else if (i == 1)
                {
                    m_itemTwoBG.spriteName = "item_agility";
                }
                else if (i == 2)
                {
                    m_itemThreeBG.spriteName = "item_chok";
                }

                else if (i == 3)
                {
                    m_itemFourBG.spriteName = "item_money";
                }
                else if (i == 4)
                {
                    m_itemFiveBG.spriteName = "item_barri";
                }
                else if (i == 5)
                {
                    m_itemSixBG.spriteName = "item_none";
                }
            }
        }
    }

}
