/*
 * Drives the game's widgets through TestHost and the host shell, then checks what they log, show,
 * store and where they sit. Each test starts the test scene (or the loading scene) on a fresh data
 * folder, acts through shell commands such as tap, press, send and key, through simulated input or
 * by setting component fields, and moves time on with Engine.Frame. Logs() collects log lines from
 * the moment it is called, and Shown() reads one object's entry from the shell's show listing. The
 * JSON extension and Aes tests run without starting the host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

public class WidgetTests
{
	/// <summary>The lines the game logs from now on.</summary>
	static List<string> Logs()
	{
		List<string> lines = new List<string>();
		// Replaces the output handler that TestHost.Start installed, so after this call exception
		// lines are no longer added to TestHost.Exceptions. The list keeps only "log: " lines,
		// with that five-character prefix cut off.
		Engine.Output = s => { if (s.StartsWith("log: ")) lines.Add(s.Substring(5)); };
		return lines;
	}

	/// <summary>What `show` prints for the object, after its name.</summary>
	static string Shown(string name)
	{
		foreach (string line in Host.Shell.Show().Split('\n'))
			if (line.StartsWith("  " + name + ": ")) return line.Substring(name.Length + 4);
		// Null means the object is not in the listing, which makes callers such as Replace or
		// EndsWith throw.
		return null;
	}

	static string Texture(string name) { return TestHost.Find(name).renderer.material.mainTexture.name; }

	static Vector3 At(string name) { return TestHost.Find(name).transform.position; }

	[Theory]
	[InlineData("goButton", true, "goButton_o", 1)]
	[InlineData("Camera", true, "goButton_o", 0)]
	[InlineData("goButton", false, "goButton", 0)]
	public void ButtonLogsButtonClickOnlyWhenReleasedOverItWhileAble(string releaseOn, bool able, string pushed, int clicks)
	{
		TestHost.Start("test");
		List<string> logs = Logs();
		// Disabling happens before the press, so a disabled button must keep its normal texture
		// and log nothing at all.
		if (!able) TestHost.Get<BelnoniaButton>("goButton").SetDisable();
		Input.Press(TestHost.Find("goButton"));
		Engine.Frame();
		Assert.Equal(pushed, Texture("goButton"));
		Assert.Empty(logs);
		// Presses over another object before the release, so the touch ends away from the button;
		// the pushed texture was still required above, but no click may follow.
		if (releaseOn != "goButton") { Input.Press(TestHost.Find(releaseOn)); Engine.Frame(); }
		Input.Release();
		Engine.Frame();
		Assert.Equal("goButton", Texture("goButton"));
		// Only exact "Button Click" lines count, so other log lines from the scene cannot change
		// the count.
		Assert.Equal(clicks, logs.FindAll(l => l == "Button Click").Count);
	}

	[Fact]
	public void CheckButtonLogsCheckedThenNotCheckedAndShowsItsState()
	{
		Host.Shell shell = TestHost.Start("test");
		List<string> logs = Logs();
		shell.Run("tap goCheckButton");
		Assert.Equal("check_checked", Texture("goCheckButton"));
		shell.Run("tap goCheckButton");
		Assert.Equal("check_blank", Texture("goCheckButton"));
		Assert.Equal(new[] { "Checked!", "Not Checked!" }, logs);
	}

	[Fact]
	public void MultiCheckButtonLogsTheNextStateAndWrapsToTheFirstAfterTheLast()
	{
		Host.Shell shell = TestHost.Start("test");
		List<string> logs = Logs();
		// Starting from state 0 of three, the taps log 1, 2 and 0, which brings the texture back
		// to multi_0; the fourth tap logs 1 again.
		for (int i = 0; i < 3; i++) shell.Run("tap goMultiCheckButton");
		Assert.Equal("multi_0", Texture("goMultiCheckButton"));
		shell.Run("tap goMultiCheckButton");
		Assert.Equal("multi_1", Texture("goMultiCheckButton"));
		Assert.Equal(new[] { "1", "2", "0", "1" }, logs);
	}

	[Fact]
	public void ObjectLogsCollisionOnTouchDown()
	{
		Host.Shell shell = TestHost.Start("test");
		List<string> logs = Logs();
		shell.Run("press goObjectCollision");
		Assert.Equal(new[] { "Collision" }, logs);
		shell.Run("release");
		// The log still holds only the entry from the press, so the release adds nothing.
		Assert.Single(logs);
	}

	[Theory]
	[InlineData("goObjectCollision")]
	[InlineData("touchObject")]
	public void TouchObjectsActOnReleaseOnlyAfterAPressOnThem(string name)
	{
		Host.Shell shell = TestHost.Start("test");
		BelnoniaObjectTouch objectTouch = TestHost.Get<BelnoniaObjectTouch>(name);
		// Only the object that carries BelnoniaObjectTouch gets a delegate here; the other object
		// must log "Touch Up" by itself for the final assertion to pass.
		if (objectTouch != null) objectTouch.onObjectTouchUpMethod = () => Debug.Log("Touch Up");
		List<string> logs = Logs();
		// The touch begins while the object is not shown yet, and ends over it.
		GameObject go = TestHost.Find(name);
		// The press starts while the object is inactive, so it cannot land on it. Activating it
		// before the release checks that a release alone never triggers the object.
		go.SetActive(false);
		Input.Press(go);
		Engine.Frame();
		go.SetActive(true);
		Engine.Frame();
		shell.Run("release");
		Assert.Empty(logs);
		shell.Run("tap " + name);
		Assert.Contains("Touch Up", logs);
	}

	[Fact]
	public void SpriteShowsTheFrameOfItsListThatTheTimeAtTenFramesASecondPicks()
	{
		TestHost.Start("test");
		string[] walk = { "walk_0", "walk_1", "walk_2", "walk_3" };
		HashSet<string> seen = new HashSet<string>();
		for (int i = 0; i < 30; i++)
		{
			Engine.Frame();
			string frame = Shown("goSprite").Replace("texture testAtlas, frame ", "");
			// The expected frame is floor(Time.time × 10) mod 4; for example, at 0.25 s the index
			// is 2, which gives walk_2.
			Assert.Equal(walk[(int)(Time.time * 10) % 4], frame);
			seen.Add(frame);
		}
		// Thirty frames must be enough time for all four frames of the list to appear.
		Assert.Equal(4, seen.Count);
	}

	[Fact]
	public void SpriteReadsEachAtlasFrameFromTheJsonAndMapsItOnAQuadOnePixelAUnit()
	{
		TestHost.Start("test");
		Dictionary<string, UITextureInfo> frames = BelnoniaSprite.loadTexturesFromTexturePackerJSON("testAtlas", new Vector2(64, 64));
		// Sorted with ordinal comparison so the check does not depend on the dictionary's key
		// order.
		Assert.Equal(new[] { "button", "button_o", "walk_0", "walk_1", "walk_2", "walk_3" }, new SortedSet<string>(frames.Keys, StringComparer.Ordinal));
		UITextureInfo trimmed = frames["walk_3"];
		// walk_3 occupies a 14 × 16 region of the atlas but sits one pixel in from the left of its
		// 16 × 16 source, which is why it counts as trimmed.
		Assert.Equal(new Rect(48, 0, 14, 16), trimmed.frame);
		Assert.Equal(new Rect(1, 0, 14, 16), trimmed.spriteSourceSize);
		Assert.Equal(new Vector2(16, 16), trimmed.sourceSize);
		Assert.True(trimmed.trimmed);
		Assert.False(frames["walk_0"].trimmed);

		BelnoniaSprite sprite = TestHost.Get<BelnoniaSprite>("goSprite");
		// Stops the frame animation so it cannot replace the frame that SetTexture sets next.
		sprite.StopAllCoroutines();
		sprite.SetTexture("button_o");
		Mesh mesh = TestHost.Get<MeshFilter>("goSprite").sharedMesh;
		// button_o is 32 × 16 pixels, so with one unit per pixel the centred quad spans −16 to 16
		// across and −8 to 8 up.
		Assert.Equal(new[] { new Vector3(-16, -8, 0), new Vector3(-16, 8, 0), new Vector3(16, -8, 0), new Vector3(16, 8, 0) }, mesh.vertices);
		// On the 64 × 64 atlas, u from 0.5 to 1 covers 32 pixels and v from 0.5 to 0.75 covers 16.
		Assert.Equal(new[] { new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.75f), new Vector2(1, 0.5f), new Vector2(1, 0.75f) }, mesh.uv);
		Assert.Throws<KeyNotFoundException>(() => sprite.SetTexture("run_0"));
		// Bottom-right: the quad sits left of and above the object's origin.
		sprite.spriteOrientation = SpriteOrientation.BottomRight;
		sprite.SetTexture("button_o");
		// The same mesh object is checked again, so SetTexture must rewrite the sprite's existing
		// mesh and not attach a new one.
		Assert.Equal(new[] { new Vector3(-32, 0, 0), new Vector3(-32, 16, 0), new Vector3(0, 0, 0), new Vector3(0, 16, 0) }, mesh.vertices);
	}

	[Fact]
	public void SpriteButtonShowsItsPushedFrameWhilePressedAndItsNormalFrameAfter()
	{
		Host.Shell shell = TestHost.Start("test");
		List<string> logs = Logs();
		shell.Run("press buttonSP");
		Assert.EndsWith("frame button_o", Shown("buttonSP"));
		shell.Run("release");
		Assert.EndsWith("frame button", Shown("buttonSP"));
		// The release over the sprite button logs a single click.
		Assert.Equal(new[] { "Sprite Button Click" }, logs);
	}

	[Fact]
	public void SpriteBlinkWaitsForItsLanguageLoadingAndThenShowsItsSpriteAgain()
	{
		TestHost.Start("test");
		GameObject go = new GameObject("spriteBlink");
		NGUIBlinkObject blink = go.AddComponent<NGUIBlinkObject>();
		blink.m_bLabel = false;
		blink.m_sprite = go.AddComponent<UISprite>();
		blink.m_sprite.spriteName = "star";
		blink.m_strAlpha = "alpha";
		blink.multiLanguage = go.AddComponent<NGUIMultiLanguage>();
		// With language handling switched off for 40 frames, the blink may show only its two
		// sprite names once language handling is on again.
		blink.multiLanguage.enabled = false;
		Engine.Frames(40);
		blink.multiLanguage.enabled = true;
		HashSet<string> seen = new HashSet<string>();
		for (int i = 0; i < 120; i++) { Engine.Frame(); seen.Add(blink.m_sprite.spriteName); }
		// Over the 120 frames the sprite must alternate between exactly these two names, with no
		// third name appearing.
		Assert.Equal(new HashSet<string> { "star", "alpha" }, seen);
	}

	[Fact]
	public void BlinkObjectsSwapTheirTextureAndTheirLabelTextAtTheirBlinkTimes()
	{
		TestHost.Start("test");
		Assert.Equal("Touch to start!", TestHost.Label("lbBlink"));
		// After 21 frames the texture has already swapped but the label has not, so texture and
		// label keep separate blink times.
		Engine.Frames(21);
		Assert.Equal("blinkOff", Texture("blinkObject"));
		Assert.Equal("Touch to start!", TestHost.Label("lbBlink"));
		Engine.Frames(20);
		Assert.Equal("blinkOn", Texture("blinkObject"));
		// After 41 frames in total the texture is back on and the label is empty; by 65 frames the
		// text has returned.
		Assert.Equal("", TestHost.Label("lbBlink"));
		Engine.Frames(24);
		Assert.Equal("Touch to start!", TestHost.Label("lbBlink"));
	}

	[Fact]
	public void FollowerStaysFortyAboveTheObjectItFollows()
	{
		Host.Shell shell = TestHost.Start("test");
		Assert.Equal(At("layoutOne") + new Vector3(0, 40, 0), At("goFollower"));
		shell.Run("send layoutOne Hide");
		Engine.Frame();
		// Hide moves layoutOne 2000 units down from (−288, 576), and the follower keeps its 40
		// offset above it.
		Assert.Equal(new Vector3(-288, 576 - 2000 + 40, 0), At("goFollower"));
		// With y off it keeps its own height, offset or not, and still follows along x.
		TestHost.Get<BelnoniaFollower>("layoutOne").m_bY = false;
		TestHost.Get<BelnoniaFollower>("layoutOne").m_fOffsetX = 10;
		Engine.Frames(5);
		// With the offset set to 10, x becomes −288 + 10 = −278.
		Assert.Equal(new Vector3(-278, 576 - 2000 + 40, 0), At("goFollower"));
	}

	[Fact]
	public void TouchObjectsCallTheirDelegateOrSendToTheirTargetAndOneClickOnesActOnceOnDownOrUp()
	{
		Host.Shell shell = TestHost.Start("test");
		List<string> logs = Logs();
		shell.Run("tap touchObject");
		shell.Run("tap touchObject");
		// An object that is not limited to one click acts on every tap.
		Assert.Equal(new[] { "Touch Up", "Touch Up" }, logs);
		TestHost.Get<NGUITouchObject>("touchSend").m_bJustOneClick = true;
		shell.Run("tap touchSend");
		// touchSend hides layoutOne and touchOnce shows it again. With one-click set, the second
		// tap on touchSend leaves the layout where it is.
		Assert.Equal(576 - 2000, At("layoutOne").y);
		shell.Run("tap touchOnce");
		Assert.Equal(576, At("layoutOne").y);
		shell.Run("tap touchSend");
		Assert.Equal(576, At("layoutOne").y);
		shell.Run("send layoutOne Hide");
		shell.Run("tap touchOnce");
		// touchOnce has already acted, so this tap does not bring the hidden layout back.
		Assert.Equal(576 - 2000, At("layoutOne").y);
	}

	[Fact]
	public void LayoutsPlaceTheLoneObjectFromTheTopLeftMarginsAndTheGroupInARowAboveTheBottomMargin()
	{
		TestHost.Start("test");
		// 48 and 40 on the 480 x 800 base are 72 and 64 on 720 x 1280; world 0 is the screen's centre.
		Assert.Equal(new Vector3(72 - 360, 1280 - 64 - 640, 0), At("layoutOne"));
		// The bottom margin of 40 scales to 64, so each group item sits at 64 − 640 = −576.
		for (int i = 0; i < 3; i++) Assert.Equal(64 - 640, At("groupItem" + i).y);
	}

	[Theory]
	[InlineData(false, VerticalAlignType.None)]
	[InlineData(false, VerticalAlignType.Bottom)]
	[InlineData(true, VerticalAlignType.None)]
	[InlineData(true, VerticalAlignType.Bottom)]
	public void GroupSpacingSplitsTheSpaceBetweenTheScaledMarginsIntoOneGapMoreThanItems(bool belnonia, VerticalAlignType vertical)
	{
		TestHost.Start("test");
		GameObject go = TestHost.Find("layoutGroup");
		if (belnonia)
		{
			BelnoniaLayout b = go.AddComponent<BelnoniaLayout>();
			NGUILayout n = go.GetComponent<NGUILayout>();
			// Copies the scene's layout settings into a BelnoniaLayout with 48 and 40 margins on
			// every side, so both layout classes are measured against the same numbers.
			b.m_mainCamera = n.m_mainCamera;
			b.m_goGroupItems = n.m_goGroupItems;
			b.m_alignType = AlignType.Group;
			b.m_nMarginLeft = b.m_nMarginRight = 48;
			b.m_nMarginTop = b.m_nMarginBottom = 40;
			b.m_VerticalAlign = vertical;
			// Unity's Object.Destroy takes effect at the end of the frame, so the frame below lets
			// the old layout go before Start is sent and only one layout places the items.
			UnityEngine.Object.Destroy(n);
		}
		else
		{
			go.GetComponent<NGUILayout>().m_nMarginTop = 40;
			go.GetComponent<NGUILayout>().m_VerticalAlign = vertical;
		}
		Engine.Frame();
		// Start runs again here so the layout is computed with the margins and alignment changed
		// after the scene loaded.
		go.SendMessage("Start");
		bool column = vertical == VerticalAlignType.None;
		// Three items leave four gaps. In a column this is (1280 − 128) / 4 = 288; in a row it is
		// (720 − 144) / 4 = 144.
		float pitch = column ? (1280 - 64 - 64) / 4f : (720 - 72 - 72) / 4f;
		for (int i = 1; i < 3; i++)
		{
			Vector3 step = At("groupItem" + (i - 1)) - At("groupItem" + i);
			// A column lists items from the top down, so each earlier item sits one pitch higher;
			// a row lists them from right to left, so each earlier item sits one pitch to the
			// left.
			Assert.Equal(column ? new Vector3(0, pitch, 0) : new Vector3(-pitch, 0, 0), step);
		}
		// Spread from the scaled margin, the middle one of three sits on the screen's centre line.
		Assert.Equal(0, column ? At("groupItem1").y : At("groupItem1").x);
	}

	[Theory]
	[InlineData(0, "5s", "4s")]
	[InlineData(5, "Finish!", "Finish!")]
	[InlineData(40 * 86400, "Finish!", "Finish!")]
	public void LabelTimeItemCountsTheSecondsDownAndShowsFinishAtTheEnd(int startedAgo, string shown, string orAfterATick)
	{
		// Forty days ago is in an earlier month.
		TestHost.Start("test", "timeItem_1 s " + (TestHost.Now() - startedAgo));
		// The period is 5 s. Either value is accepted because a second may tick over before the
		// label is read.
		Assert.Contains(TestHost.Label("lbTime"), new[] { shown, orAfterATick });
		// The finished flag is stored only once the whole period has passed.
		Assert.Equal(startedAgo >= 5 ? 1 : 0, PlayerPrefs.GetInt("timeItemFinished_1"));
	}

	[Fact]
	public void DigitTimeItemWithoutALabelEndsAndRemovesItselfWhenItKeepsItsFinishedTitle()
	{
		TestHost.Start("test");
		List<string> logs = Logs();
		NGUITimeItem item = TestHost.Get<NGUITimeItem>("timeItemDigits");
		item.m_bLoop = false;
		item.m_bShowStayFinishedTitle = true;
		item.TimerStop();
		PlayerPrefs.SetString("timeItem_2", (TestHost.Now() - 80).ToString());
		item.TimerStart();
		Engine.Frames(2);
		Assert.Equal(new[] { "Time Item Digits End" }, logs);
		// The object must be destroyed by the time it has logged its end, since FindAny finds no
		// object of that name.
		Assert.Null(Engine.FindAny("timeItemDigits"));
	}

	[Fact]
	public void DigitTimeItemShowsMinutesAndSecondsOnesDigitFirstWithTheirSeparators()
	{
		TestHost.Start("test");
		Assert.Equal("sprite num_1", Shown("m0"));
		// 75 s is 1 m 15 s, so m0 holds the minutes' ones digit, s1 the seconds' tens and s0 the
		// seconds' ones, which may already show 4 after a tick.
		Assert.Contains(Shown("s0"), new[] { "sprite num_5", "sprite num_4" });
		Assert.Equal("sprite num_1", Shown("s1"));
		Assert.Equal("sprite sep_m", Shown("sepM"));
		Assert.Equal("sprite sep_s", Shown("sepS"));
		Assert.Equal("sprite alpha", Shown("h0"));
		// With no hours, the hour digit and its separator both show the alpha sprite.
		Assert.Equal("sprite alpha", Shown("sepH"));
	}

	[Theory]
	[InlineData(93810, 2, "1d 2h")]
	[InlineData(93810, 3, "1d 2h 3m")]
	[InlineData(86730, 2, "1d 5m")]
	[InlineData(3930, 2, " 1h 5m")]
	public void TimeItemTextShowsOnlyItsShowLevelOfLargestNonZeroUnits(int seconds, int level, string text)
	{
		TestHost.Start("test");
		NGUITimeItem item = TestHost.Get<NGUITimeItem>("timeItem");
		item.m_nTime = seconds;
		item.m_nShowTextUpperLevel = level;
		item.TimerRestart();
		Engine.Frame();
		Assert.Equal(text, TestHost.Label("lbTime"));
	}

	[Theory]
	[InlineData(-1, true)]
	[InlineData(3, true)]
	[InlineData(2, false)]
	public void LoopingTimeItemStartsOverOnWholePeriodsUntilItsLoopCountThenStops(int loops, bool running)
	{
		TestHost.Start("test");
		NGUITimeItem item = TestHost.Get<NGUITimeItem>("timeItem");
		int ends = 0;
		item.OnItemTimerEndMethod = () => ends++;
		item.m_bLoop = true;
		item.m_nLoopTime = loops;
		item.TimerStop();
		PlayerPrefs.SetString("timeItem_1", (TestHost.Now() - 12).ToString());
		item.TimerStart();
		Engine.Frames(2);
		// The end callback runs once even though two whole periods have passed.
		Assert.Equal(1, ends);
		// Two whole periods of 5 s have passed: the third has 3 s left.
		if (running) Assert.Contains(TestHost.Label("lbTime"), new[] { "3s", "2s" });
		else Assert.Equal("Finish!", TestHost.Label("lbTime"));
		// Loop counts −1 and 3 keep the item running. A count of 2 is used up by the two elapsed
		// periods, so the item stops, shows "Finish!" and stores the finished flag.
		Assert.Equal(running ? 0 : 1, PlayerPrefs.GetInt("timeItemFinished_1"));
	}

	[Fact]
	public void NumberTimerDoesNotCountTheTimeItWasPausedAfterRestart()
	{
		TestHost.Start("test");
		BelnoniaNumberTimer timer = new GameObject("timer").AddComponent<BelnoniaNumberTimer>();
		timer.m_fPlayTimeOrTotalScore = 2;
		int ends = 0;
		timer.onGameEndMethod = () => ends++;
		timer.StartNew();
		Engine.Frames(60);
		timer.Pause();
		Engine.Frames(300);
		timer.Restart();
		Engine.Frames(55);
		Assert.Equal(0, ends);
		Engine.Frames(10);
		// The 300 paused frames would overrun the 2 s limit if they were counted; the end must
		// arrive between 115 and 125 running frames.
		Assert.Equal(1, ends);
	}

	[Theory]
	[InlineData(7, "7")]
	[InlineData(1234, "1,234")]
	[InlineData(1234567, "1,234,567")]
	[InlineData(12345678, "12,345,678")]
	[InlineData(-5, "(hidden)")]
	public void TextureNumberShowsItsDigitsWithThousandsCommas(int value, string shown)
	{
		TestHost.Start("test");
		TestHost.Get<BelnoniaTextureNum>("textureNum").m_nNumber = value;
		Engine.Frame();
		// A negative number shows as "(hidden)" rather than as digits.
		Assert.Equal("number " + shown, Shown("textureNum"));
	}

	[Fact]
	public void BackKeyShowsTheToastThenQuits()
	{
		Host.Shell shell = TestHost.Start("test");
		shell.Run("key escape");
		Assert.Equal(new[] { "ShowToastMessageEn" }, AndroidJavaObject.calls);
		// The first back press only shows the toast; the second one quits.
		Assert.False(Engine.quitRequested);
		shell.Run("key escape");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void BackKeyMovesToTheSceneItNames()
	{
		Host.Shell shell = TestHost.Start("test");
		TestHost.Get<NGUIBackActionAndReview>("NGUIBackActionAndReview").m_strMoveSceneName = "nguiLoading";
		shell.Run("key escape");
		Assert.Equal("nguiLoading", Engine.sceneName);
		// When a scene name is set, the back key moves to that scene and no toast is shown.
		Assert.DoesNotContain("ShowToastMessageEn", AndroidJavaObject.calls);
	}

	[Fact]
	public void NguiLoadingAppliesTheSettingsAsksForTheAdAndOpensTheTestSceneInItsLanguage()
	{
		TestHost.Start("nguiLoading", language: SystemLanguage.Korean);
		Assert.Equal(LanguageType.Korean, CommonStaticData.LANGUAGE_TYPE);
		Assert.Equal(StoreType.PlayStore, CommonStaticData.STORE_TYPE);
		Assert.Equal(new[] { "ShowAd" }, AndroidJavaObject.calls);
		Engine.Frames(70);
		Assert.Equal("nguiLoading", Engine.sceneName);
		Engine.Frames(6);
		// The loading scene stays for 70 frames and switches to test within the next 6.
		Assert.Equal("test", Engine.sceneName);
		Engine.Frame();
		Assert.Equal("textObject_kr", Texture("textObject"));
		Assert.Equal("languageTexture_kr", Texture("languageTexture"));
		Assert.Null(Engine.FindAny("tempEffect"));
	}

	[Theory]
	[InlineData("get_score.php", false, true, true)]
	[InlineData("set_user.php", true, true, true)]
	[InlineData("no_such.php", false, true, false)]
	[InlineData("no_such.php", true, true, false)]
	[InlineData("get_score.php", false, false, false)]
	public void DbAnswersGetAndPostThroughItsCallbackWithSuccessOrFailure(string call, bool post, bool server, bool success)
	{
		TestHost.Start("test");
		// Clears the server address that TestHost.Start set, so the request has no server to
		// reach.
		if (!server) Environment.SetEnvironmentVariable("GAME_SERVER", null);
		DB db = new GameObject("db").AddComponent<DB>();
		List<string> answers = new List<string>();
		db.OnRequestFinishMethod = (type, ok, www) => answers.Add(type + " " + ok + " " + www.text);
		string url = "http://scores.example/app_api/score/getaplus/" + call;
		if (post) db.POST(url, new Dictionary<string, string> { { "userid", "amy" }, { "name", "amy" } }, 7);
		else db.GET(url, 7);
		Engine.Frames(3);
		Assert.Single(answers);
		// The callback returns the request type 7 together with the success flag, and only answers
		// from a successful call contain rt_code 0.
		Assert.StartsWith("7 " + success, answers[0]);
		Assert.Equal(success, answers[0].Contains("<rt_code>0</rt_code>"));
	}

	[Fact]
	public void MiniJsonExtensionsWriteTablesAndReadBackOnlyTheContainerAsked()
	{
		Hashtable table = new Hashtable { { "id", "bob" }, { "score", 3000 } };
		Hashtable read = table.toJson().hashtableFromJson();
		Assert.Equal("bob", read["id"]);
		// JSON numbers come back as double, so 3000 reads back as 3000.0.
		Assert.Equal(3000.0, read["score"]);
		Assert.Equal("{\"id\":\"bob\"}", new Dictionary<string, string> { { "id", "bob" } }.toJson());
		Assert.Equal(new ArrayList { 1.0, "a" }, "[1,\"a\"]".arrayListFromJson());
		Assert.Null("[1]".hashtableFromJson());
		// Each reader returns null when the JSON holds the other kind of container.
		Assert.Null("{}".arrayListFromJson());
	}

	[Theory]
	[InlineData("abc")]
	[InlineData("bob,3000")]
	[InlineData("5|11|3|5004|5004|1|1|1|0|0|0|bob: a save string of several blocks")]
	public void AesDecryptsWithItsPasswordAndFailsWithAnother(string text)
	{
		string sealedText = Aes.EncryptString(text, "YOUR_AES_KEY_16B");
		Assert.NotEqual(text, sealedText);
		Assert.Equal(text, Aes.DecryptString(sealedText, "YOUR_AES_KEY_16B"));
		string opened;
		try { opened = Aes.DecryptString(sealedText, "ANOTHER_KEY_16B!"); }
		catch (CryptographicException) { opened = null; }
		Assert.NotEqual(text, opened);
	}
}
