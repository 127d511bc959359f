using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Start;

/// <summary>
/// Each goal kind of job 6 through the start: a level of that kind is played, each drag picked from the board it shows,
/// until its mission bar has moved and the level is won or lost by its goal. The refill is random, so the picks aim at the goal.
/// Level 4's win leads on to the menu's spell-shop tutorial (job 11).
/// </summary>
public class GoalTests
{
	/// <summary>Opens the level from the map and plays up to max drags, each the best by value, until the level ends, then types the commands given; answers what they printed.</summary>
	static string Play(int level, Func<string[][], HashSet<(int i, int j)>, int> value, int max = 25, int length = 3, params string[] then)
	{
		using var game = new Session(new Start().Saved("LastLevelUnlocked=" + level));
		foreach (string c in Open(level)) game.Do(c);
		string all = game.Do("show"), show = all;
		for (int k = 0; k < max && !Regex.IsMatch(all, Ended); k++) all += game.Do(Pick(show, value, length)) + (show = game.Do("show"));
		foreach (string c in then) all += game.Do(c);
		return all;
	}

	const string Ended = "track: Level(Won|Lost)|\\[ContinuePopup\\]|\\[GameOver\\]";

	/// <summary>The smallest runs, so that play moves the level on without cascades.</summary>
	static int Small(string[][] b, HashSet<(int i, int j)> runs) { return runs.Count == 0 ? -100 : -runs.Count; }

