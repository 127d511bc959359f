using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;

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

	/// <summary>The game's timestamp (Values.getTimeStamp, seconds since 1970-01-01 08:00 UTC) of secondsAgo before now.</summary>
	public static int Stamp(int secondsAgo) { return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc)).TotalSeconds - secondsAgo; }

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
}
