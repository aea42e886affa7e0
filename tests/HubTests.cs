/*
 * Tests the result scene's ranking hub with IDs typed in by the player instead of Facebook.
 * TestHost.Start takes the scene, prefs as "KEY kind value" lines, a board seed of comma-separated
 * rows, and optionally a data folder or a setup step. TypeId types into the input field, sends
 * SetID to the result object, then steps three frames for the server's reply. Rows reads each grid
 * item back as text; in it the child named score holds the player's name and the one named id
 * holds the score, as the expected rows show.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HubTests
{
	const string Board = "ann,ann,5000,4000,0\nbob,bob,3000,100,0\ncid,cid,3000,0,0\ndan,dan,100,0,0\n";

	static void TypeId(Host.Shell shell, string id)
	{
		shell.Run("type ipIDInput " + id);
		shell.Run("send result SetID");
		Engine.Frames(3);
	}

	[Fact]
	public void NewPlayerRegistersAnIdWithTheServerAndBothKeepItAfterAQuit()
	{
		// With LoadGame -1 and no ID saved, the scene opens with the ID input shown.
		Host.Shell shell = TestHost.Start("result", "LoadGame i -1");
		Assert.Equal("showInput", TestHost.Get<Animation>("goInput").lastPlayed);
		TypeId(shell, "Bob");
		Assert.Equal("Bob", PlayerPrefs.GetString("ID"));
		Assert.Equal("hideInput", TestHost.Get<Animation>("goInput").lastPlayed);
		Assert.Equal("Bob", TestHost.Label("IDCardMgr/lbName"));
		// Quitting and then starting fresh on the same data folder shows the ID came back from the
		// saved prefs file. The server lists Bob once, at rank 1 and with no medal for his zero
		// score.
		Engine.Quit();
		TestHost.Start("result", data: Application.persistentDataPath);
		Engine.Frames(5);
		Assert.Equal("Bob", PlayerPrefs.GetString("ID"));
		Assert.Equal(new[] { "Bob 0 1 alpha bg_item_me" }, Rows());
		Assert.Empty(TestHost.Exceptions);
	}

	/// <summary>
	/// Refused in turn: a space, two letters, eleven letters and a digit.
	/// </summary>
	[Theory]
	[InlineData("b ob")]
	[InlineData("bo")]
	[InlineData("abcdefghijk")]
	[InlineData("bob1")]
	public void AnIdThatIsNotThreeToTenLettersIsRefusedBeforeAnyRequest(string id)
	{
		Host.Shell shell = TestHost.Start("result");
		TypeId(shell, id);
		// Nothing is stored, the message appears in the pause dialog and lbID stays empty.
		Assert.Equal("", PlayerPrefs.GetString("ID"));
		Assert.Equal("3 to 10 letters, no space.", TestHost.Label("lbFinishUpgrade"));
		Assert.Equal("pauseIn", TestHost.Get<Animation>("goFinishUpgrade").lastPlayed);
		Assert.Equal("", TestHost.Label("lbID"));
	}

	[Fact]
	public void ATakenIdIsNotKeptAndAFreeOneThenShowsEachPlayerOnce()
	{
		Host.Shell shell = TestHost.Start("result", "LoadGame i -1", Board);
		TypeId(shell, "bob");
		// bob is already on the board, so the ID is not kept and no rank is shown.
		Assert.Equal("", PlayerPrefs.GetString("ID"));
		Assert.Equal("That ID is taken.", TestHost.Label("lbFinishUpgrade"));
		Assert.Equal("", TestHost.Label("lbMyOrder"));
		TypeId(shell, "eve");
		// eve joins last with score 0 and rank 5. cid ties with bob at 3000; both show 2st, with
		// cid listed first.
		Assert.Equal(new[] { "ann 5000 1st bg_item", "cid 3000 2st bg_item", "bob 3000 2st bg_item", "dan 100 4 alpha bg_item", "eve 0 5 alpha bg_item_me" }, Rows());
	}

	static List<string> Rows()
	{
		List<string> rows = new List<string>();
		foreach (Transform row in TestHost.Get<UIGrid>("grid").GetComponentsInChildren<Transform>())
		{
			if (row.gameObject.name != "item") continue;
			string order = row.FindChild("order").GetComponent<UILabel>().text;
			rows.Add(row.FindChild("score").GetComponent<UILabel>().text + " " + row.FindChild("id").GetComponent<UILabel>().text + " "
				+ (order == "" ? "" : order + " ") + row.FindChild("sts").GetComponent<UISprite>().spriteName + " " + row.FindChild("bg_item").GetComponent<UISprite>().spriteName);
		}
		return rows;
	}

	[Fact]
	public void RankingBoardIsSortedWithMedalsSharedRanksAndMyRow()
	{
		TestHost.Start("result", "ID s bob\nLoadGame i -1\nBEST_SCORE i 3000", Board);
		Engine.Frames(5);
		// bob's local best equals his board score, so he shares 2st with cid and lbMyOrder reads
		// 2.
		Assert.Equal(new[] { "ann 5000 1st bg_item", "cid 3000 2st bg_item", "bob 3000 2st bg_item_me", "dan 100 4 alpha bg_item" }, Rows());
		Assert.Equal("3000", TestHost.Label("lbMyScore"));
		Assert.Equal("2", TestHost.Label("lbMyOrder"));
		// After a fresh ranking request, the list kept in StaticFacebookInfo holds all four board
		// rows.
		TestHost.Get<Ranking>("Ranking").SetNewRanking();
		Engine.Frames(5);
		Assert.Equal(4, StaticFacebookInfo.m_LocalServerList.Length);
	}

	[Fact]
	public void WithTheServerDownTheBoardStopsLoadingAndAnIdOrAStartCanBeTriedAgain()
	{
		// Disposing the server in setup makes every request fail from the first frame.
		Host.Shell shell = TestHost.Start("result", "ID s bob\nLoadGame i -1", Board, setup: () => TestHost.Server.Dispose());
		Engine.Frames(5);
		Assert.False(TestHost.Find("Ranking/spLoading").activeSelf);
		Assert.Empty(TestHost.Exceptions);
		List<string> saves = new List<string>();
		// Output is redirected to count the set_user_data requests; each of the two start taps
		// tries a save, so two are expected.
		Engine.Output = s => { if (s.Contains("set_user_data")) saves.Add(s); };
		shell.Run("tap goBtRankingReady");
		for (int i = 0; i < 2; i++)
		{
			shell.Run("tap goBtReadyStart");
			Engine.Frames(3);
		}
		Assert.Equal(2, saves.Count);
		// Typing an ID while the server is down must leave the input and the button enabled for
		// another try.
		shell = TestHost.Start("result", "LoadGame i -1", null, setup: () => TestHost.Server.Dispose());
		TypeId(shell, "bob");
		Assert.True(TestHost.Get<UIInput>("ipIDInput").enabled);
		Assert.True(TestHost.Get<UIButton>("btInputID").enabled);
	}

	[Fact]
	public void ABetterLocalBestIsPushedBeforeTheBoardIsShownAndTheWeeklyResetStillOpensItsDialog()
	{
		// bob's local best of 3500 beats his board 3000 and shows in his row, moving him above
		// cid. The last column set to 1 for bob goes with the final-ranking dialog being played.
		TestHost.Start("result", "ID s bob\nLoadGame i -1\nBEST_SCORE i 3500", Board.Replace("bob,bob,3000,100,0", "bob,bob,3000,100,1"));
		Engine.Frames(8);
		Assert.Equal(new[] { "ann 5000 1st bg_item", "bob 3500 2st bg_item_me", "cid 3000 3st bg_item", "dan 100 4 alpha bg_item" }, Rows());
		Assert.Equal("2", TestHost.Label("lbMyOrder"));
		Assert.Equal("show", TestHost.Played("goFinalRankingDialog"));
		Assert.Empty(TestHost.Exceptions);
	}
}