	static int Left(string show) { var m = Regex.Matches(show, "lbl_Time=\"(\\d+):(\\d+)\"").Last(); return int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value); }

	[Fact]
	public void ScoreRisesWithPlayAndWinsTheLevel()
	{
		string s = Play(2, Aim());
		Assert.Contains("lbl_Score=\"Score: 0 / 600\" lbl_Moves=\"15 moves\"", s);
		Assert.Matches("Score: [1-9]\\d+ / 600\" lbl_Moves=\"14 moves\"", s);
		Assert.Contains("track: LevelWon/0002", s);
		Assert.True(int.Parse(Regex.Matches(s, "Score: (\\d+)").Last().Groups[1].Value) >= 600);
	}

	[Fact]
	public void MovesCountDownAndTheLastOneLosesTheLevel()
	{
		// A drag right and back leaves the board as it was but counts one move.
		using var game = new Session(new Start().Saved("LastLevelUnlocked=2"));
		foreach (string c in Open(2).Append("drag 3 3 rl")) game.Do(c);
		Assert.Contains("lbl_Moves=\"14 moves\"", game.Do("show"));
		string s = string.Concat(Enumerable.Range(0, 14).Select(k => game.Do("drag 3 3 rl"))) + game.Do("wait 3") + game.Do("show");
		Assert.Contains("track: LevelLost/0002/Moves", s);
		Assert.Contains("lbl_Moves=\"0 move\"", s);
		Assert.Contains("[GameOver] lbl_Score=\"Score: 0 / 600\"", s);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(3)]
	public void ATimedLevelGivesStarsByTheTimeItTookAndKeepsTheBest(int best)
	{
		// Level 3: 800 points in 90 s; three stars with more than 8 s left (5% of the time, twice), two with more than 4.
		Start start = new Start().Saved("LastLevelUnlocked=3 starsSaved2=" + best);
		using var game = new Session(start);
		foreach (string c in Open(3)) game.Do(c);
		string show = game.Do("show");
		// Small runs up to 300 points, then the clock runs down to 8 s, then the biggest runs.
		while (int.Parse(Regex.Match(show, "Score: (\\d+)").Groups[1].Value) < 300) { game.Do(Pick(show, Small)); show = game.Do("show"); }
		game.Do("wait " + (Left(show) - 8));
		string s = "";
		for (int k = 0; k < 5 && !s.Contains("LevelWon"); k++) s += game.Do(Pick(show, Aim())) + (show = game.Do("show"));
		Assert.Contains("track: LevelWon/0003", s);
		game.Do("wait 5");
		show = game.Do("show");
		int left = Left(show), stars = Regex.Matches(Regex.Match(show, "\\[stars\\].*").Value, "Star\\b").Count;
		Assert.InRange(left, 0, 8);
		if (best == 0) {
			Assert.Equal(left > 4 ? 2 : 1, stars);
			Assert.Contains("lbl_GoldGain=\"+ " + new[] { 0, 20, 35, 50 }[stars] + "\"", show);
			return;
		}
		// A worse run keeps the best stars and pays no gold for them.
		Assert.Equal(3, start.Pref("starsSaved2"));
		Assert.Equal(3, stars);
		Assert.DoesNotContain("lbl_GoldGain", show);
	}

	[Fact]
	public void CollectingPlainGemsFillsTheirBarsAndWinsAndLevelFourOpensTheSpellShopTutorial()
	{
		// Level 4: ten blue and ten green gems. Won, it opens the menu's spell tutorial: the map's popup, then the shop's free first spell.
		string s = Play(4, Aim((b, i, j) => "BG".Contains(b[i][j][0])), 25, 3, "wait 5", "click btn_Next", "wait 1", "show", "click btn_TutoOk", "wait 1", "click btn_Shop", "wait 1",
			"show", "click btn_TutoOk", "click btn_Buy", "show");
		Assert.Contains("CollectBlue/label=\"0/10\" CollectGreen/label=\"0/10\"", s);
		Assert.Contains("track: LevelWon/0004", s);
		Assert.Contains("CollectBlue/label=\"10/10\" CollectGreen/label=\"10/10\"", s);
		string[] menu = Shows(s.Substring(s.IndexOf("> click btn_Next")));
		Assert.Contains("[map] 1 2 3 4*", menu[0]);
		Assert.Contains("[TutoPopup] labelTuto=\"You can now learn spells! Open the spell shop.\"", menu[0]);
		string gold = Regex.Match(menu[1], "lbl_Gold=\"\\d+\"").Value;
		Assert.Contains("btn_Buy/lbl_Price=\"Free\" lbl_Explanation=\"Explosion : ", menu[1]);
		Assert.Contains("[TutoPopup] labelTuto=\"Your first spell is free: learn Explosion!\"", menu[1]);
		Assert.Contains("[Shop] " + gold + " btn_Buy/lbl_Price=\"400\"", menu[2]);
		Assert.Contains("Spell_fioleExplosive/StarLabel=\"1\"", menu[2]);
		Assert.DoesNotContain("[TutoPopup]", menu[2]);
	}

	[Fact]
	public void CollectingGemsOnStartTilesFillsTheTransformedBarsAndWins()
	{
		// Level 13: three blue and three orange gems taken on a start tile (@).
		string s = Play(13, Aim((b, i, j) => "BO".Contains(b[i][j][0]) && b[i][j].Contains('@')), 30);
		Assert.Contains("CollectBlueTrans/label=\"0/3\" CollectOrangeTrans/label=\"0/3\"", s);
		Assert.Matches("  3: \\S+ +(\\S+@ +){5}\\S+\n", s);
		Assert.Contains("track: LevelWon/0013", s);
		Assert.Contains("CollectBlueTrans/label=\"3/3\" CollectOrangeTrans/label=\"3/3\"", s);
	}

	[Fact]
	public void JellyGoesLevelByLevelAndClearingItWins()
	{
		// Level 15: eight jelly cells, four of level 2 (12 levels), between two walls.
		string s = Play(15, Aim((b, i, j) => b[i][j].Contains('*')));
		Assert.Contains("IceBar/label=\"0/12\"", s);
		Assert.Contains("track: LevelWon/0015", s);
		Assert.Contains("IceBar/label=\"12/12\"", s);
	}

	[Fact]
	public void AKeyNextToAChestOpensItAndTwoChestsWin()
	{
		// Level 8: chests and keys come down with the refill; gems dragged through the key take it toward the chest.
		string s = Play(8, (b, runs) =>
		{
			var at = Enumerable.Range(0, 49).Select(n => (i: n / 7, j: n % 7, t: b[n / 7][n % 7])).ToArray();
			return runs.Count + at.Where(k => k.t == "K").SelectMany(k => at.Where(h => h.t == "H").Select(h => 100 * (14 - Math.Abs(k.i - h.i) - Math.Abs(k.j - h.j)))).DefaultIfEmpty(0).Max();
		}, 25, 4);
		Assert.Contains("ChestBar/label=\"0/2\"", s);
		Assert.Contains("track: LevelWon/0008", s);
		Assert.Contains("ChestBar/label=\"2/2\"", s);
	}

	[Fact]
	public void PrincessesReachingTheBottomAreSavedAndWin()
	{
		// Level 9: two princesses (Q) on the top row; gems taken under one let her fall.
		string s = Play(9, Aim((b, i, j) => Enumerable.Range(0, i).Any(k => b[k][j] == "Q")), 25, 4);
		Assert.Matches("  0: \\S+ +Q .* Q ", s);
		Assert.Contains("PrincessBar/label=\"0/2\"", s);
		Assert.Contains("track: LevelWon/0009", s);
		Assert.Contains("PrincessBar/label=\"2/2\"", s);
	}

	[Fact]
	public void ThievesNextToARunOfTheirColourGoToPrisonAndWin()
	{
		// Level 10: two thieves (T and their colour); a run of that colour beside one puts it in prison.
		string s = Play(10, Aim((b, i, j) => new[] { (i - 1, j), (i + 1, j), (i, j - 1), (i, j + 1) }.Any(c => c.Item1 >= 0 && c.Item1 < 7 && c.Item2 >= 0 && c.Item2 < 7
			&& b[c.Item1][c.Item2] == "T" + char.ToLower(b[i][j][0]))));
		Assert.Contains("ThiefBar/label=\"0/2\"", s);
		Assert.Contains("track: LevelWon/0010", s);
		Assert.Contains("ThiefBar/label=\"2/2\"", s);
	}

	[Fact]
	public void ABombThatCountsDownToZeroLosesTheLevel()
	{
		// Level 11: a bomb comes down with the first refill; drags right and back then pass turns without moving it.
		using var game = new Session(new Start().Saved("LastLevelUnlocked=11"));
		foreach (string c in Open(11)) game.Do(c);
		string show = game.Do("show");
		for (int k = 0; k < 5 && !Regex.IsMatch(show, " X\\d"); k++) { game.Do(Pick(show, Small)); show = game.Do("show"); }
		string[][] b = Board(show);
		int bomb = Array.FindIndex(b, r => r.Any(c => c[0] == 'X')), timer = int.Parse(b[bomb].First(c => c[0] == 'X').Substring(1));
		var (row, col) = Enumerable.Range(0, 42).Select(n => (n / 6, n % 6)).First(c => c.Item1 != bomb && b[c.Item1][c.Item2].Length == 1 && b[c.Item1][c.Item2 + 1].Length == 1);
		string s = "";
		for (int k = 0; k <= timer && !Regex.IsMatch(s, Ended); k++) s += game.Do("drag " + row + " " + col + " rl") + game.Do("show");
		Assert.InRange(timer, 4, 7);
		Assert.Matches(" X" + (timer - 1) + "\\s", s);
		Assert.Matches(" X0\\s", s);
		Assert.Contains("[ContinuePopup]", s);
		Assert.DoesNotContain("LevelWon", s);
	}
}
