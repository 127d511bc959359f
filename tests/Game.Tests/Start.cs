using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

/// <summary>Runs the start (play/) as a user does: typed commands on standard input, in its own process, with its data in a new temporary folder.</summary>
public class Start
{
	public readonly string Dir = Directory.CreateTempSubdirectory("match3-").FullName;
	public readonly Dictionary<string, string> Env = new Dictionary<string, string>();

	public Start() { Env["GAME_DATA_DIR"] = Path.Combine(Dir, "data"); }

	/// <summary>Leaves PlayerPrefs as an earlier run saved them: a later launch with today's reward taken, and the given "Key=int" values.</summary>
	public Start Saved(string prefs = "")
	{
		var d = new Dictionary<string, string> { ["isFirstLaunch"] = "i:0", ["NumberOfLaunch"] = "i:1", ["DayLastRewardLocal"] = "i:" + DateTime.Now.DayOfYear };
		foreach (string kv in prefs.Split(' ', StringSplitOptions.RemoveEmptyEntries)) d[kv.Split('=')[0]] = "i:" + kv.Split('=')[1];
		Directory.CreateDirectory(Env["GAME_DATA_DIR"]);
		File.WriteAllText(PrefsFile, JsonSerializer.Serialize(d));
		return this;
	}

	/// <summary>The int that the runs saved under key.</summary>
	public int Pref(string key) { return int.Parse(JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(PrefsFile))[key].Substring(2)); }

	string PrefsFile { get { return Path.Combine(Env["GAME_DATA_DIR"], "PlayerPrefs.json"); } }

	/// <summary>The game's timestamp of secondsAgo before now.</summary>
	public static int Stamp(int secondsAgo) { return Values.getTimeStamp() - secondsAgo; }

	/// <summary>Types the commands (one a line, then quit) and answers what the start printed.</summary>
	public string Run(params string[] commands)
	{
		var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Play.dll"))
		{ RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		foreach (var e in Env) psi.Environment[e.Key] = e.Value;
		using var p = Process.Start(psi);
		var err = p.StandardError.ReadToEndAsync();
		p.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		err.Wait();
		return output;
	}

	/// <summary>Runs the commands; answers what each `show` printed, in order.</summary>
	public string[] RunShows(params string[] commands) { return Shows(Run(commands)); }

	/// <summary>What each `show` printed, in order.</summary>
	public static string[] Shows(string output) { return output.Split("> show\n").Skip(1).Select(s => s.Split("\n> ")[0] + "\n").ToArray(); }

	/// <summary>From Home, the level opened from the map as a user does (MenuManager takes a new screen 0.6 s after the last).</summary>
	public static string[] Open(int level) { return new[] { "wait 1", "click btn_Play", "wait 1", "click btn_lvl" + level, "click btn_PlayLevel" }; }

	/// <summary>The board's cells as `show` prints them, row by row.</summary>
	public static string[][] Board(string show)
	{
		return Enumerable.Range(0, 7).Select(i => Regex.Matches(show, "^  " + i + ":(.*)$", RegexOptions.Multiline).Last().Groups[1].Value
			.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
	}

	static char Colour(string cell) { return "BOGPC".Contains(cell[0]) ? cell[0] : '?'; }

	/// <summary>
	/// The drag of up to length cells (three by default), from a gem that is neither locked nor in prison, whose board then scores best by value
	/// (given the gems that go: runs of three and what their special gems reach); a wait when there is none. The held gem takes each crossed
	/// cell's place; keys, chests and free thieves may be crossed.
	/// </summary>
	public static string Pick(string show, Func<string[][], HashSet<(int i, int j)>, int> value, int length = 3)
	{
		string[][] b = Board(show);
		bool Held(string t) => Colour(t) != '?' && !t.Contains('L') && !t.Contains('$');
		string best = null;
		int bestValue = int.MinValue;
		void Try(string from, int i, int j, string path)
		{
			if (path.Length > 0 && value(b, Runs(b)) is int v && v > bestValue) { bestValue = v; best = from + path; }
			if (path.Length == length) return;
			foreach (var (di, dj, d) in new[] { (0, 1, 'r'), (1, 0, 'd'), (0, -1, 'l'), (-1, 0, 'u') })
			{
				int ni = i + di, nj = j + dj;
				if (ni < 0 || nj < 0 || ni > 6 || nj > 6 || !Held(b[ni][nj]) && !("KHT".Contains(b[ni][nj][0]) && !b[ni][nj].Contains('$'))) continue;
				(b[i][j], b[ni][nj]) = (b[ni][nj], b[i][j]);
				Try(from, ni, nj, path + d);
				(b[i][j], b[ni][nj]) = (b[ni][nj], b[i][j]);
			}
		}
		for (int i = 0; i < 7; i++)
			for (int j = 0; j < 7; j++)
				if (Held(b[i][j])) Try("drag " + i + " " + j + " ", i, j, "");
		return best ?? "wait 1";
	}

	/// <summary>The cells in runs of three or more gems of one colour, along rows and columns, and the gems that the special gems among them reach.</summary>
	static HashSet<(int i, int j)> Runs(string[][] b)
	{
		var runs = new HashSet<(int i, int j)>();
		for (int i = 0; i < 7; i++)
			for (int j = 0; j < 7; j++)
				foreach (var (di, dj) in new[] { (0, 1), (1, 0) })
				{
					int n = 1;
					while (i + n * di < 7 && j + n * dj < 7 && Colour(b[i][j]) != '?' && Colour(b[i + n * di][j + n * dj]) == Colour(b[i][j])) n++;
					for (int k = 0; n >= 3 && k < n; k++) runs.Add((i + k * di, j + k * dj));
				}
		var todo = new Queue<(int i, int j)>(runs);
		while (todo.Count > 0)
		{
			var (i, j) = todo.Dequeue();
			string t = b[i][j];
			foreach (var c in Enumerable.Range(0, 49).Select(n => (i: n / 7, j: n % 7)).Where(c => t.Contains('-') && c.i == i || t.Contains('|') && c.j == j
				|| t.Contains('+') && (c.i == i || c.j == j) || t.Contains('#') && Math.Abs(c.i - i) < 2 && Math.Abs(c.j - j) < 2))
				if (Colour(b[c.i][c.j]) != '?' && runs.Add(c)) todo.Enqueue(c);
		}
		return runs;
	}

	/// <summary>The gems that go, ten times over those that count (none: the most gems).</summary>
	public static Func<string[][], HashSet<(int i, int j)>, int> Aim(Func<string[][], int, int, bool> counts = null)
	{
		return (b, runs) => runs.Sum(c => counts != null && counts(b, c.i, c.j) ? 10 : 1);
	}
}
