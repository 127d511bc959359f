// Stand-in for the Android plugin's Core: keeps the game's EventHandler and calls it back on the next frame, as the device would.
// Setting: PLUGIN_COUNTRY = the device's country code for getCountry (default: the country of LANG, as in fr_FR.UTF-8, else US).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace AndroidPlugin
{
	public static class Core
	{
		internal static EventHandler handler;

		public static void Initialize(EventHandler eventHandler)
		{
			handler = eventHandler;
			Print("initialized with " + eventHandler.GetType().Name);
		}

		public static bool IsAmazon() { return false; }

		public static bool HasFacebookApp() { return false; }

		public static string getCountry()
		{
			string c = Environment.GetEnvironmentVariable("PLUGIN_COUNTRY");
			if (!string.IsNullOrEmpty(c))
				return c;
			Match m = Regex.Match(Environment.GetEnvironmentVariable("LANG") ?? "", "^[a-z]+_([A-Z]{2})");
			return m.Success ? m.Groups[1].Value : "US";
		}

		public static void share(string msg, string subject, string title, string url)
		{
			Print("share: title=" + title + " subject=" + subject + " text=" + msg + " url=" + url);
		}

		public static void showBrowser(string url) { Print("browser: " + url); }

		public static void showGooglePlayGamePage() { Print("store page: this game's Google Play page"); }

		/// <summary>Forgets every call kept in memory, as a fresh device would; for tests that run one after another in one process.</summary>
		public static void ResetForTest()
		{
			handler = null;
			PluginRunner.Clear();
			GameServices.Reset();
			Inapp.Reset();
			Adskit.Reset();
		}

		internal static void Print(string line) { Engine.Out.WriteLine("[plugin] " + line); }

		/// <summary>Delivers a callback to the current EventHandler on the next frame.</summary>
		internal static void Later(Action<EventHandler> call)
		{
			PluginRunner.Add(() => { if (handler != null) call(handler); });
		}
	}

	/// <summary>Hidden runner that plays the device's answers one frame after the call: what is asked during a frame is readied at its LateUpdate and run at the next Update.</summary>
	internal class PluginRunner : MonoBehaviour
	{
		static List<Action> pending = new List<Action>();
		static List<Action> ready = new List<Action>();
		static PluginRunner runner;

		/// <summary>False once the engine has been reset under the runner (a new run in the same process).</summary>
		static bool Alive() { return runner != null && Engine.AllObjects().Contains(runner.gameObject); }

		internal static void Add(Action a)
		{
			if (!Alive())
			{
				Clear();
				GameObject go = new GameObject("AndroidPluginRunner");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<PluginRunner>();
			}
			pending.Add(a);
		}

		internal static void Clear()
		{
			pending.Clear();
			ready.Clear();
		}

		void Update()
		{
			List<Action> now = ready;
			ready = new List<Action>();
			foreach (Action a in now)
				try { a(); }
				catch (Exception x) { Engine.Report(x); }
		}

		void LateUpdate()
		{
			ready.AddRange(pending);
			pending.Clear();
		}
	}
}
