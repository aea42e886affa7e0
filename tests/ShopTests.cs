/*
 * Exercises the hub's shops and menus: upgrades and consumables bought with pens, market packs
 * bought with coins or through store billing, character switching and unlocking, the ID card
 * grade, the weekly ranking reset and the back key. Purchases update PlayerPrefs and the on-screen
 * counters, and some also reach the server record, which Saved decrypts. Each shop button works in
 * two clicks: the first selects a tile and the second opens the dialog.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	const string Bob = "bob,bob,3000,100,0\n";

	static string Saved()
	{
		// The server stores bob's record encrypted, so it is decrypted before the tests search it
		// for fields.
		return Aes.DecryptString(TestHost.Server.UserData("bob"), "YOUR_AES_KEY_16B");
	}

	[Fact]
	public void ItemShopSelectsATileThenSellsTheUpgradeAtTheCurrentLevelsPrice()
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob\nSSAINPEN i 1000", Bob);
		shell.Run("send ItemMgr OnClickItemTwo");
		// The first click highlights the agility tile with its "_o" sprite and resets the sight
		// tile to its plain sprite.
		Assert.Equal("item_agility_o", TestHost.Get<UISprite>("ItemMgr/itemTwoBG").spriteName);
		Assert.Equal("item_sight", TestHost.Get<UISprite>("ItemMgr/itemOneBG").spriteName);
		Assert.Equal("Turn faster.", TestHost.Label("ItemMgr/lbContents"));
		shell.Run("send ItemMgr OnClickItemTwo");
		Assert.Equal("Upgrade for 200 pens", TestHost.Label("ItemMgr/lbDialogTitle"));
		Assert.Equal("pauseIn", TestHost.Played("ItemMgr/goAlertDialog"));
		// At level 1 the upgrade costs 200, so 1000 pens become 800, the item reaches level 2 and
		// AGILITY_ITEM becomes 10.
		shell.Run("send ItemMgr OnClickedBuy");
		Assert.Equal(800, PlayerPrefs.GetInt("SSAINPEN"));
		Assert.Equal("LV 2", TestHost.Label("ItemMgr/lbItemTwoLevel"));
		Assert.Equal(10f, PlayerPrefs.GetFloat("AGILITY_ITEM"));
		Assert.Equal(800, TestHost.Get<BelnoniaTextureNum>("goSsainpen").m_nNumber);
		Assert.Contains("|800|", Saved());
		shell.Run("send ItemMgr OnClickItemThree");
		shell.Run("send ItemMgr OnClickItemThree");
		// Item three at level 1 is priced at 300.
		Assert.Equal("Upgrade for 300 pens", TestHost.Label("ItemMgr/lbDialogTitle"));
		shell.Run("send ItemMgr OnClickItemFour");
		shell.Run("send ItemMgr OnClickItemFour");
		shell.Run("send ItemMgr OnClickedBuy");
		Assert.Equal(1, PlayerPrefs.GetInt("ETC_ITEM_ONE"));
		// Item four is a consumable for 50 pens, which takes 800 down to 750 and adds one
		// ETC_ITEM_ONE.
		Assert.Equal(750, PlayerPrefs.GetInt("SSAINPEN"));
	}

	[Fact]
	public void AtTheLastLevelTheFinishedDialogOpensInsteadOfThePrice()
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob\nSSAINPEN i 1000\nITEM_ONE_LEVEL i 5", Bob);
		shell.Run("send ItemMgr OnClickItemOne");
		Assert.Equal("pauseIn", TestHost.Played("ItemMgr/goAlertFinishUpgradeDialog"));
		Assert.Null(TestHost.Played("ItemMgr/goAlertDialog"));
		// At level 5 the finished dialog opens instead of the price dialog, and SIGHT_ITEM stays
		// at 5.
		Assert.Equal(5f, PlayerPrefs.GetFloat("SIGHT_ITEM"));
	}

	[Fact]
	public void TooFewPensTurnTheShopDialogIntoTheWayToThePenStore()
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob\nSSAINPEN i 10", Bob);
		shell.Run("send ItemMgr OnClickItemOne");
		shell.Run("send ItemMgr OnClickedBuy");
		Assert.Equal("Not enough pens.", TestHost.Label("ItemMgr/lbDialogTitle"));
		Assert.Equal("pauseIn", TestHost.Played("ItemMgr/goAlertDialog"));
		// With only 10 pens the buy fails and the level stays at 1. The same button's next press
		// opens the pen store.
		Assert.Equal(1, PlayerPrefs.GetInt("ITEM_ONE_LEVEL"));
		shell.Run("send ItemMgr OnClickedBuy");
		Assert.Equal("show", TestHost.Played("goBuySsainpenDialog"));
		Assert.Equal(ResultType.BuySsainpen, result.ResultSceneType);
		shell.Run("send ItemMgr OnClickItemSix");
		shell.Run("send ItemMgr OnClickItemSix");
		shell.Run("send ItemMgr OnClickedBuy");
		shell.Run("send ItemMgr OnClickedCancel");
		shell.Run("send ItemMgr OnClickItemSix");
		// After cancel, the next click on item six shows the normal price title again instead of
		// "Not enough pens.".
		Assert.Equal("Buy item by 50 pens", TestHost.Label("ItemMgr/lbDialogTitle"));
	}

	[Fact]
	public void MarketSellsPensAndTicketsForCoinsAndSendsShortBuyersToTheCoinStore()
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob\nCOIN i 5\nTIMEITEM i 1", Bob);
		shell.Run("send MarketMgr OnBuySsainpenOne");
		shell.Run("send MarketMgr OnClickedBuy");
		Assert.Equal(100, PlayerPrefs.GetInt("SSAINPEN"));
		// One pen pack costs 1 coin for 100 pens.
		Assert.Equal(4, PlayerPrefs.GetInt("COIN"));
		shell.Run("send MarketMgr OnBuySuhumpyoTwo");
		shell.Run("send MarketMgr OnClickedBuy");
		Assert.Equal(12, PlayerPrefs.GetInt("TIMEITEM"));
		// The second ticket pack costs 2 coins and takes the tickets from 1 to 12.
		Assert.Equal(2, PlayerPrefs.GetInt("COIN"));
		shell.Run("send MarketMgr OnBuySsainpenFour");
		shell.Run("send MarketMgr OnClickedBuy");
		Assert.Equal("Not enough coins.", TestHost.Label("MarketMgr/lbDialogTitle"));
		Assert.Equal(100, PlayerPrefs.GetInt("SSAINPEN"));
		shell.Run("send MarketMgr OnClickedBuyCoin");
		Assert.Equal("show", TestHost.Played("goBuyCoinDialog"));
	}

	[Fact]
	public void ACoinPackIsBilledByTheStoreUnpaidUnlessTheTestSaysPaid()
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob\nCOIN i 5", Bob);
		shell.Run("send MarketMgr OnBuyCoinTwo");
		shell.Run("send MarketMgr OnClickedBuy");
		// The purchase goes out as a billing call. Until the answer is paid, the coins stay at 5
		// and INAPP_SHOW_AD is 0.
		Assert.Contains("DoBilling PlayStore 1 inapp", AndroidJavaObject.calls);
		Assert.Equal(5, PlayerPrefs.GetInt("COIN"));
		Assert.Equal(0, PlayerPrefs.GetInt("INAPP_SHOW_AD"));
		AndroidJavaObject.AnswerPaid();
		shell.Run("send MarketMgr OnClickedBuy");
		// Once paid, the same pack adds 22 coins (5 to 27) and sets INAPP_SHOW_AD to -1.
		Assert.Equal(27, PlayerPrefs.GetInt("COIN"));
		Assert.Equal(-1, PlayerPrefs.GetInt("INAPP_SHOW_AD"));
	}

	[Theory]
	[InlineData(StoreType.PlayStore, "$0.99")]
	[InlineData(StoreType.TStore, "1,000")]
	public void PackPricesComeFromTheStoreExceptTheFixedTStoreOnes(StoreType store, string first)
	{
		// setup runs before the scene starts, so the store type and price string are in place when
		// the labels are filled.
		TestHost.Start("result", "ID s bob", Bob, setup: () =>
		{
			CommonStaticData.STORE_TYPE = store;
			AndroidJavaObject.SetPrices("$0.99/$1.99/$4.99/$9.99");
		});
		Assert.Equal(first, TestHost.Label("MarketMgr/lbItemOne"));
		// For the fixed store type the labels ignore the price string and show "1,000" and
		// "10,000".
		Assert.Equal(store == StoreType.TStore ? "10,000" : "$9.99", TestHost.Label("MarketMgr/lbItemFour"));
	}

	[Fact]
	public void SwitchingCharactersAndBackKeepsEachOnesProgress()
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob\nLEVEL i 4\nLEVEL_POINT i 33\nITEM_ONE_LEVEL i 3\nMakDungOpen i 100\nSSAINPEN i 9\nCOIN i 8", Bob);
		shell.Run("send mainCamera OnClickAddCharacter");
		Assert.Equal("characterSlotAnim", TestHost.Played("goCharacterSlot"));
		Assert.True(TestHost.Get<UICheckbox>("cbFirst").isChecked);
		// Opening the slot saves the current character's level into JAESU_LEVEL.
		Assert.Equal(4, PlayerPrefs.GetInt("JAESU_LEVEL"));
		shell.Run("click cbSecond");
		shell.Run("send mainCamera OnSeletedCharacter");
		// Selecting the second character loads its own level, 1, into LEVEL.
		Assert.Equal(1, PlayerPrefs.GetInt("LEVEL"));
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedCharacter"));
		Assert.Equal("textureMak", ((Material)typeof(result).GetField("m_mtJaesu").GetValue(TestHost.Get<result>("result"))).mainTexture.name);
		Assert.Equal(1, TestHost.Get<BelnoniaTextureNum>("goLevel").m_nNumber);
		Assert.Equal("LV 1", TestHost.Label("ItemMgr/lbItemOneLevel"));
		// The changed LEVEL of 2 must be stored under MAK_LEVEL when switching back.
		PlayerPrefs.SetInt("LEVEL", 2);
		shell.Run("send mainCamera OnClickAddCharacter");
		shell.Run("click cbFirst");
		shell.Run("send mainCamera OnSeletedCharacter");
		// Switching back restores the first character's level, points and item level. Pens and
		// coins are shared and do not change.
		Assert.Equal(4, PlayerPrefs.GetInt("LEVEL"));
		Assert.Equal(33, PlayerPrefs.GetInt("LEVEL_POINT"));
		Assert.Equal("LV 3", TestHost.Label("ItemMgr/lbItemOneLevel"));
		Assert.Equal(2, PlayerPrefs.GetInt("MAK_LEVEL"));
		Assert.Equal(9, TestHost.Get<BelnoniaTextureNum>("goSsainpen").m_nNumber);
		Assert.Equal(8, TestHost.Get<BelnoniaTextureNum>("goCoin").m_nNumber);
	}

	[Fact]
	public void ALockedCharacterIsBoughtWithCoinsOrTheCheckGoesBack()
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob\nCOIN i 25", Bob);
		shell.Run("send mainCamera OnClickAddCharacter");
		shell.Run("click cbThird");
		Assert.Equal("Buy Grand by 30 coins", TestHost.Label("mainCamera/lbAlertTitle"));
		shell.Run("send mainCamera OnClickedBuy");
		// With 25 coins the 30-coin character cannot be bought, so the check goes back to the
		// first slot.
		Assert.True(TestHost.Get<UICheckbox>("cbFirst").isChecked);
		Assert.Equal("Not enough coins.", TestHost.Label("mainCamera/lbAlertNotCoinTitle"));
		Assert.Equal("show", TestHost.Played("mainCamera/goAlertNotCoinDialog"));
		Assert.Equal(25, PlayerPrefs.GetInt("COIN"));
		shell.Run("click cbSecond");
		Assert.Equal("Buy Makdung by 20 coins", TestHost.Label("mainCamera/lbAlertTitle"));
		shell.Run("send mainCamera OnClickedCancel");
		Assert.True(TestHost.Get<UICheckbox>("cbFirst").isChecked);
		shell.Run("click cbSecond");
		// After a cancel the same character is bought for 20 coins: MakDungOpen becomes 100, coins
		// drop from 25 to 5, and only that slot's cover hides.
		shell.Run("send mainCamera OnClickedBuy");
		Assert.Equal(100, PlayerPrefs.GetInt("MakDungOpen"));
		Assert.Equal(5, PlayerPrefs.GetInt("COIN"));
		Assert.False(TestHost.Find("sahSecond").activeSelf);
		Assert.True(TestHost.Find("sahThird").activeSelf);
	}

	[Theory]
	[InlineData(0, "", 0)]
	[InlineData(4999, "icon_f", 0)]
	[InlineData(5000, "icon_f", 1)]
	[InlineData(29999, "icon_f", 5)]
	[InlineData(30000, "icon_d", 0)]
	[InlineData(55000, "icon_d", 5)]
	[InlineData(60000, "icon_d_plus", 0)]
	[InlineData(119999, "icon_c", 4)]
	[InlineData(149999, "icon_c", 5)]
	[InlineData(150000, "icon_c_plus", 0)]
	[InlineData(1270000, "icon_a_plus", 5)]
	public void IdCardShowsTheGradeAndStarsOfTheBestScoreAndTheName(int best, string grade, int stars)
	{
		TestHost.Start("result", "ID s bob\nBEST_SCORE i " + best, Bob);
		// A score of 0 gives no grade sprite, and the null name is read as "".
		Assert.Equal(grade, TestHost.Get<UISprite>("spRank").spriteName ?? "");
		int shown = 0;
		for (int i = 1; i <= 5; i++) if (TestHost.Get<UISprite>("spStar" + i).spriteName == "icon_star") shown++;
		// Stars rise in 5000 steps within a grade band. For example, 5000 gives 1 star and 29999
		// gives 5, while 30000 starts d at 0 and 55000 reaches 5.
		Assert.Equal(stars, shown);
		Assert.Equal("bob", TestHost.Label("IDCardMgr/lbName"));
	}

	[Theory]
	[InlineData("ann,ann,0,4000,0\nbob,bob,0,3000,1\ncid,cid,0,2000,0\n", 2, 2)]
	[InlineData("ann,ann,0,4000,0\ncid,cid,0,3000,0\ndan,dan,0,2000,0\nbob,bob,0,100,1\n", -1, 0)]
	public void WeeklyResetShowsLastWeeksTopThreeAndRewardsMyRank(string board, int rank, int reward)
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob\nLoadGame i -1\nBEST_SCORE i 5000\nCOIN i 1", board);
		// LoadGame -1 triggers the weekly reset on this start. The frames let the board load.
		Engine.Frames(5);
		Assert.Equal("ann", TestHost.Label("lbFinalRankingNameFirst"));
		Assert.Equal(rank == 2 ? "bob" : "cid", TestHost.Label("lbFinalRankingNameSecond"));
		Assert.Equal("show", TestHost.Played("goFinalRankingDialog"));
		// The reset sets BEST_SCORE to 0.
		Assert.Equal(0, PlayerPrefs.GetInt("BEST_SCORE"));
		shell.Run("send EventMgr HideFinalRanking");
		if (rank > 0)
		{
			// In second place, the alert offers 2 coins and 2 ETC_ITEM_THREE, which GetRankItem
			// then grants.
			Assert.StartsWith("2 place last week! Buy  2 each, Money 2 each", TestHost.Label("EventMgr/lbAlertCont"));
			Assert.Equal("show", TestHost.Played("EventMgr/goAlert"));
			shell.Run("send EventMgr GetRankItem");
		}
		// Outside the top three (the second row, where bob is fourth), no alert opens and no
		// reward is given, so the counts stay at 1 and 0.
		Assert.Equal(1 + reward, PlayerPrefs.GetInt("COIN"));
		Assert.Equal(reward, PlayerPrefs.GetInt("ETC_ITEM_THREE"));
		Assert.Equal(1 + reward, TestHost.Get<BelnoniaTextureNum>("goCoin").m_nNumber);
		Assert.Equal("HideBlackBG", TestHost.Played("goBlack"));
	}

	[Fact]
	public void TheRankingPanelsSwap()
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob", Bob);
		shell.Run("send EventMgr ShowFacebookRanking");
		Assert.Equal("show", TestHost.Played("goRankingFacebookDialog"));
		Assert.Equal("hideResult_2", TestHost.Played("goRankingDialog"));
		shell.Run("send EventMgr ShowRanking");
		Assert.Equal("show", TestHost.Played("goRankingDialog"));
		Assert.Equal("hideResult_2", TestHost.Played("goRankingFacebookDialog"));
	}

	[Fact]
	public void TheBackKeyAsksForTheReviewThenToastsThenQuitsKeepingAPurchase()
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob\nCOIN i 5", Bob, setup: () => CommonStaticData.LANGUAGE_TYPE = LanguageType.Korean);
		// In Korean the review prompt is shown on entering the hub.
		Assert.Contains("ShowWriteReViewKoPlayStore", AndroidJavaObject.calls);
		shell.Run("send MarketMgr OnBuySsainpenOne");
		shell.Run("send MarketMgr OnClickedBuy");
		shell.Run("key escape");
		Assert.Contains("ShowToastMessageKo", AndroidJavaObject.calls);
		// The first escape only shows a toast. The second requests quit.
		Assert.False(Engine.quitRequested);
		shell.Run("key escape");
		Assert.True(Engine.quitRequested);
		TestHost.Start("result", data: Application.persistentDataPath);
		// A new start on the same persistent data still holds the purchase made before quitting:
		// 100 pens and 4 coins.
		Assert.Equal(100, PlayerPrefs.GetInt("SSAINPEN"));
		Assert.Equal(4, PlayerPrefs.GetInt("COIN"));
	}

	[Fact]
	public void WithASceneNameTheBackKeyMovesThere()
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob", Bob);
		TestHost.Get<BelnoniaBackActionAndReview>("BelnoniaBackActionAndReview").m_strMoveSceneName = "loading";
		shell.Run("key escape");
		Assert.Equal("loading", Engine.sceneName);
		// With a scene name set, escape loads that scene and shows no toast.
		Assert.DoesNotContain("ShowToastMessageEn", AndroidJavaObject.calls);
	}
}
