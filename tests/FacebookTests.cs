/*
 * Drives the facebook and result scenes end to end. Each test starts a scene through TestHost with
 * a seeded leaderboard and gives Facebook a profile. It then steps frames and runs shell commands
 * (button presses, waits, taps, messages) before reading labels, prefs and static fields. Login
 * must come before EnterHub, because the hub uses the score and friend list fetched on the login
 * page. Board rows are comma-separated and start with id, name and score; the game server behind
 * them is also queried directly. Rows turns the hub's grid back into strings, so a whole ranking
 * compares in one assertion.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using Xunit;

public class FacebookTests
{
	/// <summary>
	/// Ann's row is seeded under the name old, so seeing Ann later in the hub and on the server
	/// shows the login replaced it. zed is on the board but is no friend, so it stays out of the
	/// friends ranking yet still outranks Ann on the server.
	/// </summary>
	const string Board = "1001,old,3000,500,0\n1002,Bob,5000,4000,0\n1003,Cid,1000,100,0\nzed,zed,9000,0,0\n";

	/// <summary>Ann (1001, her name escaped as Facebook sends it) with two friends who play and one who does not.</summary>
	static FacebookProfile Profile()
	{
		FacebookProfile p = new FacebookProfile();
		p.me = new FacebookUser { id = "1001", name = "&#x0041;&#x006E;&#x006E;" };
		p.friends.Add(new FacebookUser { id = "1002", name = "Bob", installed = true });
		p.friends.Add(new FacebookUser { id = "1003", name = "Cid", installed = true });
		p.friends.Add(new FacebookUser { id = "1004", name = "Dan" });
		p.scores["1001"] = 40;
		p.scores["1002"] = 70;
		p.scores["1003"] = 20;
		return p;
	}

	/// <summary>
	/// The board defaults to Board; the wait and the three frames come before the caller reads the
	/// login's labels and prefs.
	/// </summary>
	static Host.Shell Login(FacebookProfile profile, string board = Board)
	{
		Host.Shell shell = TestHost.Start("facebook", null, board);
		Facebook.SetProfile(profile);
		shell.Run("button Initialize Facebook");
		shell.Run("wait 31");
		Engine.Frames(3);
		return shell;
	}

	/// <summary>
	/// The score request comes first, then the friends request, each followed by frames for its
	/// reply. Only then comes the tap that opens the hub, and the ten frames cover the move to the
	/// result scene.
	/// </summary>
	static void EnterHub(Host.Shell shell)
	{
		shell.Run("button Get User Score");
		Engine.Frames(2);
		shell.Run("button Get Friend Info");
		Engine.Frames(3);
		shell.Run("tap BelnoniaObjectTouch");
		Engine.Frames(10);
	}

	/// <summary>The hub's Facebook rows: name, score, order (when shown), medal, background.</summary>
	static List<string> Rows()
	{
		List<string> rows = new List<string>();
		foreach (Transform row in TestHost.Get<UIGrid>("facebookGrid").GetComponentsInChildren<Transform>())
		{
			if (row.gameObject.name != "facebookItem") continue;
			// An empty order is left out together with its space, so medal rows read like "Bob
			// 5000 1st ..." and other rows like "Eve 100 4 alpha ...".
			string order = row.FindChild("order").GetComponent<UILabel>().text;
			// As the expected rows show, the child named score holds the player's name and the one
			// named id holds the score.
			rows.Add(row.FindChild("score").GetComponent<UILabel>().text + " " + row.FindChild("id").GetComponent<UILabel>().text + " "
				+ (order == "" ? "" : order + " ") + row.FindChild("st").GetComponent<UISprite>().spriteName + " "
				+ row.FindChild("bg_item").GetComponent<UISprite>().spriteName + " " + row.FindChild("photo").GetComponent<UITexture>().mainTexture.name);
		}
		return rows;
	}

	[Fact]
	public async System.Threading.Tasks.Task FacebookLoginHandsTheUserAndHerFriendsByScoreToTheHubsFriendsRanking()
	{
		Host.Shell shell = Login(Profile());
		Assert.Equal("1001 - Ann", TestHost.Label("lbInfo"));
		Assert.Equal("", TestHost.Label("lbStae"));
		Assert.Equal("1001", PlayerPrefs.GetString("ID"));
		Assert.Equal("1001", StaticFacebookInfo.m_strMyID);
		Assert.Equal("Ann", StaticFacebookInfo.m_strMyName);
		// USE_FACEBOOK stays 0 after the login alone and becomes -1 only once the hub has been
		// entered.
		Assert.Equal(0, PlayerPrefs.GetInt("USE_FACEBOOK"));

		EnterHub(shell);
		Assert.Equal(-1, PlayerPrefs.GetInt("USE_FACEBOOK"));
		// The friend list follows the Facebook scores: Bob 70, Ann 40, Cid 20. Dan, who has not
		// installed the game, is left out.
		Assert.Equal(new[] { "1002", "1001", "1003" }, System.Array.ConvertAll(StaticFacebookInfo.m_fiFriendList, f => f.m_strID));
		Assert.Equal("result", Engine.sceneName);
		// The hub ranks by board scores instead: Bob 5000, Ann 3000, Cid 1000. zed (9000) is no
		// friend and does not appear, and Ann's own row takes the bg_item_me background.
		Assert.Equal(new[] { "Bob 5000 1st bg_item ttPhotoDefault", "Ann 3000 2st bg_item_me ttPhotoDefault", "Cid 1000 3st bg_item ttPhotoDefault" }, Rows());
		Assert.Equal("Ann", TestHost.Label("IDCardMgr/lbName"));
		Assert.Equal("ttPhotoDefault", TestHost.Get<UITexture>("txtIDCard").mainTexture.name);
		// On the server Ann ranks 3, behind zed's 9000 and Bob's 5000, and carries her Facebook
		// name.
		Assert.Contains("<userid>1001</userid><score>3000</score><ranking>3</ranking><name>Ann</name>",
			await new System.Net.Http.HttpClient().GetStringAsync(TestHost.Server.Url + "/app_api/score/getaplus/get_score.php?userid=1001"));
	}

	[Fact]
	public void TheFriendListShownOnTheLoginPageIsSortedByFacebookScoreWithTheUser()
	{
		Host.Shell shell = Login(Profile());
		shell.Run("button Get User Score");
		shell.Run("button Set User Scoer");
		shell.Run("button Get User Score");
		Engine.Frames(2);
		shell.Run("button Get Friend Info");
		Engine.Frames(3);
		// Ann's score reads 40 before the set and 90 after it. Both reads are appended to lbInfo,
		// giving Ann4090, and the refreshed 90 puts her ahead of Bob's 70.
		Assert.Equal("Ann - 90, Bob - 70, Cid - 20, ", TestHost.Label("lbFriendInfo"));
		Assert.Equal("1001 - Ann4090", TestHost.Label("lbInfo"));
	}

	[Fact]
	public void AUserWithNoFacebookScoreYetListsHerFriendsAndOpensTheFriendsRanking()
	{
		FacebookProfile p = Profile();
		p.scores.Remove("1001");
		EnterHub(Login(p));
		// Even with no Facebook score of her own, Ann is placed between Bob and Cid, and the hub
		// still builds its three rows without throwing.
		Assert.Equal(new[] { "1002", "1001", "1003" }, System.Array.ConvertAll(StaticFacebookInfo.m_fiFriendList, f => f.m_strID));
		Assert.Equal(3, Rows().Count);
		Assert.Empty(TestHost.Exceptions);
	}

	[Fact]
	public void LoginWithoutAFacebookAccountFailsAndHandsNothingOnTillALaterLoginSucceeds()
	{
		Host.Shell shell = Login(null);
		// Without a profile the status label stays on its connecting text and nothing about the
		// user is stored.
		Assert.Equal("Connecting to Facebook...", TestHost.Label("lbStae"));
		Assert.Equal("", TestHost.Label("lbInfo"));
		Assert.Equal(0, PlayerPrefs.GetInt("USE_FACEBOOK"));
		Assert.Equal("", PlayerPrefs.GetString("ID"));
		Assert.Null(StaticFacebookInfo.m_strMyID);

		// Asked for without a session, the score and the friends fail and say so.
		shell.Run("button Get User Score");
		shell.Run("button Get Friend Info");
		Engine.Frames(2);
		Assert.Equal("", TestHost.Label("lbInfo"));
		Assert.Empty(TestHost.Exceptions);

		// A second attempt, now with a profile, must succeed as though the failed one had not
		// happened.
		Facebook.SetProfile(Profile());
		shell.Run("button Initialize Facebook");
		shell.Run("wait 31");
		Engine.Frames(3);
		Assert.Equal("1001 - Ann", TestHost.Label("lbInfo"));
		Assert.Equal("1001", PlayerPrefs.GetString("ID"));
	}

	/// <summary>With an account the login flow ends and nothing times out; when the plug-in reports a login but the
	/// user's own request fails, the failure is logged and the timeout tells of it.</summary>
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheLoginTimesOutOnlyWhenItsRequestFails(bool account)
	{
		// Without an account only the scene is started, and the listener is then told that a login
		// succeeded, so the request for the user fails.
		Host.Shell shell = account ? Login(Profile()) : TestHost.Start("facebook");
		NGUIFacebook facebook = TestHost.Get<NGUIFacebook>("NGUIFacebook");
		bool timedOut = false;
		facebook.OnFacebookTimeOutMethod += () => timedOut = true;
		if (!account)
		{
			TestHost.Get<FacebookEventListener>("facebookEventListener").OnFacebookLoginMethod(true);
		}
		shell.Run("wait 31");
		Assert.Equal(!account, timedOut);
		// After the timeout the component is expected to read as null; with an account it is still
		// there.
		Assert.Equal(account, facebook != null);
		Assert.Empty(TestHost.Exceptions);
	}

	/// <summary>Completion comes when no friend has the game, and when one friend's score request fails
	/// (Bob leaves the friends between the list and his score).</summary>
	[Theory]
	[InlineData(false, "Ann - 40, ")]
	[InlineData(true, "Ann - 40, Cid - 20, ")]
	public void TheFriendListIsShownWhenNoFriendPlaysOrAScoreRequestFails(bool friendsPlay, string expected)
	{
		FacebookProfile p = Profile();
		// The &= keeps installed true only where it was already true and friendsPlay is true; Dan
		// stays out either way.
		foreach (FacebookUser friend in p.friends) friend.installed &= friendsPlay;
		Host.Shell shell = Login(p);
		shell.Run("button Get User Score");
		Engine.Frames(2);
		shell.Run("button Get Friend Info");
		// Bob is removed after the friend request but before the frames run, so his score request
		// fails. Cid's score still arrives when friends play, and Ann's own 40 is always listed.
		p.friends.RemoveAt(0);
		Engine.Frames(3);
		Assert.Equal(expected, TestHost.Label("lbFriendInfo"));
		Assert.Empty(TestHost.Exceptions);
	}

	[Fact]
	public void GetAppUserScoreReadsTheGamesScores()
	{
		Login(Profile());
		object scores = null;
		TestHost.Get<NGUIFacebook>("NGUIFacebook").GetAppUserScore("200200200200", (error, result) => scores = result);
		Engine.Frames(2);
		// Ann, Bob and Cid have scores and Dan has none, so data holds three entries.
		Assert.Equal(3, ((System.Collections.ArrayList)Assert.IsType<System.Collections.Hashtable>(scores)["data"]).Count);
	}

	[Fact]
	public void PostToFacebookPostsThisFramesScreenshotWithTheBestScore()
	{
		FacebookProfile p = Profile();
		Host.Shell shell = Login(p);
		EnterHub(shell);
		// Exactly one post is expected, and its text must carry this best score of 3000.
		PlayerPrefs.SetInt("TOTAL_BEST_SCORE", 3000);
		shell.Run("send RankingFacebook PostToFacebook");
		Engine.Frames(3);
		Assert.Single(p.posts);
		Assert.Contains("3000", p.posts[0]);
		Assert.Empty(TestHost.Exceptions);
	}

	[Fact]
	public void TheFriendsRankingHidesItsLoadingWhenTheScoreServerIsDown()
	{
		Host.Shell shell = Login(Profile());
		// Points WWW at a loopback port where nothing is expected to listen, so the ranking's
		// requests fail while the scene still loads.
		System.Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
		EnterHub(shell);
		Assert.Equal("result", Engine.sceneName);
		Assert.False(TestHost.Get<RankingFacebook>("RankingFacebook").m_spLoading.gameObject.activeSelf);
	}

	/// <summary>
	/// Cid and Ann tie at 3000 and both take 2st, with Cid listed first; Eve's 100 gets plain rank
	/// 4 and the alpha sprite.
	/// </summary>
	[Theory]
	[InlineData("1001,Ann,3000,0,0\n1002,Bob,5000,0,0\n1003,Cid,3000,0,0\n1005,Eve,100,0,0\n",
		"Bob 5000 1st bg_item|Cid 3000 2st bg_item|Ann 3000 2st bg_item_me|Eve 100 4 alpha bg_item")]
	[InlineData("1001,Ann,7000,0,0\n1002,Bob,0,0,0\n1003,Cid,0,0,0\n1005,Eve,0,0,0\n",
		"Ann 7000 1st bg_item_me|Eve 0 2 alpha bg_item|Cid 0 2 alpha bg_item|Bob 0 2 alpha bg_item")]
	public void FriendsRankingSharesRanksOnEqualScoresAndGivesNoMedalForAZeroScore(string board, string expected)
	{
		FacebookProfile p = Profile();
		p.friends.Add(new FacebookUser { id = "1005", name = "Eve", installed = true });
		p.scores["1005"] = 10;
		EnterHub(Login(p, board));
		// The last field, the photo texture's name, is cut off before comparing.
		Assert.Equal(expected.Split('|'), Rows().ConvertAll(r => r.Substring(0, r.LastIndexOf(' '))));
		// lbMyOrder reads 1 when Ann heads the list and 2 when she ties behind Bob.
		Assert.Equal(expected.Split('|')[0].StartsWith("Ann") ? "1" : "2", TestHost.Label("lbMyOrder"));
	}

	/// <summary>
	/// A name that starts with escapes is decoded up to the first plain text, which is dropped:
	/// &amp;#x0041;&amp;#x0042;tail gives AB. A name that does not start with an escape comes back
	/// unchanged.
	/// </summary>
	[Theory]
	[InlineData("&#x0041;&#x006E;&#x006E;", "Ann")]
	[InlineData("&#xD64D;&#xAE38;&#xB3D9;", "\uD64D\uAE38\uB3D9")]
	[InlineData("&#x0041;&#x0042;tail", "AB")]
	[InlineData("Ann &#x0041;", "Ann &#x0041;")]
	public void HextoStringDecodesAnEscapedNameAndLeavesOthersAlone(string name, string expected)
	{
		TestHost.Start("facebook");
		Assert.Equal(expected, TestHost.Get<NGUIFacebook>("NGUIFacebook").HextoString(name));
	}

	[Fact]
	public void ANewBestThatPassesAFriendShowsTheRankChangeDialog()
	{
		EnterHub(Login(Profile()));
		// Sets the static result type and the prefs before reloading result, so the reload runs as
		// after a game scoring 6000.
		result.ResultSceneType = ResultType.Result;
		PlayerPrefs.SetInt("SCORE", 6000);
		PlayerPrefs.SetInt("LoadGame", 1);
		Application.LoadLevel("result");
		Engine.Frames(2);
		while (string.IsNullOrEmpty(TestHost.Label("RankingDialog/lbRankUpMyID")) && Engine.frameCount < 3000) Engine.Frame();
		Engine.Frames(40);
		string[] labels = { "lbRankUpMyID", "lRankUpMyRank", "lbRankUpMyScore", "lbRankDownID", "lRankDownRank", "lbRankDownScore" };
		// The old order shows first, Ann 2 and Bob 1, while RankingDown plays. 60 frames later the
		// ranks have swapped, and after 90 more the group is hidden.
		Assert.Equal(new[] { "Ann", "2", "6004", "Bob", "1", "5000" }, System.Array.ConvertAll(labels, l => TestHost.Label("RankingDialog/" + l)));
		Assert.Equal("show", TestHost.Played("RankingDialog/RankingDown"));
		Engine.Frames(60);
		Assert.True(TestHost.Find("RankingDialog/RankingGroup").activeSelf);
		Assert.Equal(new[] { "Ann", "1", "6004", "Bob", "2", "5000" }, System.Array.ConvertAll(labels, l => TestHost.Label("RankingDialog/" + l)));
		Engine.Frames(90);
		Assert.False(TestHost.Find("RankingDialog/RankingGroup").activeSelf);
	}
}
