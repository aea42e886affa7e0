/*
 * Covers the path between the result hub, the help scene, the loading tips and the in-game scene,
 * with a test server holding the ranking board and user records. Starting a round spends a ticket
 * and saves progress to the server. The result view then counts the score and settles level, best
 * score and tickets. The ticket refill timer works from the stored GETITEM_TIME and reads or
 * writes it on start, pause and resume.
 */
using UnityEngine;
using Xunit;

public class RoundTripTests
{
	/// <summary>
	/// A one-row board for user bob, passed to the test server at start.
	/// </summary>
	const string Bob = "bob,bob,3000,100,0\n";

	static void ReadyAndStart(Host.Shell shell)
	{
		shell.Run("tap goBtRankingReady");
		shell.Run("tap goBtReadyStart");
		// Three frames give the start request time to complete.
		Engine.Frames(3);
	}

	[Fact]
	public void FirstStartSavesProgressSpendsATicketAndOpensTheHelpAfterTheSound()
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob\nTIMEITEM i 3\nLEVEL i 4\nCOIN i 7", Bob);
		ReadyAndStart(shell);
		Assert.Equal(2, PlayerPrefs.GetInt("TIMEITEM"));
		Assert.Equal(4, PlayerPrefs.GetInt("JAESU_LEVEL"));
		// The user record sent to the server is stored encrypted, so the test decrypts it before
		// checking the leading fields.
		Assert.StartsWith("3|0|7|", Aes.DecryptString(TestHost.Server.UserData("bob"), "YOUR_AES_KEY_16B"));
		Assert.Equal("result", Engine.sceneName);
		Engine.Frames(40);
		// A first start goes to the help scene 40 frames later and sets FIRST_START to 100.
		Assert.Equal("helpScene", Engine.sceneName);
		Assert.Equal(100, PlayerPrefs.GetInt("FIRST_START"));
	}

	[Fact]
	public void LaterStartsGoToTheLoadingTips()
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob\nTIMEITEM i 1\nFIRST_START i 100", Bob);
		ReadyAndStart(shell);
		Engine.Frames(40);
		Assert.Equal("secondeLoading", Engine.sceneName);
		Assert.Equal(0, PlayerPrefs.GetInt("TIMEITEM"));
	}

	[Fact]
	public void WithoutATicketTheAlertDisablesTheHubUntilOkOrTheTicketStore()
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob", Bob);
		ReadyAndStart(shell);
		Assert.Equal("pauseIn", TestHost.Played("goAlertDialog"));
		// While the no-ticket alert is open, the start button is disabled. GoOk enables it again.
		Assert.False(TestHost.Get<BelnoniaButton>("goBtReadyStart").m_bAble);
		shell.Run("send result GoOk");
		Assert.Equal("pauseOut", TestHost.Played("goAlertDialog"));
		Assert.True(TestHost.Get<BelnoniaButton>("goBtReadyStart").m_bAble);
		ReadyAndStart(shell);
		shell.Run("send result GoBuy");
		Assert.Equal("show", TestHost.Played("goBuySuhumpyoDialog"));
		// GoBuy opens the ticket store dialog and switches the result view to BuySuhumpyo without
		// leaving the scene.
		Assert.Equal(ResultType.BuySuhumpyo, result.ResultSceneType);
		Engine.Frames(60);
		Assert.Equal("result", Engine.sceneName);
	}

	[Fact]
	public void AnIdTheServerDoesNotKnowStaysInTheHubAndKeepsTheTicket()
	{
		Host.Shell shell = TestHost.Start("result", "ID s zed\nTIMEITEM i 2", Bob);
		ReadyAndStart(shell);
		Engine.Frames(60);
		Assert.Equal("result", Engine.sceneName);
		// The server does not know "zed", so the start fails and the ticket count stays at 2.
		Assert.Equal(2, PlayerPrefs.GetInt("TIMEITEM"));
	}

	[Fact]
	public void HelpPagesTurnAndWrapAndTheBackButtonHidesOnTheFirstPage()
	{
		Host.Shell shell = TestHost.Start("helpScene");
		Assert.False(TestHost.Find("snhPreBt").activeSelf);
		// Pre on the first page wraps to the sixth.
		shell.Run("send HelpScript Pre");
		Assert.Equal("txtContSix", TestHost.Get<UITexture>("uiTxtContents").mainTexture.name);
		Assert.Equal("Items help: buy them in the shop.", TestHost.Label("lbMessege"));
		Assert.True(TestHost.Find("snhPreBt").activeSelf);
		for (int i = 0; i < 5; i++) shell.Run("send HelpScript Pre");
		Assert.Equal("txtContOne", TestHost.Get<UITexture>("uiTxtContents").mainTexture.name);
		Assert.False(TestHost.Find("snhPreBt").activeSelf);
		for (int i = 0; i < 5; i++) shell.Run("send HelpScript Next");
		Assert.Equal("helpScene", Engine.sceneName);
		shell.Run("send HelpScript Next");
		// Five Next steps from the first page reach the sixth. One more leaves for the loading
		// tips.
		Assert.Equal("secondeLoading", Engine.sceneName);
		Assert.Empty(TestHost.Exceptions);
	}

	[Fact]
	public void TheLoadingTipShowsAndTheRoundLoadsAfterFourSecondsNotBefore()
	{
		TestHost.Start("secondeLoading");
		Assert.StartsWith("Tip: ", TestHost.Label("label"));
		Engine.Frames(235);
		// 235 frames is still loading and 245 is in game, so the switch comes at about 240 frames
		// (4 s).
		Assert.Equal("secondeLoading", Engine.sceneName);
		Engine.Frames(10);
		Assert.Equal("ingame", Engine.sceneName);
	}

	[Fact]
	public void AfterARoundTheScoreIsCountedWithBonusExperiencePensNewBestAndLevelUp()
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob\nSCORE i 5000\nLEVEL i 1\nLEVEL_POINT i 10\nBEST_SCORE i 1000\nTOTAL_BEST_SCORE i 1000\nTIMEITEM i 3\nCOIN i 2",
			Bob, setup: () => result.ResultSceneType = ResultType.Result);
		// A level bonus of 4 is added to the 5000 score, which gives 5004. The experience gain of
		// 1 takes LEVEL_POINT from 10 to 11.
		Assert.Equal(4, TestHost.Get<BelnoniaTextureNum>("goLevelBouners").m_nNumber);
		Assert.Equal(1, TestHost.Get<BelnoniaTextureNum>("goLevelExp").m_nNumber);
		Assert.Equal(11, PlayerPrefs.GetInt("LEVEL_POINT"));
		Assert.Equal(11, PlayerPrefs.GetInt("SSAINPEN"));
		Assert.Equal(5004, PlayerPrefs.GetInt("BEST_SCORE"));
		Assert.Equal(5004, PlayerPrefs.GetInt("TOTAL_BEST_SCORE"));
		// The main button stays hidden until the score count has finished, within 400 frames.
		Assert.False(TestHost.Find("goBtMain").activeSelf);
		Engine.Frames(400);
		Assert.Equal(5004, TestHost.Get<BelnoniaTextureNum>("goResultScore").m_nNumber);
		Assert.Equal(5, TestHost.Get<BelnoniaTextureNum>("goCurruntLevelPer").m_nNumber);
		Assert.True(TestHost.Find("goBtMain").activeSelf);
		Assert.True(TestHost.Find("goBtReady").activeSelf);
		Assert.Equal("show", TestHost.Played("goNewRecord"));
		Assert.Equal(2, PlayerPrefs.GetInt("LEVEL"));
		Assert.Equal(3, PlayerPrefs.GetInt("COIN"));
		// After this round, the level goes from 1 to 2, coins from 2 to 3, and tickets from 3 to
		// 5.
		Assert.Equal(5, PlayerPrefs.GetInt("TIMEITEM"));
		Assert.StartsWith("5|11|3|5004|5004|", Aes.DecryptString(TestHost.Server.UserData("bob"), "YOUR_AES_KEY_16B"));
	}

	[Fact]
	public void AGainAcrossTwoLevelsRaisesTheSavedLevelByTwo()
	{
		TestHost.Start("result", "ID s bob\nSCORE i 200000\nLEVEL i 1\nBEST_SCORE i 900000\nTIMEITEM i 5",
			Bob, setup: () => result.ResultSceneType = ResultType.Result);
		// A 200000 score from level 1 gives 48 level points, ends at level 3 and shows 45 percent.
		Assert.Equal(48, PlayerPrefs.GetInt("LEVEL_POINT"));
		Engine.Frames(400);
		Assert.Equal(3, PlayerPrefs.GetInt("LEVEL"));
		Assert.Equal(3, TestHost.Get<BelnoniaTextureNum>("goLevel").m_nNumber);
		Assert.Equal(45, TestHost.Get<BelnoniaTextureNum>("goCurruntLevelPer").m_nNumber);
	}

	[Fact]
	public void AScoreBelowTheBestKeepsTheBestAndTheLevelWithinItsBand()
	{
		TestHost.Start("result", "ID s bob\nSCORE i 500\nLEVEL i 1\nBEST_SCORE i 9000\nTIMEITEM i 3",
			Bob, setup: () => result.ResultSceneType = ResultType.Result);
		Engine.Frames(400);
		Assert.Equal(500, TestHost.Get<BelnoniaTextureNum>("goResultScore").m_nNumber);
		Assert.Equal(9000, PlayerPrefs.GetInt("BEST_SCORE"));
		// A score below the best plays no new-record animation.
		Assert.Null(TestHost.Played("goNewRecord"));
		Assert.Equal(1, PlayerPrefs.GetInt("LEVEL"));
		// Unlike the level-up case, tickets stay at 3.
		Assert.Equal(3, PlayerPrefs.GetInt("TIMEITEM"));
	}

	[Fact]
	public void TicketsRefillByTheTimeAwayAndCarryTheLeftoverIntoTheTimer()
	{
		// 1500 s away takes the tickets from 1 to 3 and leaves 05:00 on the timer. This fits a
		// 600-second period, since 1500 = 2 × 600 + 300.
		TestHost.Start("result", "ID s bob\nTIMEITEM i 1\nGETITEM_TIME s " + (TestHost.Now() - 1500), Bob);
		Assert.Equal(3, PlayerPrefs.GetInt("TIMEITEM"));
		Assert.Equal("textureTimeItem", TestHost.Texture("goTimeItem2"));
		Assert.Equal("textrueAlpha", TestHost.Texture("goTimeItem3"));
		// The 04:59 option allows for a second passing during the test.
		Assert.Contains(Host.Shell.Show().Split("goTimeItemTimer: timer ")[1].Substring(0, 5), new[] { "05:00", "04:59" });
	}

	[Fact]
	public void FullTicketsShowTheMaxAndExtraTicketsShowAboveTheSlots()
	{
		TestHost.Start("result", "ID s bob\nTIMEITEM i 7", Bob);
		Assert.Equal("textrueAlpha", TestHost.Texture("goTimeItemMax"));
		// With 7 tickets the slots show the max and "+2" above them, and the refill timer is
		// hidden.
		Assert.Contains("goOverMaxCountNum: number +2", Host.Shell.Show());
		Assert.Contains("goTimeItemTimer: timer (hidden)", Host.Shell.Show());
		TestHost.Start("result", "ID s bob\nTIMEITEM i 5\nGETITEM_TIME s " + (TestHost.Now() - 6000), Bob);
		// At 5 tickets, 6000 s away adds nothing, so the count stays at 5.
		Assert.Equal(5, PlayerPrefs.GetInt("TIMEITEM"));
		Assert.Equal("textureMax", TestHost.Texture("goTimeItemMax"));
		Engine.Frames(2);
		Assert.Contains("goOverMaxCountNum: number (hidden)", Host.Shell.Show());
	}

	[Fact]
	public void APeriodEndingInTheHubAddsATicketAndTheTimeIsSavedOnSuspendAndReadOnResume()
	{
		Host.Shell shell = TestHost.Start("result", "ID s bob\nTIMEITEM i 2", Bob);
		// The timer started here ends within two frames and adds a ticket, taking the count from 2
		// to 3.
		TestHost.Get<BelnoniaNumberTimer>("goTimeItemTimer").StartNew(600L);
		Engine.Frames(2);
		Assert.Equal(3, PlayerPrefs.GetInt("TIMEITEM"));
		shell.Run("pause");
		// Pausing writes the current time to GETITEM_TIME, within 2 seconds.
		Assert.InRange(long.Parse(PlayerPrefs.GetString("GETITEM_TIME")), TestHost.Now() - 2, TestHost.Now());
		PlayerPrefs.SetString("GETITEM_TIME", (TestHost.Now() - 610).ToString());
		shell.Run("resume");
		// Resuming with the stored time moved back 610 s adds one more ticket.
		Assert.Equal(4, PlayerPrefs.GetInt("TIMEITEM"));
	}
}
