/*
 * Runs an in-game shop that sells four tiers each of coins, Ssainpen and Suhumpyo. Each OnBuy
 * handler fills the confirmation label and stores the chosen item type, tier and price in private
 * fields. It then shows the confirm popup and locks the three add buttons. OnClickedBuy or
 * OnClickedCancel reads those fields and unlocks the buttons. Coin tiers go through InAppPayment
 * and are credited later in OnBillingResult, while Ssainpen and Suhumpyo are paid at once from the
 * COIN value in PlayerPrefs.
 */
using UnityEngine;

public class MarketMgr : MonoBehaviour 
{
	public NGUIText m_text = null;

	public GameObject m_goAlertMarket = null;

	public GameObject m_goBlackBG = null;

	public GameObject m_goAlertDialog = null;
	public UILabel m_lbDialogTitle = null;
	public UILabel m_lbRealyBuy = null;

	public delegate void buyCoinDelegate();
	/// <summary>
	/// Raised by OnClickedBuyCoin after the not-enough-coins dialog closes; it is invoked directly,
	/// so a handler must be assigned before that dialog can be confirmed.
	/// </summary>
	public buyCoinDelegate OnBuyCoinEvent = null;

	public delegate void updateDataDelegate();
	/// <summary>
	/// Invoked directly at the end of every OnClickedBuy and after a successful billing result, so
	/// it must be assigned before either can run.
	/// </summary>
	public updateDataDelegate OnUpdateDataEvent = null;
	
	/// <summary>
	/// Coin cost of the selected Ssainpen or Suhumpyo tier, checked against COIN in OnClickedBuy;
	/// the coin handlers leave it unchanged.
	/// </summary>
	private float m_fPrice = 0.0f;
	private PAY_TYPE m_payType;
	/// <summary>
	/// Chooses the branch taken in OnClickedBuy.
	/// </summary>
	private PAY_ITEM_TYPE m_payItemType;

	/// <summary>
	/// Per-tier tables indexed 0 to 3 by m_nBuyNum; the handlers read index 3, so each array needs
	/// at least four entries. Ssainpen and Suhumpyo prices are in coins.
	/// </summary>
	public float[]	m_fSsainpenPrice	= null;
	public float[]	m_fSuhumpyoPrice	= null;
	public int[]	m_nCoinCount	= null;

	public int[] m_nSsainpenCount	= null;
	public int[] m_nSuhumpyoCount	= null;

	public GameObject	m_goBtAddCoin		= null;
	public GameObject	m_goBtAddSuhumpyo	= null;
	public GameObject	m_goBtAddSsainpen	= null;

	public UILabel		m_lbItemOne			= null;
	public UILabel		m_lbItemTwo			= null;
	public UILabel		m_lbItemThree		= null;
	public UILabel		m_lbItemFour		= null;

	public InAppPayment m_inAppPayment = null;

