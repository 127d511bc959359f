/*
 * Plays the game scenes and the level editor as a separate process driven by text commands (click,
 * drag, wait, key, show), then checks the printed scene text with string and regex assertions.
 * Fixed scripts go through Start's Run and RunShows, where the tests read s[k] as the output of
 * the k-th show. Session keeps one process open, so a test can read a board before it picks its
 * next drag. Seconds and Row pull the clock and one board row out of a printed show. Saved
 * preferences are read through start.Pref once the run is over.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using static Start;

/// <summary>
/// The game scene's jobs (5-8, 10, 11 of JOBS.md) and the level editor (27) through the start. Levels 1 and 5 have fixed
/// tutorial grids, so their drags are known; elsewhere the refill is random and a Session picks each move from the board.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Turns the first "mm:ss" clock in a show into seconds, so "01:30" gives 90; with no clock the
	/// groups are empty and int.Parse throws.
	/// </summary>
	static int Seconds(string show)
	{
		Match m = Regex.Match(show, "lbl_Time=\"(\\d+):(\\d+)\"");
		return int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value);
	}

	/// <summary>
	/// Finds the line "  i:" in multiline mode and returns its cells trimmed, so "  4: B   O ..."
	/// gives "B   O ..."; the colon keeps row 1 from matching row 10, and a missing row gives "".
	/// </summary>
	static string Row(string show, int i) { return Regex.Match(show, "^  " + i + ":(.*)$", RegexOptions.Multiline).Groups[1].Value.Trim(); }

	[Fact]
	public void DragsThatLineUpGemsExplodeThemScoreAndRefillTheBoard()
	{
		// Level 5's grid: holding row 4's orange, up, right, down, down lines up four blues on row 4 (a line gem where
		// the run's middle was); then blue, down, right lines up three blues in column 2 with the line gem, which clears row 4.
		string[] s = new Start().Saved("LastLevelUnlocked=5").RunShows(Open(5).Concat(new[] { "click btn_TutoOk", "click btn_TutoOk", "show",
			"drag 4 1 urdd", "show", "drag 2 1 dr", "show" }).ToArray());
		// s[0] is printed before any drag, so the score is 0 and all 20 moves remain.
		Assert.Contains("lbl_Score=\"Score: 0 / 1200\" lbl_Moves=\"20 moves\"", s[0]);
		Assert.Equal("B   O   C   B   P   C   O", Row(s[0], 4));
		// The B- in column 2 is the line gem that the first drag left on row 4.
		Assert.Equal("P   O   B-  P   P   C   O", Row(s[1], 4));
		// One drag spends one move, and the mana goes from 0 to a single digit.
		Assert.Matches("lbl_Score=\"Score: \\d+ / 1200\" lbl_Moves=\"19 moves\" lbl_Level=\"Level 5\" lbl_Mana=\"[2-9]/100\"", s[1]);
		Assert.Matches("lbl_Moves=\"18 moves\"", s[2]);
		// The second drag must score at least 75 + 50 + 6 * 25 = 275, and the refill may add more.
		Assert.True(int.Parse(Regex.Match(s[2], "Score: (\\d+)").Groups[1].Value) >= 75 + 50 + 6 * 25, s[2]);
		Assert.NotEqual(Row(s[1], 4), Row(s[2], 4));
		// After the refill, each of the seven rows holds seven cells that each start with a gem
		// letter, so no cell is left empty.
		for (int i = 0; i < 7; i++) Assert.Matches("^([BOGPC]\\S* *){7}$", Row(s[2], i));
	}

	[Fact]
	public void LevelsAreLostByTheirGoalsAndTheHudFollowsThem()
	{
		string[] s = new Start().Saved("LastLevelUnlocked=3").RunShows(Open(3).Concat(new[] { "show", "wait 60", "show", "wait 35", "show" }).ToArray());
		// Level 3 opens with a clock over one minute and no points.
		Assert.Contains("lbl_Score=\"Score: 0 / 800\" lbl_Time=\"01:", s[0]);
		// The 60 s wait moves the clock by 59 to 61 s, which leaves one second either way for
		// rounding.
		Assert.InRange(Seconds(s[0]) - Seconds(s[1]), 59, 61);
		Assert.DoesNotContain("[GameOver]", s[1]);
		// A further 35 s runs the clock out without a point scored, so the level is lost on time.
		Assert.Contains("lbl_Time=\"00:00\"", s[2]);
		// Opening level 3 spent one of the five lives, and the 500 starting gold is untouched.
		Assert.Contains("[GameOver] lbl_Score=\"Score: 0 / 800\" lbl_Level=\"Level 3\" lbl_Gold=\"500\" lbl_Life=\"4/5\"", s[2]);
		Assert.Contains("buttons: btn_Replay btn_Home", s[2]);
	}

	[Fact]
	public void WinningShowsTheGoodJobWithStarsGoldTheVideoOfferAndTheNextLevel()
	{
		Start start = new Start().Saved("LastLevelUnlocked=12");
		int gold;
		using (var game = new Session(start))
		{
			foreach (string c in Open(12)) game.Do(c);
			Assert.Contains("CollectPink/label=\"0/12\"", game.Do("show"));
			bool won = false;
			// Up to 20 drags, each picked from the current board to aim at pink gems, until the
			// output carries the LevelWon track.
			for (int k = 0; k < 20 && !won; k++) won = game.Do(Pick(game.Do("show"), Aim((b, i, j) => b[i][j][0] == 'P'))).Contains("track: LevelWon/0012");
			Assert.True(won);
			// The results screen is shown only after the wait.
			game.Do("wait 5");
			string s = game.Do("show");
			// The stars count the moves left (3 with more than 2 of 20); the gold pays them: 20, 35 or 50.
			int stars = Regex.Matches(Regex.Match(s, "\\[stars\\].*").Value, "Star\\b").Count, gain = new[] { 0, 20, 35, 50 }[stars];
			Assert.InRange(stars, 1, 3);
			// Three stars, for example, give 500 + 50 = 550 gold shown with "+ 50".
			Assert.Contains("[GoodJob] lbl_Level=\"Level 12\" lbl_Gold=\"" + (500 + gain) + "\" lbl_GoldGain=\"+ " + gain + "\"", s);
			Assert.Contains("buttons: btn_Next btn_Replay btn_Home", s);
			game.Do("wait 3");
			// The video offer appears a few seconds after the results screen and promises the same
			// gain again.
			Assert.Contains("[GoodJobVideoPopup] btn_Watch/labelWatch=\"Watch\" labelMain=\"Watch a video to win " + gain + " more gold!\"", game.Do("show"));
			game.Do("click btn_Watch");
			s = game.Do("show");
			// Watching the video doubles the gain: with three stars, 500 + 100 = 600 and "+ 100".
			Assert.Contains("lbl_Gold=\"" + (500 + 2 * gain) + "\" lbl_GoldGain=\"+ " + 2 * gain + "\"", s);
			Assert.DoesNotContain("[GoodJobVideoPopup]", s);
			game.Do("click btn_Next");
			s = game.Do("show");
			Assert.Matches("\\[LevelSelected\\].* labelLevel=\"- Level 13 -\"", s);
			Assert.Contains("[board] level 13,", s);
			// Back to the map through the pause and home screens, with a wait of one second after
			// each click so that the menu does not drop the next screen.
			foreach (string c in new[] { "click btn_PlayLevel", "wait 1", "click btn_Pause", "wait 1", "click btn_Home", "wait 1", "click btn_Play", "wait 1" }) game.Do(c);
			// The map marks level 12 with its stars and 13 as the current level.
			Assert.Contains("11 12" + new string('*', stars) + " [13] 14-20 locked", game.Do("show"));
			gold = 500 + 2 * gain;
		}
		// The gold is checked only after Dispose has made the process quit.
		Assert.Equal(gold, start.Pref("GoldNumber"));
	}

	[Fact]
	public void LosingOffersAContinueByVideoAndCancelShowsTheGameOver()
	{
		Start start = new Start().Saved("LastLevelUnlocked=14");
		string output = start.Run(Open(14).Concat(new[] { "show", "wait 125", "show", "click btn_Continue", "show", "wait 25", "show", "click btn_Replay", "show" }).ToArray());
		string[] s = Shows(output);
		// Level 14 starts with two minutes on the clock and an ice bar at 0 of 11.
		Assert.Contains("lbl_Time=\"02:00\" lbl_Level=\"Level 14\" lbl_Mana=\"0/100\" IceBar/label=\"0/11\"", s[0]);
		// 125 s runs the clock out, and the continue offer comes up instead of the game over.
		Assert.Contains("[ContinuePopup] btn_Continue/labelContinue=\"Watch\" labelMain=\"Out of luck! Watch a video to continue?\"", s[1]);
		Assert.DoesNotContain("[GameOver]", s[1]);
		Assert.Contains("[ads] video shown: rewardedVideoZone", PlatformTests.After(output, "click btn_Continue"));
		// Continuing gives the clock between 15 and 20 s back, so the further 25 s wait ends the
		// level.
		Assert.InRange(Seconds(s[2]), 15, 20);
		Assert.DoesNotContain("[ContinuePopup]", s[2]);
		Assert.Contains("[GameOver] IceBarRecap/missionLabel=\"0/11\" lbl_Level=\"Level 14\" lbl_Gold=\"500\" lbl_Life=\"4/5\"", s[3]);
		Assert.DoesNotContain("[ContinuePopup]", s[3]);
		Assert.Matches("\\[LevelSelected\\].* labelLevel=\"- Level 14 -\"", s[4]);
		// The run ends with three of the five lives.
		Assert.Equal(3, start.Pref("NumberOfLife"));

		// Cancel turns the continue offer down, and the game over follows.
		s = new Start().Saved("LastLevelUnlocked=14").RunShows(Open(14).Concat(new[] { "wait 125", "click btn_Cancel", "wait 3", "show" }).ToArray());
		Assert.Contains("[GameOver] IceBarRecap/missionLabel=\"0/11\"", s[0]);
		Assert.DoesNotContain("[ContinuePopup]", s[0]);
	}

	[Fact]
	public void PauseStopsTheClockTogglesSoundAndMusicAndEscapeClosesIt()
	{
		Start start = new Start().Saved("LastLevelUnlocked=3");
		string[] s = start.RunShows(Open(3).Concat(new[] { "show", "click btn_Pause", "wait 5", "click btn_Sound", "click btn_Music", "show",
			"click btn_Resume", "show", "key escape", "show", "key escape", "show", "key escape", "click btn_Home", "show" }).ToArray());
		// The pause screen replaces the game, and (dim) marks sound and music as switched off.
		Assert.Contains("[Pause]\n  buttons: btn_Resume btn_Sound(dim) btn_Music(dim) btn_Home", s[1]);
		Assert.DoesNotContain("[Game]", s[1]);
		// Five seconds spent paused move the clock by at most 4 s.
		Assert.InRange(Seconds(s[0]) - Seconds(s[2]), 0, 4);
		Assert.Contains("[Game] lbl_Score", s[2]);
		// Escape opens the pause, the next escape closes it, and the third opens it again so that
		// Home can be clicked.
		Assert.Contains("[Pause]", s[3]);
		Assert.DoesNotContain("[Pause]", s[4]);
		Assert.Contains("scene: Menu Home", s[5]);
		// Both switches are saved as 0.
		Assert.Equal(0, start.Pref("soundEnabled"));
		Assert.Equal(0, start.Pref("musicEnabled"));
	}

	[Fact]
	public void TheFirstLevelsTutorialAllowsOnlyItsDragsAndShowsItsPopups()
	{
		// No saved state is given, so Play goes straight to level 1 and its tutorial; "drag 3 3 r"
		// is not the tutorial's drag.
		string[] s = new Start().RunShows("click btn_Play", "show", "click btn_TutoOk", "drag 3 3 r", "show", "drag 0 0 rr", "show", "click btn_TutoOk", "drag 5 0 rr", "show");
		Assert.Contains("[TutoPopup] labelTuto=\"Hold a gem and drag it along the board to line up three gems of the same colour!\"", s[0]);
		Assert.Equal("P   C   O   P   P   C   B", Row(s[0], 0));
		Assert.Matches("\\[hand\\] on 0 [0-2]", s[0]);
		// The refused drag leaves row 3 unchanged and spends no move, since 20 moves remain.
		Assert.Equal("G   O   B   G   O   C   G", Row(s[1], 3));
		Assert.Contains("lbl_Score=\"Score: 0 / 400\" lbl_Moves=\"20 moves\"", s[1]);
		// The allowed drag on row 0 scores 50 or more and spends one move.
		Assert.Matches("lbl_Score=\"Score: ([5-9]\\d|\\d{3}) / 400\" lbl_Moves=\"19 moves\"", s[2]);
		Assert.NotEqual(Row(s[0], 0), Row(s[2], 0));
		Assert.Equal("G   B   O   G   G   C   O", Row(s[2], 5));
		Assert.Contains("[TutoPopup] labelTuto=\"The longer your drag, the more gems you can line up. Try it!\"", s[2]);
		// The hand hint moves from row 0 to row 5 for the second drag.
		Assert.Matches("\\[hand\\] on 5 [0-2]", s[2]);
		Assert.Contains("lbl_Moves=\"18 moves\"", s[3]);
		Assert.DoesNotContain("[hand]", s[3]);
		Assert.Contains("[TutoPopup]", s[3]);
	}

	[Fact]
	public void TheEditorTurnsClickedCellsIntoALevelStringThatLevelReads()
	{
		string output;
		// The "editor" argument starts the level editor instead of the menu; each button picks an
		// item, and the next cell click places it.
		using (var editor = new Session(new Start(), "editor"))
		{
			foreach (string c in new[] { "btn_Wall", "Cell_2_3", "btn_Jelly2", "Cell_4_4", "btn_Princess", "Cell_0_1", "btn_Lock", "Cell_5_5",
				"btn_MagicArea", "Cell_6_0", "btn_Bomb", "Cell_1_6", "btn_Thief", "Cell_3_0", "btn_Chest", "Cell_6_6", "btn_Generate" })
				editor.Do("click " + c);
			output = editor.Do("show");
		}
		// Cell_2_3 is row 2, column 3, where the wall now shows.
		Assert.Contains("  2: .   .   .   W", output);
		Assert.Contains("  6: .@  .   .   .   .   .   K", output);
		string level = Regex.Match(output, "lbl_Level=\"([^\"]*)\"").Groups[1].Value;
		// Positions are stored column first: the wall clicked on Cell_2_3 reads back as 3,2.
		Assert.Equal("#20###4,4,2|#1#1,0|#1#0,3|#3,2|#1#5,5,1|#0,6|", level);
		Level l = new Level();
		l.Init(level);
		// The generated level has a 20-move goal and no score goal.
		Assert.Equal(20, l.HasMoveCondition().GetMovesTotal());
		Assert.Null(l.HasScoreCondition());
		Assert.Equal(new[] { 4, 4, 2 }, l.jellyList.Single());
		Assert.Equal(new[] { 3, 2 }, l.wallList.Single());
		Assert.Equal(new[] { 5, 5, 1 }, l.lockList.Single());
		Assert.NotNull(l.HasPrincessCondition());
		Assert.NotNull(l.HasThiefCondition());
		Assert.NotNull(l.hasChestCondition());
		// Placing a bomb makes the level able to spawn bombs.
		Assert.True(l.canSpawnBombs());
	}
}

/// <summary>The start typed into one command at a time, so that the next move can be chosen from what the last printed.</summary>
sealed class Session : IDisposable
{
	/// <summary>
	/// The game process, which stays open from the constructor until Dispose.
	/// </summary>
	readonly Process p;

	public Session(Start start, string argument = "")
	{
		// Runs Play.dll from the test output folder under dotnet, with the given argument, and
		// with Start's environment copied over.
		var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Play.dll") + "\" " + argument)
		{ RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		foreach (var e in start.Env) psi.Environment[e.Key] = e.Value;
		p = Process.Start(psi);
		// Standard error is read and dropped, so a full error pipe cannot block the game.
		p.ErrorDataReceived += (o, e) => { };
		p.BeginErrorReadLine();
	}

	/// <summary>Types the command and answers what it printed (up to the answer to an unknown command "#" typed after it).</summary>
	public string Do(string command)
	{
		// The "#" after the command is not a known command, so its answer marks the end of this
		// command's output.
		p.StandardInput.Write(command + "\n#\n");
		p.StandardInput.Flush();
		var sb = new StringBuilder();
		for (string l; (l = p.StandardOutput.ReadLine()) != null && !l.StartsWith("unknown command #");)
			if (l != "> #") sb.Append(l + "\n");
		return sb.ToString();
	}

	public void Dispose()
	{
		// Quit is sent and input closed before waiting, so WaitForExit returns once the game has
		// ended.
		p.StandardInput.Write("quit\n");
		p.StandardInput.Close();
		p.WaitForExit();
		p.Dispose();
	}
}
