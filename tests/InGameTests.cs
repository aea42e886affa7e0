/*
 * Drives the in-game scene through TestHost and checks what a round does. Each test starts the
 * scene with preference lines (key, type letter, value) and moves time on with shell commands such
 * as "wait", "frames", "press", "tap", "click" and "send". It then reads the results from named
 * game objects, the static InGame state and PlayerPrefs. Round, Until, Caught and Quiz handle the
 * shared setup, the frame polling and the repeated input sequences. Private fields are read or set
 * by reflection where no public member exposes them.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class InGameTests
{
	/// <summary>A round past its count, with an agility of 6, so the player can turn.</summary>
	static Host.Shell Round(string prefs = "")
	{
		// Caller prefs go after the agility line, so a test can add more keys to the one start
		// string.
		Host.Shell shell = TestHost.Start("ingame", "AGILITY_ITEM f 6\n" + prefs);
		// 4.1 seconds is where the countdown test first sees "txtStart": 0.1 plus four one-second
		// steps. From here on the round accepts input.
		shell.Run("wait 4.1");
		return shell;
	}

	/// <summary>
	/// Advances one engine frame at a time until done returns true or the frame budget runs out. It
	/// calls done once more at the end, so the result matches the state after the last frame. Frame
	/// counts in these tests pair with seconds at 60 per frame-second, as the 240-frame and
	/// 4-second checks elsewhere show.
	/// </summary>
	static bool Until(Func<bool> done, int frames = 1200)
	{
		for (int i = 0; i < frames && !done(); i++) Engine.Frame();
		return done();
	}

	static int Score { get { return TestHost.Get<BelnoniaTextureNum>("goScore").m_nNumber; } }
	static JaesuState Player { get { return TestHost.Get<JaesuMovement>("goJaeSu").State; } }
	static string Sprite(string name) { return TestHost.Get<UISprite>(name).spriteName; }
	static string Played(string name) { return TestHost.Get<Animation>(name).lastPlayed; }
	/// <summary>
	/// Scans the shell's text dump for the goTimer line. When no line matches, Groups[1].Value is
	/// an empty string rather than null.
	/// </summary>
	static string Timer() { return Regex.Match(Host.Shell.Show(), "goTimer: timer (.*)").Groups[1].Value; }

	static string Texture(string name)
	{
		Texture t = TestHost.Find(name).renderer.material.mainTexture;
		// A missing main texture comes back as null, so tests can use Assert.Null to check that no
		// texture is set.
		return t == null ? null : t.name;
	}

	/// <summary>Holds the touch area until the proctor catches the player, then lets go.</summary>
	static void Caught(Host.Shell shell)
	{
		shell.Run("press goEffect");
		// Fails the test if the proctor has not caught the player within Until's default 1200
		// frames.
		Assert.True(Until(() => InGame.GAME_STATE == GameState.Warning));
		shell.Run("release");
	}

	/// <summary>Opens the fork quiz and answers the first `right` panels rightly, the rest wrongly.</summary>
	static void Quiz(Host.Shell shell, int right)
	{
		shell.Run("tap goBtFork");
		Assert.Equal("popFork", Sprite("popSprite"));
		string[] n = { "One", "Two", "Three", "Four" };
		for (int i = 0; i < 4; i++)
		{
			string panel = "goMultiChoice" + n[i];
			// Reads the panel's private correct index by reflection. It is taken as 0 to 3, since
			// it also indexes n.
			int answer = (int)typeof(MultiChoiceMgr).GetField("m_nCorrectNum", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TestHost.Get<MultiChoiceMgr>(panel));
			// A wrong answer picks the next box round the ring. For example, a correct index of 3
			// gives (3 + 1) % 4 = 0, so it clicks "goCheckOne". This always differs from the right
			// box.
			shell.Run("click " + panel + "/goCheck" + n[i < right ? answer : (answer + 1) % 4]);
			Assert.Equal(i < right ? "correct" : "wrong", Sprite(panel + "/goCorrect"));
		}
		// Three or more right answers show popGood; fewer show popHelong.
		Assert.Equal(right >= 3 ? "popGood" : "popHelong", Sprite("popSprite"));
		shell.Run("wait 0.6");
		Assert.Equal("hideMultiChoice", Played("goMultiChoice"));
	}

	[Theory]
	[InlineData(0, "Jaesu", "00:59")]
	[InlineData(1, "Makdung", "01:14")]
	[InlineData(2, "Grand", "01:14")]
	public void TheCountShowsThreeTwoOneStartWithTheTimerHeldAndCharactersOneAndTwoPlayFifteenSecondsLonger(int character, string name, string time)
	{
		Host.Shell shell = TestHost.Start("ingame", "SelectedCharacter i " + character);
		Assert.Equal("alpha", Sprite("goStart"));
		shell.Run("wait 0.1");
		foreach (string step in new[] { "txtStartThree", "txtStartTwo", "txtStartOne" })
		{
			shell.Run("wait 1");
			Assert.Equal(step, Sprite("goStart"));
			// During the countdown the timer only shows ":", so it has not started.
			Assert.Equal(":", Timer());
		}
		shell.Run("wait 1");
		Assert.Equal("txtStart", Sprite("goStart"));
		// For character 0 the timer reads 00:59, while characters 1 and 2 read 01:14: fifteen
		// seconds more at the same moment.
		Assert.Equal(time, Timer());
		Assert.Equal(name, TestHost.Label("lbName"));
	}

	[Theory]
	[InlineData("AGILITY_ITEM f 6")]
	[InlineData("")]
	public void HoldingTheTouchAreaTurnsThePlayerThenScoresWithAComboTickEveryHalfSecondAndAGrowingGauge(string agility)
	{
		// With no stored agility the player turns at the inspector's speed.
		Host.Shell shell = TestHost.Start("ingame", agility);
		shell.Run("wait 4.1");
		shell.Run("press goEffect");
		// One frame after the press the player is already turning.
		shell.Run("frames 1");
		Assert.Equal(JaesuState.NormalBackCheatTurnning, Player);
		shell.Run("wait 0.6");
		// After 0.6 s the turn has finished and scoring has begun.
		Assert.Equal(JaesuState.NormalBackCheat, Player);
		Assert.True(Score > 0);
		shell.Run("wait 0.6");
		Assert.Equal(1, TestHost.Get<BelnoniaTextureNum>("goCombo").m_nNumber);
		int score = Score;
		float gage = TestHost.Find("goComboGage").transform.localScale.x;
		shell.Run("wait 0.5");
		Assert.Equal(2, TestHost.Get<BelnoniaTextureNum>("goCombo").m_nNumber);
		// Over the 0.5 s of the second combo tick the score must rise by at least 30 × 3.5 = 105.
		Assert.True(Score - score >= 30 * 3.5f);
		Assert.True(TestHost.Find("goComboGage").transform.localScale.x > gage);
	}

	[Fact]
	public void CaughtWhileHoldingGivesTheWarningThePenaltyAndResetsTheCombo()
	{
		Host.Shell shell = Round();
		shell.Run("press goEffect");
		int before = Score;
		// The lambda updates before on every frame that is not yet in the warning. before
		// therefore holds the score of the last frame before the catch, and the next check
		// measures only the penalty.
		Assert.True(Until(() => { if (InGame.GAME_STATE == GameState.Warning) return true; before = Score; return false; }));
		// The penalty drops the score by 285 to 300 from that last value.
		Assert.InRange(Score, before - 300, before - 285);
		Assert.Equal(-1, TestHost.Get<BelnoniaTextureNum>("goCombo").m_nNumber);
		// The combo reads -1 and its texture switches to textureAlpha.
		Assert.Equal("textureAlpha", Texture("goCombo"));
		Assert.True(TestHost.Find("goFirstWarning").activeSelf);
		shell.Run("wait 0.5");
		// Half a second later the gauge is empty and the player is turning back.
		Assert.Equal(0, TestHost.Find("goComboGage").transform.localScale.x);
		Assert.Equal(JaesuState.NormalBackCheatReTurnning, Player);
		Assert.StartsWith("goWarning", Texture("goWarning"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheProctorReachingTheAisleEndInTheWarningEndsTheRoundUnlessTheMoneyItemIsHeldWhichSavesItOnce(bool money)
	{
		// ETC_ITEM_ONE set to 1 supplies the money item that the first catch uses up.
		Host.Shell shell = Round(money ? "ETC_ITEM_ONE i 1" : "");
		if (money)
		{
			Caught(shell);
			// The first catch uses the money: popMoney shows, the item icon goes to textureAlpha,
			// play returns to Normal, HAVE_MONEY_ITEM clears and no game-over sprite appears.
			Assert.True(Until(() => Sprite("popSprite") == "popMoney"));
			Assert.Equal("textureAlpha", Texture("goItemMoney"));
			Assert.True(Until(() => InGame.GAME_STATE == GameState.Normal));
			Assert.False(InGame.HAVE_MONEY_ITEM);
			Assert.Null(Sprite("goTimeOver"));
		}
		Caught(shell);
		// With no money item left, the catch shows popHit, then "txt_gameOver" within 300 frames,
		// then the result scene 50 frames later.
		Assert.True(Until(() => Sprite("popSprite") == "popHit"));
		Assert.True(Until(() => Sprite("goTimeOver") == "txt_gameOver", 300));
		shell.Run("frames 50");
		Assert.Equal("result", Engine.sceneName);
	}

	/// <summary>
	/// Worked rows: 4 right without the fork item gives 4 × 5000 + 10000 = 30000. 2 right with the
	/// fork gives 2 × 10000 = 20000. 3 right with the fork gives 3 × 10000 + 10000 = 40000, so the
	/// three-of-four bonus is not doubled.
	/// </summary>
	[Theory]
	[InlineData(4, false, 30000)]
	[InlineData(2, true, 20000)]
	[InlineData(3, true, 40000)]
	public void TheForkQuizPays5000ACorrectAnswerDoubledWithTheForkItemAnd10000MoreForThreeOfFour(int right, bool fork, int score)
	{
		Host.Shell shell = Round(fork ? "ETC_ITEM_TWO i 1" : "");
		Quiz(shell, right);
		Assert.Equal(score, Score);
	}

	[Fact]
	public void PauseFreezesTheRoundUntilContinueAndMainOpensTheRanking()
	{
		Host.Shell shell = Round();
		shell.Run("tap goPauseBtn");
		Assert.Equal("pauseIn", Played("goPause"));
		string time = Timer();
		// The timer text and the proctor's x are recorded so the test can check that neither
		// changes during 2 s of pause.
		float x = TestHost.Find("goProctor").transform.position.x;
		shell.Run("wait 2");
		Assert.Equal(time, Timer());
		Assert.Equal(x, TestHost.Find("goProctor").transform.position.x);
		shell.Run("send InGame ContinuePause");
		Assert.Equal("pauseOut", Played("goPause"));
		shell.Run("wait 2");
		Assert.NotEqual(time, Timer());
		shell.Run("send InGame GoMain");
		Assert.Equal("result", Engine.sceneName);
		// GoMain opens the result scene in the Ranking view.
		Assert.Equal(ResultType.Ranking, result.ResultSceneType);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(0)]
	public void ReplayUsesATicketToStartTheRoundAgainOrShowsTheAlertWithNone(int tickets)
	{
		Host.Shell shell = Round("TIMEITEM i " + tickets);
		InGame first = TestHost.Get<InGame>("InGame");
		shell.Run("tap goPauseBtn");
		shell.Run("send InGame GoReplay");
		// TIMEITEM ends at 0 either way: 1 is spent down to 0, and 0 stays 0.
		Assert.Equal(0, PlayerPrefs.GetInt("TIMEITEM"));
		if (tickets == 1)
		{
			// With a ticket the scene reloads, so the old InGame compares equal to null under
			// Unity's destroyed-object equality. One frame later the countdown sprite is back at
			// "alpha".
			Assert.True(first == null);
			shell.Run("frames 1");
			Assert.Equal("alpha", Sprite("goStart"));
			return;
		}
		Assert.Equal("pauseOut", Played("goPause"));
		// With no ticket, the pause panel closes, the alert opens, and GoOk brings the pause panel
		// back.
		Assert.Equal("pauseIn", Played("goAlert"));
		Assert.Equal("No tickets left.", TestHost.Label("lbHaveNotTicket"));
		shell.Run("send InGame GoOk");
		Assert.Equal("pauseIn", Played("goPause"));
	}

	[Theory]
	[InlineData(10, 22)]
	[InlineData(50, 50)]
	public void TimeOverAfterTheTimersSixtySecondsSavesTheScoreThenTheResultFiftyFramesLaterTakesANewBest(int best, int newBest)
	{
		Host.Shell shell = Round("BEST_SCORE i " + best + "\nTOTAL_BEST_SCORE i " + best);
		// Sets the private running score to 22 by reflection so the saved value is known.
		typeof(InGame).GetField("m_fScore", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(TestHost.Get<InGame>("InGame"), 22f);
		shell.Run("wait 60");
		// Sixty seconds after Round the time-over sprite is not shown yet. It appears within the
		// next 180 frames.
		Assert.Null(Sprite("goTimeOver"));
		Assert.True(Until(() => Sprite("goTimeOver") == "txt_timeover", 180));
		Assert.Equal(22, PlayerPrefs.GetInt("SCORE"));
		// SCORE is saved at time over, but BEST_SCORE is not updated until the result scene runs.
		Assert.Equal(best, PlayerPrefs.GetInt("BEST_SCORE"));
		shell.Run("frames 49");
		// The result scene loads exactly 50 frames after the time-over sprite: after 49 frames the
		// scene is still ingame.
		Assert.Equal("ingame", Engine.sceneName);
		shell.Run("frames 1");
		Assert.Equal("result", Engine.sceneName);
		Assert.Equal(ResultType.Result, result.ResultSceneType);
		shell.Run("frames 1");
		// One frame into the result scene the best becomes the larger of the two: a best of 10
		// becomes 22, and a best of 50 stays 50.
		Assert.Equal(newBest, PlayerPrefs.GetInt("BEST_SCORE"));
		Assert.Equal(newBest, PlayerPrefs.GetInt("TOTAL_BEST_SCORE"));
	}

	[Fact]
	public void EnteringTheRoundUsesOneOfEachConsumableInStock()
	{
		TestHost.Start("ingame", "ETC_ITEM_ONE i 2\nETC_ITEM_TWO i 0\nETC_ITEM_THREE i 1");
		// Each stocked consumable drops by one (2 to 1, 1 to 0), and an empty one stays at 0.
		Assert.Equal(1, PlayerPrefs.GetInt("ETC_ITEM_ONE"));
		Assert.Equal(0, PlayerPrefs.GetInt("ETC_ITEM_TWO"));
		Assert.Equal(0, PlayerPrefs.GetInt("ETC_ITEM_THREE"));
		// A stocked item keeps a null main texture, while the fork item, with none in stock, shows
		// textureAlpha. The critical item in stock also adds a shield under the body.
		Assert.Null(Texture("goItemMoney"));
		Assert.Equal("textureAlpha", Texture("goItemFork"));
		Assert.Null(Texture("goItemCritical"));
		Assert.NotNull(TestHost.Find("goJaesuBody/shield"));
	}

	[Theory]
	[InlineData(false, -602, -600)]
	[InlineData(true, -551, -500)]
	public void TheProctorFreezesAtTheAisleEndWhichComesNearerOnceTheComboPassesFive(bool hold, float from, float to)
	{
		Host.Shell shell = Round();
		Transform proctor = TestHost.Find("goProctor").transform;
		if (hold)
		{
			// For the holding case, the test waits until the proctor has crossed x = 0 before
			// pressing, so the combo can build before the proctor turns.
			Assert.True(Until(() => proctor.position.x < 0));
			shell.Run("press goEffect");
		}
		Assert.True(Until(() => proctor.GetComponent<ProctorMovement>().State == ProcterMoveDirection.Freeze));
		// Without holding, the proctor freezes at x -602 to -600. With a combo from holding, it
		// freezes nearer, at -551 to -500, and the state stays Normal.
		Assert.InRange(proctor.position.x, from, to);
		Assert.Equal(GameState.Normal, InGame.GAME_STATE);
	}

	[Fact]
	public void WhenTheWarningEndsTheProctorLeavesItsPaceForTheComboBandsEvenInTheSameBand()
	{
		Round();
		FieldInfo pace = typeof(ProctorMovement).GetField("m_fMoveX", BindingFlags.NonPublic | BindingFlags.Instance);
		ProctorMovement proctor = TestHost.Get<ProctorMovement>("goProctor");
		// Sets the gauge and combo point directly so the proctor's pace is computed for a known
		// combo.
		TestHost.Get<BelnoniaGageTimer>("goComboGage").addingGage(0.5f);
		InGame.m_fComboPoint = 7;
		Engine.Frame();
		// Setting GAME_STATE directly skips the catch itself, which isolates how the pace reacts
		// to state changes.
		InGame.GAME_STATE = GameState.Warning;
		Engine.Frame();
		// During the warning, m_fMoveX reads 8. Once play resumes it falls to between 1.8 and 2.3.
		Assert.Equal(8f, pace.GetValue(proctor));
		InGame.GAME_STATE = GameState.Play;
		Engine.Frame();
		Assert.InRange((float)pace.GetValue(proctor), 1.8f, 2.3f);
	}

	[Theory]
	[InlineData(3, 0, 1.5f)]
	[InlineData(8, 0, 2f)]
	[InlineData(8, 2, 3.5f)]
	[InlineData(30, 0, 0.5f)]
	public void ACriticalWhileHeldAddsPointsEachFrameByLevelBandDoubledForCharacterTwo(int level, int character, float perFrame)
	{
		// SIGHT_ITEM 300 is stored with the level and character before the scene starts, and the
		// critical must be ready within 60 frames of the press.
		Host.Shell shell = Round("SIGHT_ITEM f 300\nLEVEL i " + level + "\nSelectedCharacter i " + character);
		shell.Run("press goEffect");
		Assert.True(Until(() => Player == JaesuState.CriticalReady, 60));
		int from = Score;
		shell.Run("frames 20");
		// Over 20 frames the gain must be within 1 of perFrame × 20. For example, level 8 with
		// character 2 expects 70 ± 1, and level 30 expects 10 ± 1.
		Assert.InRange(Score - from, perFrame * 20 - 1, perFrame * 20 + 1);
		// Let go: the critical ends in Idle, and the next hold turns again.
		shell.Run("release");
		Assert.True(Until(() => Player == JaesuState.Idle, 120));
		shell.Run("press goEffect");
		shell.Run("frames 5");
		// After the release brings the player to Idle, a new press starts a normal turn rather
		// than another critical.
		Assert.Equal(JaesuState.NormalBackCheatTurnning, Player);
	}
}