	/// <summary>
	/// Tier index 0 to 3 of the last opened confirmation, and -1 before any. OnBillingResult reads
	/// it when the store replies, so it credits whichever tier was selected last.
	/// </summary>
	private int m_nBuyNum = -1;
	/// <summary>
	/// Set only by the coin handlers and mapped to a product id in OnClickedBuy.
	/// </summary>
	private int m_nCoinPayType = -1;
	void Start()
	{
		// TStore gets fixed label text here, and SetPrice writes the same text again.
		if(CommonStaticData.STORE_TYPE == StoreType.TStore)
		{
			m_lbItemOne.text = "1,000";
			m_lbItemTwo.text = "2,000";
			m_lbItemThree.text = "5,000";
			m_lbItemFour.text = "10,000";
		}
		else if(CommonStaticData.STORE_TYPE == StoreType.Apple)
		{
		}
		else if(CommonStaticData.STORE_TYPE == StoreType.PlayStore)
		{
		}

		// Callbacks are registered before GetBillingInfo so that its reply reaches SetPrice and
		// later payments reach OnBillingResult.
		m_inAppPayment.OnBillingResult = OnBillingResult;
		m_inAppPayment.OnGetBillingInfo = SetPrice;
		m_inAppPayment.GetBillingInfo(string.Empty);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Called with false whenever a popup opens and with true when it closes, so the three add
	/// buttons cannot start a second purchase while a popup is shown.
	/// </summary>
	void EnableBtn(bool bAble)
	{
		m_goBtAddCoin.GetComponent <BelnoniaButton>().m_bAble = bAble;
		m_goBtAddSuhumpyo.GetComponent <BelnoniaButton>().m_bAble = bAble;
		m_goBtAddSsainpen.GetComponent <BelnoniaButton>().m_bAble = bAble;
	}

	void OnBuyCoinOne()
	{
		Debug.Log("Coin_1");

		// Korean text pieces are joined with no spaces, while other languages insert " " and " by
		// ". The price shown is the store text that SetPrice put in m_lbItemOne.
		if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nCoinCount[0] +	
				m_text.GetText(38) + m_lbItemOne.text + m_text.GetText(39);
		}
		else
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nCoinCount[0] + " " + 
				m_text.GetText(38) + " by " + m_lbItemOne.text + m_text.GetText(39);
		}
		m_payType = PAY_TYPE.USD;
		m_payItemType = PAY_ITEM_TYPE.COIN;
		// The coin tier is stored twice: m_nBuyNum picks the credit amount in OnBillingResult, and
		// m_nCoinPayType picks the product id.
		m_nBuyNum = 0;
		m_nCoinPayType = 0;
		m_goAlertMarket.animation.Play("pauseIn");
		m_goBlackBG.animation.Play("ShowBlackBG");

