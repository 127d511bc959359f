using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Job 9 of JOBS.md through the start: each spell sits in the first HUD slot of a level that the test's play rarely wins
/// (14: 11 jelly layers in two minutes, which the spells spare but the frogs; 13: 30 moves), its mana is charged by play
/// (the saved mana boost, an in-app item, doubles what play gives), it is cast, seen at work on the board, the mana or
/// the moves, and cast again once recharged. A spell that asks for a gem takes the press of `drag I J x` (a touch
/// that stops at once: a tap) as the gem chosen.
/// </summary>
public class SpellTests
{
	static Session Open(int level, GlobalEnums.pouvoirType spell, string spellLevel)
	{
		var game = new Session(new Start().Saved("LastLevelUnlocked=15 ManaboostUnlocked=1 pouvoirSelected1=" + (int)spell + " " + spellLevel));
		foreach (string c in Start.Open(level)) game.Do(c);
		return game;
	}

	/// <summary>The drag that lines up the most gems and spares the goal's cells (jelly, start tiles), so that play charges the mana but rarely wins.</summary>
	static string Drag(string show) { return Start.Pick(show, (b, runs) => runs.Sum(c => b[c.i][c.j].Contains('*') || b[c.i][c.j].Contains('@') ? -10 : 1)); }

	static int Mana(string show) { return int.Parse(Regex.Match(show, "lbl_Mana=\"(\\d+)").Groups[1].Value); }

	static int Moves(string show) { return int.Parse(Regex.Match(show, "lbl_Moves=\"(\\d+)").Groups[1].Value); }

	/// <summary>The cells of the board, row by row (row * 7 + column).</summary>
	static string[] Cells(string show) { return Start.Board(show).SelectMany(r => r).ToArray(); }

	/// <summary>How many of the cells differ between two shows.</summary>
	static int Changed(string before, string after, params int[] cells) { return cells.Count(k => Cells(before)[k] != Cells(after)[k]); }

	/// <summary>Plays the drags that line up the most gems until the mana reaches cost; answers the show then.</summary>
	static string Charge(Session game, int cost)
	{
		string s = game.Do("show");
		for (int k = 0; k < 20 && Mana(s) < cost; k++)
		{
			game.Do(Drag(s));
			s = game.Do("show");
		}
		Assert.True(Mana(s) >= cost, s);
		return s;
	}

	/// <summary>Casts the first slot's spell, then taps or traces with the drag given; answers the show.</summary>
	static string Cast(Session game, string drag = null)
	{
		game.Do("click Spell1");
		if (drag != null) game.Do(drag);
		return game.Do("show");
	}

	[Fact]
	public void TheExplosiveVialClearsTheSquareAroundTheTappedGem()
	{
		using var game = Open(14, GlobalEnums.pouvoirType.fioleExplosive, "fioleExplosiveLevel=3");
		for (int cast = 0; cast < 2; cast++)
		{
			string before = Charge(game, 50), after = Cast(game, "drag 5 3 x");
			// Level 3: the 3 by 3 square, rows 4 to 6 and columns 2 to 4, is cleared and refilled.
			Assert.True(Changed(before, after, 30, 31, 32, 37, 38, 39, 44, 45, 46) >= 3, before + after);
		}
	}

	[Fact]
	public void TheTimeVialGivesMovesBackOnceItsManaIsFull()
	{
		using var game = Open(13, GlobalEnums.pouvoirType.fioleTemporelle, "fioleTemporelleLevel=1");
		string s = Cast(game);
		Assert.Contains("lbl_Moves=\"30 moves\"", s);
		Assert.Contains("lbl_Mana=\"0/100\"", s);
		for (int cast = 0; cast < 2; cast++)
		{
			string before = Charge(game, 40);
			game.Do("click Spell1");
			game.Do("wait 5");
			string after = game.Do("show");
			// Level 1: three moves more, one by one while its clock turns; the board is left alone.
			Assert.Equal(Moves(before) + 3, Moves(after));
			Assert.Equal(Mana(before) - 40, Mana(after));
			Assert.Equal(Cells(before), Cells(after));
		}
	}

