/*
 * Drives the game end to end through Start players that share one temporary Graph JSON file, then
 * calls the Graph actions directly in this process. Player builds each Start from saved
 * preferences and FB_GRAPH_FILE, plus FB_USER when given, and Run or RunShows feeds it commands
 * such as click, drag, wait and show; the tests assert on the text that show prints. State passes
 * between players only through the Graph file and each Start's own preferences, so the order of
 * runs within a test is what sets up asks, gifts and invites. The second class instead sets
 * process environment variables, resets the Engine and pumps frames until each action's callback
 * answers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>Jobs 17 to 19: two players, each a start with its own data, on one Graph file (FB_GRAPH_FILE, FB_USER, FB_PICK).</summary>
public class FacebookTests
{
	/// <summary>
	/// Each call makes a new temporary folder, so no two tests share a Graph file; only the path is
	/// returned, and the file is not created here.
	/// </summary>
	static string NewGraph() { return Path.Combine(Directory.CreateTempSubdirectory("graph-").FullName, "graph.json"); }

	/// <summary>
	/// A null user leaves FB_USER unset in the start's Env, which the login test relies on for a
	/// login that is cancelled.
	/// </summary>
	static Start Player(string graph, string user, string prefs = "")
	{
		Start s = new Start().Saved(prefs);
		s.Env["FB_GRAPH_FILE"] = graph;
		if (user != null) s.Env["FB_USER"] = user;
		return s;
	}

	[Fact]
	public void FriendsProgressIsOnTheMapAfterHisWinAndLoginFromTheMapAfterLogout()
	{
		string g = NewGraph();
		// Bob wins level 1: the tutorial's two drags, then long drags across the board, by rows and by columns in turn.
		string[] zigzags = { "drag 0 0 rrrrrrdlllllldrrrrrrdlllllldrrrrrrdlllllldrrrrrr", "drag 0 0 ddddddruuuuuurddddddruuuuuurddddddruuuuuurdddddd" };
		// The 16 drags alternate rows and columns through i % 2, and the final show must print the
		// [GoodJob] screen; this win is what alice's map later reports as bob at 2.
		Assert.Contains("[GoodJob]", Player(g, "bob").Run(new[] { "click btn_Play", "wait 3", "click btn_TutoOk", "drag 0 0 rr", "click btn_TutoOk", "drag 5 0 rr", "click btn_TutoOk" }
			.Concat(Enumerable.Range(0, 16).Select(i => zigzags[i % 2])).Append("show").ToArray()));
		// Six show commands give six entries, read below in the same order: map, settings,
		// settings after btn_Facebook, map, settings after Home loads again, and map after the
		// login from the life popup.
		string[] shows = Player(g, "alice", "LastLevelUnlocked=5").RunShows("click btn_Play", "show", "click btn_Back", "wait 1", "click btn_Settings", "show", "click btn_Facebook", "show",
			"wait 1", "click btn_Back", "wait 1", "click btn_Play", "show", "click btn_Back", "wait 1", "click btn_Settings", "show",
			"click btn_Back", "wait 1", "click btn_Play", "wait 1", "click btn_Life", "click btn_FacebookLogin", "show");
		Assert.Contains("| avatar at 5 (alice) | bob at 2", shows[0]);
		// The \b keeps btn_Facebook from matching btn_FacebookLogin, so these checks see the
		// settings button alone.
		Assert.Matches(@"btn_Facebook\b", shows[1]);
		Assert.DoesNotMatch(@"btn_Facebook\b", shows[2]);
		// The newline right after 5 shows that no friend follows alice's avatar once she is logged
		// out.
		Assert.Contains("| avatar at 5\n", shows[3]);
		// Home loads again: the logout stays.
		Assert.DoesNotMatch(@"btn_Facebook\b", shows[4]);
		Assert.Contains("| avatar at 5 (alice) | bob at 2", shows[5]);
		Assert.DoesNotContain("[FacebookLogin]", shows[5]);
	}

	[Fact]
	public void LoginWithoutAUserIsCancelledAndThePopupStays()
	{
		// With no FB_USER, the btn_FacebookLogin click leaves the popup on screen and no friend on
		// the map; after closing, btn_Life opens the login popup again rather than the life
		// collector.
		string[] shows = Player(NewGraph(), null, "LastLevelUnlocked=5").RunShows("click btn_Play", "wait 1", "click btn_Life", "click btn_FacebookLogin", "show", "click btn_Close", "wait 1", "click btn_Life", "show");
		Assert.Contains("[FacebookLogin]", shows[0]);
		Assert.Contains("| avatar at 5\n", shows[0]);
		Assert.Contains("[FacebookLogin]", shows[1]);
		Assert.DoesNotContain("[LifeCollector]", shows[1]);
	}

	[Fact]
	public void AskedLifeIsSentByTheFriendAndCollectedOnce()
	{
		string g = NewGraph();
		Start bob = Player(g, "bob", "LastLevelUnlocked=3"), alice = Player(g, "alice", "LastLevelUnlocked=5 NumberOfLife=0 LifeUsedLocalTimestamp=" + Start.Stamp(0));
		bob.Run();
		// alice asks her friends for a life from the add-life popup; the ask reaches bob only
		// through the shared Graph file.
		alice.Run("click btn_Play", "wait 1", "click btn_AddLife", "click btn_AskFriends");
		// A request that carries no data, as one sent from outside the game, is passed over.
		JsonNode graph = JsonNode.Parse(File.ReadAllText(g));
		graph["objects"]["r0"] = new JsonObject { ["id"] = "r0", ["from"] = new JsonObject { ["id"] = "carol", ["name"] = "Carol" } };
		// Adding r0 to bob's apprequests edge makes it one of his requests; b[1] showing lbl_Empty
		// after one collect proves that it was not listed.
		graph["edges"]["bob/apprequests"].AsArray().Add("r0");
		File.WriteAllText(g, graph.ToJsonString());
		// b[0] is bob's life popup with alice's ask; b[1] is the popup reopened after btn_Collect,
		// which sends her the life that a[0] reports.
		string[] b = bob.RunShows("click btn_Play", "wait 1", "click btn_Life", "show", "click btn_Collect", "click btn_Close", "wait 1", "click btn_Life", "show");
		Assert.Contains("labelGift=\"alice asked you for a life.\"", b[0]);
		Assert.Contains("lbl_Empty=", b[1]);
		string[] a = alice.RunShows("click btn_Play", "wait 1", "click btn_Life", "show", "click btn_Collect", "show", "click btn_Close", "wait 1", "click btn_Life", "show");
		// alice still has 0 of 5 lives until she collects; then the count is 1/5, and the reopened
		// popup is empty with no btn_Collect, so the gift is taken only once.
		Assert.Contains("lbl_Life=\"0/5\"", a[0]);
		Assert.Contains("labelGift=\"bob sent you a life.\"", a[0]);
		Assert.Contains("lbl_Life=\"1/5\"", a[1]);
		Assert.Contains("lbl_Empty=", a[2]);
		Assert.DoesNotContain("btn_Collect", a[2]);
	}

	[Fact]
	public void InvitedFriendRewardsTheInviterWhoCollectsTheGoldOnce()
	{
		string g = NewGraph();
		Start alice = Player(g, "alice", "NumberOfLaunch=4"), bob = Player(g, "bob", "LastLevelUnlocked=2");
		// FB_PICK names bob as the friend picked when alice invites.
		alice.Env["FB_PICK"] = "bob";
		Assert.Contains("[InviteFriends]", alice.Run("show", "click btn_Invite"));
		// bob's first map shows the InviteReward popup; after btn_Send it is gone, and a later run
		// shows it no more.
		string[] b = bob.RunShows("click btn_Play", "show", "click btn_Send", "show");
		Assert.Contains("[InviteReward]", b[0]);
		Assert.DoesNotContain("[InviteReward]", b[1]);
		// alice's next run shows the reward once: 600 gold after the 100 for one joined friend.
		// Neither the popup nor a second payment comes back in her later runs.
		string[] a = alice.RunShows("show", "click btn_Ok", "show");
		Assert.Contains("[CollectReward] label=\"1 friends joined thanks to you: here are 100 gold!\"", a[0]);
		Assert.Contains("lbl_Gold=\"600\"", a[0]);
		Assert.DoesNotContain("[CollectReward]", a[1]);
		Assert.DoesNotContain("[InviteReward]", bob.Run("click btn_Play", "show"));
		Assert.Contains("lbl_Gold=\"600\"", alice.Run("show"));
		Assert.DoesNotContain("[CollectReward]", alice.Run("show"));
	}

	[Fact]
	public void FriendsWhoAlreadyPlayAreNotInvited()
	{
		string g = NewGraph();
		Start alice = Player(g, "alice", "NumberOfLaunch=4"), bob = Player(g, "bob", "LastLevelUnlocked=2");
		alice.Env["FB_PICK"] = "bob,carol";
		// bob runs first so that he already plays when alice invites, which is why he is left out.
		bob.Run();
		alice.Run("click btn_Invite");
		// The invite goes to carol, who does not play yet, and leaves out bob, alice's friend in the game.
		JsonNode graph = JsonNode.Parse(File.ReadAllText(g));
		// Each id in carol's apprequests is looked up in objects for its data and sender, so the
		// single entry must be INVITED from alice.
		Assert.Equal("INVITED alice", string.Join(",", graph["edges"]["carol/apprequests"].AsArray().Select(r => graph["objects"][(string)r]).Select(o => o["data"] + " " + o["from"]["id"])));
		// bob's edge is absent altogether, not just empty.
		Assert.Null(graph["edges"]["bob/apprequests"]);
	}
}

/// <summary>
/// Tests in this collection run with no other collection in parallel, since they change
/// process-wide environment variables and the static Engine.
/// </summary>
[CollectionDefinition("FacebookEnv", DisableParallelization = true)]
public class FacebookEnv { }

/// <summary>Job 31: the Graph actions no scene reaches, executed in this process against a temporary Graph file.</summary>
[Collection("FacebookEnv")]
public class FacebookOfferedActionsTests
{
	/// <summary>
	/// Set by Done or Fail; Await clears it first, so a null return means no callback came within
	/// the frame limit.
	/// </summary>
	string answer;
	void Done(string s) { answer = s; }
	void Fail(string e) { answer = "fail " + e; }

	/// <summary>
	/// Runs the action, then calls Engine.Frame up to 900 times until a callback answers; a failure
	/// comes back as text starting with fail, so the equality checks below fail and show that
	/// message.
	/// </summary>
	string Await(Action execute)
	{
		answer = null;
		execute();
		for (int i = 0; answer == null && i < 900; i++) Engine.Frame();
		return answer;
	}

	[Fact]
	public void EachOfferedActionAnswersWithWhatTheGraphHolds()
	{
		string dir = Directory.CreateTempSubdirectory("graph-").FullName, file = Path.Combine(dir, "graph.json");
		// alice's location, likes, item and request, and the app's one achievement, are what the
		// actions below must read back; carol alone is not installed.
		File.WriteAllText(file, @"{""users"":{
			""alice"":{""id"":""alice"",""name"":""Alice"",""installed"":true,""location"":{""id"":""108"",""name"":""Paris""}},
			""bob"":{""id"":""bob"",""name"":""Bob"",""installed"":true},""carol"":{""id"":""carol"",""name"":""Carol"",""installed"":false}},
			""objects"":{""l1"":{""id"":""l1"",""name"":""Gems"",""category"":""Game"",""created_time"":""2024-01-02""},
			""o1"":{""id"":""o1"",""type"":""game.item"",""title"":""Sword""},""r1"":{""id"":""r1"",""data"":""INVITED""},
			""a1"":{""id"":""a1"",""url"":""http://g/a1"",""type"":""game.achievement"",""title"":""First"",""image"":[{""url"":""http://g/a1.png""}],
			""description"":""Win"",""updated_time"":""2024-01-03"",""data"":{""points"":10}}},
			""edges"":{""alice/likes"":[""l1""],""alice/objects/game.item"":[""o1""],""alice/apprequests"":[""r1""],""app/achievements"":[""a1""]},""next"":1}");
		// SendScreenShot later reads shot.png by name from this folder, which GAME_DATA_DIR points
		// at; the three bytes are not an image.
		File.WriteAllBytes(Path.Combine(dir, "shot.png"), new byte[] { 1, 2, 3 });
		// A null value removes FB_PICK from the environment for this run, and saved keeps the old
		// values, null for unset ones, for the finally block to put back.
		var env = new Dictionary<string, string> { ["FB_GRAPH_FILE"] = file, ["FB_USER"] = "alice", ["FB_PICK"] = null, ["GAME_DATA_DIR"] = dir };
		var saved = env.Keys.ToDictionary(k => k, Environment.GetEnvironmentVariable);
		foreach (var e in env) Environment.SetEnvironmentVariable(e.Key, e.Value);
		try
		{
			// Resetting before and after keeps Engine state from other tests out of this one, and
			// this one's out of theirs.
			Engine.Reset();
			Assert.Contains("\"user_id\":\"alice\"", Await(() => new Login(Done, Fail).Execute()));
			Assert.Equal("108 Paris", Await(() => new GetLocation((id, name) => Done(id + " " + name), Fail).Execute()));
			// The + would show if more than one like came back, so the exact match also checks
			// that there is only one.
			Assert.Equal("l1 Gems Game 2024-01-02", Await(() => new GetLikes((ids, names, cats, times) => Done(ids[0] + " " + names[0] + " " + cats[0] + " " + times[0] + (ids.Length > 1 ? "+" : "")), Fail).Execute()));
			Assert.Equal("o1 game.item Sword", Await(() => new GetObjects("game.item", (ids, types, titles) => Done(string.Join(",", ids) + " " + types[0] + " " + titles[0]), Fail).Execute()));
			Assert.Equal("Bob", (string)JsonNode.Parse(Await(() => new GetQuery("bob?fields=name", Done, Fail).Execute()))["name"]);
			string post = (string)JsonNode.Parse(Await(() => new PostQuery("me/feed", new Dictionary<string, string> { ["message"] = "hello" }, Done, Fail).Execute()))["id"];
			Assert.Equal("hello", (string)JsonNode.Parse(Await(() => new GetQuery(post, Done, Fail).Execute()))["message"]);
			Assert.Contains("true", Await(() => new UpdateAchievement("a1", "title", "Winner", Done, Fail).Execute()));
			// Unlocked by its URL; the id in the answer is kept so that this unlock can be deleted
			// later.
			string unlocked = (string)JsonNode.Parse(Await(() => new UnlockAchievement("http://g/a1", Done, Fail).Execute()))["id"];
			Assert.Equal("http://g/a1", (string)JsonNode.Parse(Await(() => new GetQuery("me/achievements", Done, Fail).Execute()))["data"][0]["achievement"]);
			// up[0] != the stored time gives True, so the update above changed updated_time as
			// well as the title.
			Assert.Equal("http://g/a1 game.achievement Winner http://g/a1.png Win True 10 a1", Await(() => new GetAllAchievements((u, ty, ti, im, de, up, po, ids) =>
				Done(string.Join(" ", u[0], ty[0], ti[0], im[0], de[0], up[0] != "2024-01-03", po[0], ids[0])), Fail).Execute()));
			Assert.Contains("true", Await(() => new DeleteObject(unlocked, Done, Fail).Execute()));
			Assert.Contains("true", Await(() => new DeleteObject("o1", Done, Fail).Execute()));
			// After both deletes the item list is empty: Join gives nothing, and the callback
			// reads no index, which would throw on an empty list.
			Assert.Equal(" ", Await(() => new GetObjects("game.item", (ids, types, titles) => Done(string.Join(",", ids) + " "), Fail).Execute()));
			string photo = (string)JsonNode.Parse(Await(() => new SendScreenShot("my board", "shot.png", Done, Fail).Execute()))["id"];
			Assert.False(string.IsNullOrEmpty(photo));
			Assert.Equal("my board", (string)JsonNode.Parse(Await(() => new GetQuery(photo, Done, Fail).Execute()))["message"]);
			// carol is the only user not installed, so she alone is invitable.
			Assert.Equal("carol Carol", Await(() => new GetInvitableFriends((ids, names) => Done(string.Join(",", ids) + " " + names[0]), Fail).Execute()));
			// The deep link carries r1, alice's pending request.
			Assert.Equal("fbapp://authorize?request_ids=r1", Await(() => new GetDeepLink(Done, Fail).Execute()));
			// Posts a story to bob's feed as alice; the first entry of that feed must be this
			// story, with its name and its sender.
			string story = (string)JsonNode.Parse(Await(() => new StatusFeed("bob", "http://g/", "http://g/p.png", "Gems", "cap", "desc", "", "", "", "", Done, Fail).Execute()))["id"];
			JsonNode s = JsonNode.Parse(Await(() => new GetQuery("bob/feed", Done, Fail).Execute()))["data"][0];
			Assert.Equal(story, (string)s["id"]);
			Assert.Equal("Gems", (string)s["name"]);
			Assert.Equal("alice", (string)s["from"]["id"]);
		}
		finally
		{
			// Runs even when an assertion fails, so the environment is always restored.
			Engine.Reset();
			foreach (var e in saved) Environment.SetEnvironmentVariable(e.Key, e.Value);
		}
	}
}