		EnableBtn(false);
	}
	
	/// <summary>
	/// Same flow as OnBuyCoinOne, for tier 1 and m_lbItemTwo.
	/// </summary>
	void OnBuyCoinTwo()
	{
		Debug.Log("Coin_2");

		if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nCoinCount[1] +	
				m_text.GetText(38) + m_lbItemTwo.text + m_text.GetText(39);
		}
		else
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nCoinCount[1] + " " + 
				m_text.GetText(38) + " by " + m_lbItemTwo.text + m_text.GetText(39);
		}
		m_payType = PAY_TYPE.USD;
		m_payItemType = PAY_ITEM_TYPE.COIN;
		m_nBuyNum = 1;
		m_nCoinPayType = 1;
		m_goAlertMarket.animation.Play("pauseIn");
		m_goBlackBG.animation.Play("ShowBlackBG");

		EnableBtn(false);
	}
	
	/// <summary>
	/// Same flow as OnBuyCoinOne, for tier 2 and m_lbItemThree.
	/// </summary>
	void OnBuyCoinThree()
	{
		Debug.Log("Coin_3");

		if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nCoinCount[2] +	
				m_text.GetText(38) + m_lbItemThree.text + m_text.GetText(39);
		}
		else
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nCoinCount[2] + " " + 
				m_text.GetText(38) + " by " + m_lbItemThree.text + m_text.GetText(39);
		}
		m_payType = PAY_TYPE.USD;
		m_payItemType = PAY_ITEM_TYPE.COIN;
		m_nBuyNum = 2;
		m_nCoinPayType = 2;
		m_goAlertMarket.animation.Play("pauseIn");
		m_goBlackBG.animation.Play("ShowBlackBG");

		EnableBtn(false);
	}
	
	/// <summary>
	/// Same flow as OnBuyCoinOne, for tier 3 and m_lbItemFour.
	/// </summary>
	void OnBuyCoinFour()
	{	
		Debug.Log("Coin_4");

		if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nCoinCount[3] +	
				m_text.GetText(38) + m_lbItemFour.text + m_text.GetText(39);
		}
		else
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nCoinCount[3] + " " + 
				m_text.GetText(38) + " by " + m_lbItemFour.text + m_text.GetText(39);
		}
		m_payType = PAY_TYPE.USD;
		m_payItemType = PAY_ITEM_TYPE.COIN;
		m_nBuyNum = 3;
		m_nCoinPayType = 3;
		m_goAlertMarket.animation.Play("pauseIn");
		m_goBlackBG.animation.Play("ShowBlackBG");
		EnableBtn(false);
	}
	
	void OnBuySsainpenOne()
	{
		Debug.Log("Ssainpen_1");
		
		// Korean text shows only the count, while other languages also show the coin price from
		// m_fSsainpenPrice.
		if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
		{
			m_lbRealyBuy.text = m_text.GetText(12) + m_nSsainpenCount[0] + 
				m_text.GetText(38)+" "+ m_text.GetText(18);
		}
		else
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nSsainpenCount[0] + " " 
				+ m_text.GetText(13) +" by "+ m_fSsainpenPrice[0]+" "+ m_text.GetText(28);
		}
		m_payType = PAY_TYPE.COIN;
		m_payItemType = PAY_ITEM_TYPE.SSAINPEN;
		m_nBuyNum = 0;
		// The price is copied so that OnClickedBuy can test affordability; m_nCoinPayType keeps
		// its earlier value because only coin purchases use it.
		m_fPrice = m_fSsainpenPrice[0];
		
		m_goAlertMarket.animation.Play("pauseIn");
		m_goBlackBG.animation.Play("ShowBlackBG");	
		EnableBtn(false);
	}
	
	/// <summary>
	/// Same flow as OnBuySsainpenOne, for tier 1.
	/// </summary>
	void OnBuySsainpenTwo()
	{
		Debug.Log("Ssainpen_2");

		if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
		{
			m_lbRealyBuy.text = m_text.GetText(12) + m_nSsainpenCount[1] +	 
				 m_text.GetText(38)+" "+ m_text.GetText(18);

		}
		else
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nSsainpenCount[1] + " " + m_text.GetText(13) 
				+ " by "+ m_fSsainpenPrice[1] +" "+ m_text.GetText(28);
		}
		m_payType = PAY_TYPE.COIN;
		m_payItemType = PAY_ITEM_TYPE.SSAINPEN;
		m_nBuyNum = 1;
		m_fPrice = m_fSsainpenPrice[1];
		
		m_goAlertMarket.animation.Play("pauseIn");
		m_goBlackBG.animation.Play("ShowBlackBG");	
		EnableBtn(false);
	}

	/// <summary>
	/// Same flow as OnBuySsainpenOne, for tier 2.
	/// </summary>
	void OnBuySsainpenThree()
	{
		Debug.Log("Ssainpen_3");

		if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
		{
			m_lbRealyBuy.text = m_text.GetText(12) + m_nSsainpenCount[2] +	 
				m_text.GetText(38)+" "+ m_text.GetText(18);

		}
		else
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nSsainpenCount[2] + " " + m_text.GetText(13)
				+ " by "+ m_fSsainpenPrice[2] +" "+ m_text.GetText(28);
		}
		m_payType = PAY_TYPE.COIN;
		m_payItemType = PAY_ITEM_TYPE.SSAINPEN;
		m_nBuyNum = 2;
		
		m_fPrice = m_fSsainpenPrice[2];
		
		m_goAlertMarket.animation.Play("pauseIn");
		m_goBlackBG.animation.Play("ShowBlackBG");	
		EnableBtn(false);
	}

	/// <summary>
	/// Same flow as OnBuySsainpenOne, for tier 3.
	/// </summary>
	void OnBuySsainpenFour()
	{
		Debug.Log("Ssainpen_4");
		
		if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
		{
			m_lbRealyBuy.text = m_text.GetText(12) + m_nSsainpenCount[3] +	 
				m_text.GetText(38)+" "+ m_text.GetText(18);
			
		}
		else
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nSsainpenCount[3] + " " + m_text.GetText(13) 
				+ " by "+ m_fSsainpenPrice[3] +" "+ m_text.GetText(28);
		}
		m_payType = PAY_TYPE.COIN;
		m_payItemType = PAY_ITEM_TYPE.SSAINPEN;
		m_nBuyNum = 3;
		
		m_fPrice = m_fSsainpenPrice[3];
		
		m_goAlertMarket.animation.Play("pauseIn");
		m_goBlackBG.animation.Play("ShowBlackBG");	
		EnableBtn(false);
	}

	/// <summary>
	/// Mirrors the Ssainpen handlers but uses the Suhumpyo count and price tables and text 40 for
	/// the item name.
	/// </summary>
	void OnBuySuhumpyoOne()
	{
		Debug.Log("Suhumpyo_1");
		
		if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
		{
			m_lbRealyBuy.text = m_text.GetText(40) + m_nSuhumpyoCount[0] + 
				m_text.GetText(38)+" "+ m_text.GetText(18);

		}
		else
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nSuhumpyoCount[0] + " " + m_text.GetText(40) 
				+" by "+ m_fSuhumpyoPrice[0]+" "+ m_text.GetText(28);
		}
		m_payType = PAY_TYPE.COIN;
		m_payItemType = PAY_ITEM_TYPE.SUHUMPYO;
		m_nBuyNum = 0;

		m_fPrice = m_fSuhumpyoPrice[0];
		
		m_goAlertMarket.animation.Play("pauseIn");
		m_goBlackBG.animation.Play("ShowBlackBG");	
		EnableBtn(false);
	}
	
	/// <summary>
	/// Same flow as OnBuySuhumpyoOne, for tier 1.
	/// </summary>
	void OnBuySuhumpyoTwo()
	{
		Debug.Log("Suhumpyo_2");
		
		if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
		{
			m_lbRealyBuy.text = m_text.GetText(40) + m_nSuhumpyoCount[1] + 
					m_text.GetText(38)+" "+ m_text.GetText(18);
			
		}
		else
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nSuhumpyoCount[1] + " " + m_text.GetText(40) 
				+" by "+ m_fSuhumpyoPrice[1]+" "+ m_text.GetText(28);
		}
		m_payType = PAY_TYPE.COIN;
		m_payItemType = PAY_ITEM_TYPE.SUHUMPYO;
		m_nBuyNum = 1;
		m_fPrice = m_fSuhumpyoPrice[1];
		
		m_goAlertMarket.animation.Play("pauseIn");
		m_goBlackBG.animation.Play("ShowBlackBG");	
		EnableBtn(false);
	}
	
	/// <summary>
	/// Same flow as OnBuySuhumpyoOne, for tier 2.
	/// </summary>
	void OnBuySuhumpyoThree()
	{
		Debug.Log("Suhumpyo_3");
		
		if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
		{
			m_lbRealyBuy.text = m_text.GetText(40) + m_nSuhumpyoCount[2] +	
				m_text.GetText(38)+" "+ m_text.GetText(18);
		}
		else
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nSuhumpyoCount[2] + " " + m_text.GetText(40) 
				+" by "+ m_fSuhumpyoPrice[2]+" "+ m_text.GetText(28);
		}
		m_payType = PAY_TYPE.COIN;
		m_payItemType = PAY_ITEM_TYPE.SUHUMPYO;
		m_nBuyNum = 2;
		m_fPrice = m_fSuhumpyoPrice[2];
		
		m_goAlertMarket.animation.Play("pauseIn");
		m_goBlackBG.animation.Play("ShowBlackBG");	
		EnableBtn(false);
	}
	
	/// <summary>
	/// Same flow as OnBuySuhumpyoOne, for tier 3.
	/// </summary>
	void OnBuySuhumpyoFour()
	{
		Debug.Log("Suhumpyo_4");
		
		if(CommonStaticData.LANGUAGE_TYPE == LanguageType.Korean)
		{
			m_lbRealyBuy.text = m_text.GetText(40) + m_nSuhumpyoCount[3] +	 
				m_text.GetText(38)+" "+ m_text.GetText(18);
		}
		else
		{
			m_lbRealyBuy.text = m_text.GetText(27) + m_nSuhumpyoCount[3] + " " + m_text.GetText(40) 
				+" by "+ m_fSuhumpyoPrice[3]+" "+ m_text.GetText(28);
		}
		m_payType = PAY_TYPE.COIN;
		m_payItemType = PAY_ITEM_TYPE.SUHUMPYO;
		m_nBuyNum = 3;
		m_fPrice = m_fSuhumpyoPrice[3];
		
		m_goAlertMarket.animation.Play("pauseIn");
		m_goBlackBG.animation.Play("ShowBlackBG");	
		EnableBtn(false);
	}
	
	void OnClickedBuy()
	{
		// The confirm popup closes and the buttons unlock before the purchase branch runs. The
		// not-enough-coins path below locks them again.
		m_goAlertMarket.animation.Play("pauseOut");
		m_goBlackBG.animation.Play("HideBlackBG");	
		EnableBtn(true);

		// Read once and used by both coin-spending branches.
		int nMoney = PlayerPrefs.GetInt("COIN");
		
		if(m_payItemType == PAY_ITEM_TYPE.COIN)
		{
			string productId = string.Empty;
			// For TStore and PlayStore, tier n maps to product id "n", so tier 2 sends "2". Other
			// store types keep the initial value.
			if(m_nCoinPayType == 0)
			{
				if(CommonStaticData.STORE_TYPE == StoreType.TStore)
				{
					productId = "0";
				}
				else if(CommonStaticData.STORE_TYPE == StoreType.PlayStore)
				{
					productId = "0";
				}
			}
			else if(m_nCoinPayType == 1)
			{
				if(CommonStaticData.STORE_TYPE == StoreType.TStore)
				{
					productId = "1";
				}
				else if(CommonStaticData.STORE_TYPE == StoreType.PlayStore)
				{
					productId = "1";
				}
			}
			else if(m_nCoinPayType == 2)
			{
				if(CommonStaticData.STORE_TYPE == StoreType.TStore)
				{
					productId = "2";
				}
				else if(CommonStaticData.STORE_TYPE == StoreType.PlayStore)
				{
					productId = "2";
				}
			}
			else if(m_nCoinPayType == 3)
			{
				if(CommonStaticData.STORE_TYPE == StoreType.TStore)
				{
					productId = "3";
				}
				else if(CommonStaticData.STORE_TYPE == StoreType.PlayStore)
				{
					productId = "3";
				}
			}
			// Only starts the payment; the coins are added later in OnBillingResult.
			m_inAppPayment.CallPayment(productId, "inapp");
		}
		else if(m_payItemType == PAY_ITEM_TYPE.SSAINPEN)
		{
			// Compares the int coin balance with the float price. For example, COIN 120 and price
			// 100 passes: SSAINPEN grows by m_nSsainpenCount[n] and COIN becomes (int)(120 - 100)
			// = 20. The cast truncates any fractional price toward zero.
			if(nMoney >= m_fPrice)
			{
				Debug.Log("?? ????");
				int nSsainpenCount = PlayerPrefs.GetInt("SSAINPEN");
				PlayerPrefs.SetInt("SSAINPEN", nSsainpenCount + m_nSsainpenCount[m_nBuyNum]);
				PlayerPrefs.SetInt("COIN", (int)(nMoney - m_fSsainpenPrice[m_nBuyNum]));
			}
			else
			{
				// Shows the second dialog, whose buttons lead to OnClickedBuyCoin or
				// OnClickedCancelBuyCoin.
				m_lbDialogTitle.text = m_text.GetText(30);
				m_goAlertDialog.animation.Play("pauseIn");
				m_goBlackBG.animation.Play("ShowBlackBG");
				EnableBtn(false);
			}
		}
		else if(m_payItemType == PAY_ITEM_TYPE.SUHUMPYO)
		{			
			if(nMoney >= m_fPrice)
			{
				Debug.Log("?? ????");
				// Suhumpyo counts are stored under the TIMEITEM key.
				int nSuhumpyoCount = PlayerPrefs.GetInt("TIMEITEM");	
				PlayerPrefs.SetInt("TIMEITEM", nSuhumpyoCount + m_nSuhumpyoCount[m_nBuyNum]);
				PlayerPrefs.SetInt("COIN", (int)(nMoney - m_fSuhumpyoPrice[m_nBuyNum]));
		
			}
			else
			{
				m_lbDialogTitle.text = m_text.GetText(30);
				m_goAlertDialog.animation.Play("pauseIn");
				m_goBlackBG.animation.Play("ShowBlackBG");	
				EnableBtn(false);
			}
		}
	
		// Runs for every item type, including coin purchases that have not yet been credited.
		// OnBillingResult raises it again after adding the coins.
		OnUpdateDataEvent();
	}

	/// <summary>
	/// On success, adds m_nCoinCount for the tier in m_nBuyNum to COIN, notifies listeners, sets
	/// INAPP_SHOW_AD to -1 and saves PlayerPrefs. A failure changes nothing.
	/// </summary>
	private void OnBillingResult(bool bSuccess)
	{
		if(bSuccess)
		{
			int nCoins = PlayerPrefs.GetInt("COIN");
			PlayerPrefs.SetInt("COIN", nCoins + m_nCoinCount[m_nBuyNum]);
			OnUpdateDataEvent();
			
			PlayerPrefs.SetInt("INAPP_SHOW_AD", -1);
			PlayerPrefs.Save();
		}
		else
		{

		}
	}
	
	/// <summary>
	/// Closes the confirm popup; the selection fields keep their values until the next OnBuy
	/// handler overwrites them.
	/// </summary>
	void OnClickedCancel()
	{
		Debug.Log("???? ????");
		
		m_goAlertMarket.animation.Play("pauseOut");
		m_goBlackBG.animation.Play("HideBlackBG");	
		EnableBtn(true);
	}
	
	/// <summary>
	/// Closes the not-enough-coins dialog and hands control to OnBuyCoinEvent listeners.
	/// </summary>
	void OnClickedBuyCoin()
	{
		Debug.Log("???? ????");
		
		m_goAlertDialog.animation.Play("pauseOut");
		m_goBlackBG.animation.Play("HideBlackBG");
		EnableBtn(true);
		OnBuyCoinEvent();
	}

	/// <summary>
	/// Closes the not-enough-coins dialog without raising any event.
	/// </summary>
	void OnClickedCancelBuyCoin()
	{
		Debug.Log("???? ???? ????");

		m_goAlertDialog.animation.Play("pauseOut");
		m_goBlackBG.animation.Play("HideBlackBG");
		EnableBtn(true);
	}
	
	/// <summary>
	/// Splits the billing reply on '/', so "a/b/c/d" fills the four tier labels in order. Apple and
	/// PlayStore need at least four parts, or indexing items[3] throws. TStore ignores the input.
	/// </summary>
	public void SetPrice(string strItems)
	{
		char[] separator = {'/'};
		string[] items = strItems.Split(separator);
		
		if(CommonStaticData.STORE_TYPE == StoreType.TStore)
		{
			m_lbItemOne.text = "1,000";
			m_lbItemTwo.text = "2,000";
			m_lbItemThree.text = "5,000";
			m_lbItemFour.text = "10,000";
		}
		else if(CommonStaticData.STORE_TYPE == StoreType.Apple)
		{
			m_lbItemOne.text = items[0];
			m_lbItemTwo.text = items[1];
			m_lbItemThree.text = items[2];
			m_lbItemFour.text = items[3];
		}
		else if(CommonStaticData.STORE_TYPE == StoreType.PlayStore)
		{
			m_lbItemOne.text = items[0];
			m_lbItemTwo.text = items[1];
			m_lbItemThree.text = items[2];
			m_lbItemFour.text = items[3];
		}
		else if(items[0] != null && !items[0].ToString().ToLower().Equals("null"))
		{
			m_lbItemOne.text = items[0];
			m_lbItemTwo.text = items[1];
			m_lbItemThree.text = items[2];
			m_lbItemFour.text = items[3];
				
		}
	}

	/// <summary>
	/// Has an empty body, so calling it has no effect; coins are credited in OnBillingResult
	/// instead.
	/// </summary>
	public void SuccessPaymentFinished(string strMsg)
	{

	}
	
	public void FailPaymentFinished(string strMsg)
	{

	}
}