	[Fact]
	public void TheFrogRainTakesGemsAndScoresThemOnceTheLastFrogHasLanded()
	{
		using var game = Open(14, GlobalEnums.pouvoirType.frogRain, "frogRainLevel=3");
		for (int cast = 0; cast < 2; cast++)
		{
			string before = Charge(game, 70);
			int mana = Mana(Cast(game));
			Assert.Equal(Mana(before) - 70, mana);
			// Level 3: three frogs take four gems each. Once the last has landed, the 12 score as one combo: 16 mana,
			// doubled, at once (unless the gems' own combos have filled the bar first).
			bool scored = false;
			for (int t = 0; t < 60; t++)
			{
				game.Do("wait 0.2");
				int now = Mana(game.Do("show"));
				scored |= now - mana >= 32 || now == 100;
				mana = now;
			}
			Assert.True(scored);
			Assert.True(Changed(before, game.Do("show"), Enumerable.Range(0, 49).ToArray()) >= 8);
		}
	}

	[Fact]
	public void MoreMoveTimeHoldsTheGemLongerForThreeTurns()
	{
		using var game = Open(14, GlobalEnums.pouvoirType.moreMoveGem, "moreMoveTimeLevel=1");
		// The best move after 60 cells (6 s at one cell each 0.1 s) of to and fro on its first step: a gem is held 5 s,
		// and then dropped where it started, so nothing lines up, unless the spell's 2.5 s more are running.
		string Long(string show)
		{
			string[] m = Drag(show).Split(' ');
			string step = m[3][0] + "" + "rlud"["lrdu".IndexOf(m[3][0])];
			return "drag " + m[1] + " " + m[2] + " " + string.Concat(Enumerable.Repeat(step, 30)) + m[3];
		}
		string s = Charge(game, 50);
		for (int cast = 0; cast < 2; cast++)
		{
			// Before the spell, and once its three turns have run, the long drag's gem is dropped where it started.
			game.Do(Long(s));
			string dropped = game.Do("show");
			Assert.Equal(Cells(s), Cells(dropped));
			s = Cast(game);
			Assert.Equal(Mana(dropped) - 50, Mana(s));
			game.Do(Long(s));
			string held = game.Do("show");
			Assert.True(Mana(held) > Mana(s), s + held);
			if (cast > 0) break;
			for (int turn = 0; turn < 2; turn++) game.Do(Drag(game.Do("show")));
			s = Charge(game, 50);
		}
	}

	[Fact]
	public void TheMagicLineBurnsTheGemsTracedThroughTheBoard()
	{
		using var game = Open(14, GlobalEnums.pouvoirType.poudreExplosive, "poudreExplosiveLevel=5");
		for (int cast = 0; cast < 2; cast++)
		{
			string before = Charge(game, 60);
			// Waiting for its line, the spell takes Escape as a cancel, not as a pause.
			game.Do("click Spell1");
			game.Do("key escape");
			Assert.DoesNotContain("[Pause]", game.Do("show"));
			// Level 5 burns a line of 15: the bottom row, two up, and back along row 4.
			string after = Cast(game, "drag 6 0 rrrrrruullllll");
			Assert.True(Changed(before, after, Enumerable.Range(28, 21).Where(k => k / 7 != 5 || k == 41).ToArray()) >= 6, before + after);
		}
	}

	[Fact]
	public void TheColourBombTakesEveryGemOfTheTappedColour()
	{
		using var game = Open(14, GlobalEnums.pouvoirType.supprCouleur, "supprColorLevel=1");
		for (int cast = 0; cast < 2; cast++)
		{
			string before = Charge(game, 100);
			string[] cells = Cells(before);
			// The commonest colour that no jelly cell holds (the level is won once its jelly is gone).
			string colour = "BOGPC".Select(c => c.ToString()).OrderBy(c => cells.Any(x => x.StartsWith(c) && x.Contains('*')))
				.ThenByDescending(c => cells.Count(x => x == c)).First();
			int at = Array.IndexOf(cells, colour);
			int[] had = Enumerable.Range(0, 49).Where(k => cells[k].StartsWith(colour)).ToArray();
			string after = Cast(game, "drag " + at / 7 + " " + at % 7 + " x");
			// Every cell that held the colour took a gem from above or a new one, mostly of other colours.
			Assert.True(had.Count(k => !Cells(after)[k].StartsWith(colour)) * 2 > had.Length, colour + before + after);
		}
	}
}
