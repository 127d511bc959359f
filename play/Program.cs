/*
 * Runs the game from text: Run resets the engine, sends its output to the given writer, registers
 * the scenes (the first argument can choose the first scene), boots and calls Engine.Settle before
 * reading anything. Each non-empty input line is echoed with "> " and dispatched by Command, which
 * turns it into input for the game and then settles or runs frames. The loop ends at end of input,
 * on "quit", or once the engine asks to quit; PlayerPrefs are saved afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>The start: builds the scenes, runs frames on simulated time and delivers typed commands as the player's input.</summary>
public static class Program
{
	public static void Main(string[] args) { Run(Console.In, Console.Out, args); }

	public static void Run(TextReader input, TextWriter output, string[] args)
	{
		Engine.Reset();
		Engine.Out = output;
		Scenes.Register(args.Length > 0 ? args[0] : null);
		Engine.Boot();
		Engine.Settle();
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			output.WriteLine("> " + line);
			int sp = line.IndexOf(' ');
			// Splits at the first space, so "drag 2 3 rr" gives cmd "drag" and arg "2 3 rr"; a
			// line with no space gets an empty arg.
			string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			if (cmd == "quit") break;
			Command(cmd, arg, output);
			output.Flush();
		}
		PlayerPrefs.Save();
		output.Flush();
	}

	static void Command(string cmd, string arg, TextWriter output)
	{
		string[] w = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		int i, j;
		float s;
		KeyCode k;
		switch (cmd)
		{
			case "click":
			case "press":
			case "release":
				// With several active objects of that exact name, the last one in
				// Engine.AllObjects order wins.
				GameObject g = Engine.AllObjects().LastOrDefault(o => o.activeInHierarchy && o.name == arg);
				if (g == null) { output.WriteLine("no active object " + arg); return; }
				// The touch position is set before the messages so that handlers reading it see
				// the object's screen point; with no main camera the raw world position is used.
				UICamera.lastTouchPosition = Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(g.transform.position) : (Vector2)g.transform.position;
				// click sends OnPress true, then false, then OnClick; press sends only true;
				// release sends only false.
				if (cmd != "release") g.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				if (cmd != "press") g.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				if (cmd == "click") g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				Engine.Settle();
				break;
			case "drag":
				if (w.Length < 3 || !int.TryParse(w[0], out i) || !int.TryParse(w[1], out j)) { output.WriteLine("usage: drag ROW COLUMN DIRECTIONS (l r u d)"); return; }
				// Directions may be spaced: "drag 2 3 r r d" joins them into "rrd".
				Scenes.Drag(i, j, string.Concat(w.Skip(2)), output);
				Engine.Settle();
				break;
			case "key":
				if (!Enum.TryParse(arg, true, out k)) { output.WriteLine("unknown key " + arg); return; }
				Input.Tap(k);
				Engine.Settle();
				break;
			case "wait":
				// Parses with the invariant culture, so "0.5" is read the same on any locale.
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) { output.WriteLine("usage: wait SECONDS"); return; }
				Engine.RunSeconds(s);
				break;
			case "show":
				Scenes.Show(output);
				break;
			default:
				output.WriteLine("unknown command " + cmd + " (click, press, release, drag, key, wait, show, quit)");
				break;
		}
	}
}
