using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the start (play/) as a user does: typed commands on standard input, in its own process, with its data in a new temporary folder.</summary>
public class Start
{
	public readonly string Dir = Directory.CreateTempSubdirectory("match3-").FullName;
	public readonly Dictionary<string, string> Env = new Dictionary<string, string>();

	public Start() { Env["GAME_DATA_DIR"] = Path.Combine(Dir, "data"); }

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
