/*
 * Tests of the game's platform features: reminders, links, the rate popup, sign-in, cloud saves,
 * quitting, ads, the shop, the app of the day, fonts, web time, achievements and sound.
 * PlatformTests starts the game as its own process through Start, types commands and then checks
 * the printed text, the saved prefs and the cloud file. PlatformInProcessTests calls Program.Run
 * inside the test process with a Script reader, so a test's own actions run between commands and
 * can read live Unity objects. In-process runs change this process's environment and reset plugin
 * state, so their collection turns off parallel runs. WithCloud must be applied before Cloud,
 * which reads the path that WithCloud sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>The platform jobs (15's reminder, 20-26, 28-30 of JOBS.md) through the start, as the stand-ins print them.</summary>
public class PlatformTests
{
	/// <summary>The output from the command on.</summary>
	public static string After(string output, string command) { return output.Substring(output.IndexOf("> " + command + "\n")); }

	/// <summary>A cloud slot as another device saved it (the game's UTF-16 text).</summary>
	public static string Slot(int version, string data) { return "0;" + version + ";" + Convert.ToBase64String(Encoding.Unicode.GetBytes(data)); }

	/// <summary>
	/// Reverses Slot: splits the cloud file on ';', takes the third field and decodes its Base64 as
	/// UTF-16 text; without WithCloud the Env lookup throws.
	/// </summary>
	public static string Cloud(Start start) { return Encoding.Unicode.GetString(Convert.FromBase64String(File.ReadAllText(start.Env["PLUGIN_CLOUD_FILE"]).Split(';')[2])); }

	/// <summary>
	/// Puts the cloud file in the run's own temporary folder and returns the same Start, so it
	/// chains onto Saved.
	/// </summary>
	public static Start WithCloud(Start start) { start.Env["PLUGIN_CLOUD_FILE"] = Path.Combine(start.Dir, "cloud.txt"); return start; }

	[Fact]
	public void ADailyRewardSchedulesTomorrowsReminder()
	{
		// Yesterday's day of the year as the last reward day, so today's reward is due at launch.
		string output = new Start().Saved("DayLastRewardLocal=" + DateTime.Now.AddDays(-1).DayOfYear).Run();
		// Since '.' stops at a newline, the scheduling line must come right after "notifications
		// cleared"; with no match the group is empty and int.Parse throws, which fails the test.
		string seconds = Regex.Match(output, @"notifications cleared\n.*scheduled in (\d+) s: Your daily reward is waiting").Groups[1].Value;
		// Accepts anything from 12 h less a minute to 36 h, 43140 to 129600 s, so the reminder
		// only has to land on the next day.
		Assert.InRange(int.Parse(seconds), 12 * 3600 - 60, 36 * 3600);
	}

	[Fact]
	public void PromoShareMoreGamesNewsletterPrivacyAndRateOpenWhatTheyName()
	{
		// NumberOfLaunch=9 makes this the tenth launch, which brings up the rate popup that
		// btn_Yes answers first.
		string output = new Start().Saved("NumberOfLaunch=9").Run("click btn_Yes", "wait 1", "click btn_Share", "click btn_MoreGames", "click btn_OtherGames",
			"click btn_NewsLetter", "click btn_FacebookPage", "click btn_Settings", "click btn_PrivacyPolicy");
		Assert.Contains("[plugin] promo: the publisher's promo screen", output);
		// Pairs of button suffix and expected text, read two at a time below.
		string[] c = { "Yes", "[plugin] store page", "Share", "[plugin] share: title=Gem Magic subject=Gem Magic text=I'm playing Gem Magic", "MoreGames", "[plugin] more games",
			"OtherGames", "[plugin] other games", "NewsLetter", "OpenURL http://m.gamestudio.example/redir.aspx?quid=nl&", "FacebookPage", "OpenURL http://www.facebook.com/",
			"PrivacyPolicy", "OpenURL http://www.gamestudio.example/privacypolicy/" };
		// After starts at the first echo of the click and runs to the end, so each text need only
		// appear at or after its own click.
		for (int i = 0; i < c.Length; i += 2)
			Assert.Contains(c[i + 1], After(output, "click btn_" + c[i]));
	}

	[Fact]
	public void TheRatePopupComesEveryTenthLaunchAndNoCanMeanNeverAgain()
	{
		// The same Start is reused, so the second run keeps the same folder; Saved rewrites the
		// prefs file with only its defaults and the given keys.
		Start start = new Start().Saved("NumberOfLaunch=9");
		string output = start.Run("show", "click btn_No", "show");
		Assert.Contains("[Ask4Rate] label=\"Do you like Gem Magic? Please rate it!\"\n  buttons: btn_Yes btn_No", output);
		Assert.Contains("[plugin] track: Ask4Rate/No\n", output);
		// The second show, after No, must not print the popup again.
		Assert.DoesNotContain("[Ask4Rate]", After(output, "click btn_No"));
		// With HasSeenAskRate set, ticking btn_Check before No gives the never-again answer, and
		// the game saves NeverShowAskAgain.
		output = start.Saved("NumberOfLaunch=19 HasSeenAskRate=1").Run("click btn_Check", "click btn_No");
		Assert.Contains("[plugin] track: Ask4Rate/NoAndNeverAgain", output);
		// Pref parses the JSON the game saved and drops the two-character "i:" type prefix.
		Assert.Equal(1, start.Pref("NeverShowAskAgain"));
	}

	[Fact]
	public void PlayGamesSignsInAndShowsAchievementsAndLeaderboards()
	{
		// Signs in, shares so the share achievement unlocks, opens both lists and closes, then
		// opens level 5, dismisses two tutorial panels and drags one gem two cells left.
		string output = new Start().Saved("LastLevelUnlocked=5").Run(new[] { "wait 1", "click btn_GameCenter", "click btn_GPGSLogin", "wait 1", "show",
			"click btn_Share", "click btn_GameCenter", "click btn_Achievements", "click btn_Leaderboards", "click btn_Close" }
			.Concat(Start.Open(5)).Concat(new[] { "click btn_TutoOk", "click btn_TutoOk", "drag 1 6 ll" }).ToArray());
		// After sign-in the login button's label reads Sign out.
		Assert.Contains("[GPGS] btn_GPGSLogin/lbl_Login=\"Sign out\"\n  buttons: btn_GPGSLogin btn_Achievements btn_Leaderboards btn_Close", output);
		Assert.Contains("[plugin] achievements: com.renrivan.game.MagicMatch3.Share unlocked", output);
		Assert.Contains("[plugin] leaderboards: none", output);
		// Level 5's grid: the first drag lines up two runs of three, six gems in one step; the combo achievement comes once.
		Assert.Single(Regex.Matches(output, "achievement unlocked: com.renrivan.game.MagicMatch3.ComboBeginner"));
	}

	[Fact]
	public void CloudProgressIsLoadedAndMergedAfterSignInAndTheMergeCommitted()
	{
		// The local copy has more gold and a better level-1 score; the cloud copy has the higher
		// unlocked level.
		Start start = WithCloud(new Start().Saved("GoldNumber=900 LastLevelUnlocked=3 scoresSaved1=950 starsSaved1=3"));
		File.WriteAllText(start.Env["PLUGIN_CLOUD_FILE"], Slot(3, "LastLevelUnlocked:7/GoldNumber:300/AllGoldSpent:50/scoresSaved1:100/starsSaved1:1/$"));
		start.Run("wait 1", "click btn_GameCenter", "click btn_GPGSLogin", "wait 1");
		// The merge keeps the higher value per key: level 7 from the cloud, but score 950 and 3
		// stars from the device.
		Assert.Equal(7, start.Pref("LastLevelUnlocked"));
		Assert.Equal(950, start.Pref("scoresSaved1"));
		Assert.Equal(3, start.Pref("starsSaved1"));
		// The merged data is written back to the cloud slot, keeping the device's gold 900.
		Assert.Contains("LastLevelUnlocked:7/", Cloud(start));
		Assert.Contains("GoldNumber:900/", Cloud(start));
	}

	[Fact]
	public void EscapeOnHomeAsksToQuitAndYesQuits()
	{
		// Escape opens the quit dialog; No closes it, a second Escape reopens it, and Yes quits.
		string output = new Start().Saved().Run("wait 1", "key escape", "wait 1", "show", "click btn_Quit_No", "wait 1", "show", "key escape", "wait 1", "click btn_Quit_Yes", "show");
		Assert.Contains("[Quit]\n  buttons: btn_Quit_Yes btn_Quit_No", output);
		Assert.Contains("[plugin] ads: banner 1 hidden", After(output, "click btn_Quit_No"));
		Assert.Contains("[Home]", After(output, "click btn_Quit_No"));
		// After Yes the process ends before it reads the last show, so no further echo appears.
		Assert.DoesNotContain("> show", After(output, "click btn_Quit_Yes"));
	}
}

/// <summary>In-process runs set this process's environment: they run alone, after the other tests.</summary>
[CollectionDefinition("InProcess", DisableParallelization = true)]
public class InProcess { }

/// <summary>What no command reaches, or only the objects show: the start run in this process.</summary>
[Collection("InProcess")]
public class PlatformInProcessTests
{
	/// <summary>Typed lines; a test's own step (Action) runs between them, a Func gives the next line.</summary>
	class Script : TextReader
	{
		/// <summary>
		/// Holds strings, Actions and Func&lt;string&gt; in order.
		/// </summary>
		readonly Queue<object> steps;
		public Script(object[] s) { steps = new Queue<object>(s); }
		public override string ReadLine()
		{
			while (steps.Count > 0 && steps.Peek() is Action) ((Action)steps.Dequeue())();
			// An empty queue answers null, as a TextReader does at end of input.
			object o = steps.Count > 0 ? steps.Dequeue() : null;
			// A Func is called only now, so the line it builds sees the board as it stands at this
			// point.
			return o is Func<string> f ? f() : (string)o;
		}
	}

	/// <summary>Runs the start here with the start's settings, as a fresh device; answers what it printed.</summary>
	static string Run(Start start, params object[] script)
	{
		// The settings a separate process would get are put into this process's environment.
		foreach (var e in start.Env) Environment.SetEnvironmentVariable(e.Key, e.Value);
		// Plugin state is cleared so that each run starts as a fresh device.
		AndroidPlugin.Core.ResetForTest();
		StringWriter output = new StringWriter();
		try { Program.Run(new Script(script), output, new string[0]); }
		finally { foreach (var e in start.Env) Environment.SetEnvironmentVariable(e.Key, null); }
		return output.ToString();
	}

	[Fact]
	public void AnInterstitialShowsOnceLoadedAndLoadsTheNext()
	{
		Action show = () => PluginScript.Instance.InterstitielShow();
		// show + show combines two delegates, so two show calls run back to back in one step.
		string output = Run(new Start().Saved(), "wait 1", show + show, "wait 2", show, "wait 3");
		// Keeps only the command echoes and the interstitial lines.
		string ads = string.Join("\n", output.Split('\n').Where(l => l.StartsWith("> ") || l.Contains("interstitial")));
		// Traced: after loading, the first of the two calls shows the ad and the second prints
		// nothing; a show waits for the next load, and each shown ad starts a new load.
		Assert.EndsWith("interstitial 0 loading\n> wait 1\n[plugin] ads: interstitial 0 shown\n> wait 2\n[plugin] ads: interstitial 0 loading\n"
			+ "[plugin] ads: interstitial 0 shown\n> wait 3\n[plugin] ads: interstitial 0 loading", ads);
	}

	[Fact]
	public void TheBannersPlaceIsKeptUntilRemoveAdsIsPaid()
	{
		Start start = new Start().Saved();
		List<int> place = new List<int>();
		// The banner's place is read as the height of the widget on the PubFaker object.
		Action measure = () => place.Add(UnityEngine.Object.FindObjectOfType<PubFaker>().GetComponent<UIWidget>().height);
		// PayNextPurchaseForTest runs before the buy click, so that purchase succeeds; the place
		// measures 100, then 0 after buying, and 0 again in Settings.
		string output = Run(start, "wait 1", "click btn_Settings", "wait 16", measure, "click btn_Back", "wait 1", "click btn_InApp", (Action)AndroidPlugin.Inapp.PayNextPurchaseForTest,
			"click btn_Buy_GoldPack1", measure, "click btn_Close", "wait 1", "click btn_Settings", "wait 16", measure);
		Assert.Equal(new[] { 100, 0, 0 }, place);
		Assert.Contains("[plugin] ads: banner 0 hidden\n[plugin] ads: banner 1 hidden", output);
		Assert.DoesNotContain("shown", PlatformTests.After(output, "click btn_Close"));
		// A later separate run over the same folder must still keep the banner hidden.
		Assert.DoesNotContain("banner 0 shown", start.Run("wait 1", "click btn_Settings"));
	}

	[Fact]
	public void TheInAppShopsRowsCloseUpOverABoughtBoostEachTimeItOpens()
	{
		List<float> rows = new List<float>();
		// Keeps the y position of each active shop row, in list order.
		Action measure = () => rows = UnityEngine.Object.FindObjectOfType<InAppPanel>().items.Where(i => i.activeSelf).Select(i => i.transform.localPosition.y).ToList();
		Run(new Start().Saved("ManaboostUnlocked=1"), "wait 1", "click btn_InApp", "wait 1", "click btn_Close", "wait 1", "click btn_InApp", "wait 1", measure);
		// Seven rows spaced 90 apart from 315 down: the bought boost's row is gone and the rest
		// close up, here on the second opening.
		Assert.Equal(new[] { 315f, 225f, 135f, 45f, -45f, -135f, -225f }, rows);
	}

	[Fact]
	public void ACloudConflictKeepsTheCopyThatSpentMoreGold()
	{
		Start start = PlatformTests.WithCloud(new Start().Saved("LastLevelUnlocked=5 GoldNumber=700"));
		// After sign-in the cloud slot is overwritten by another device's copy during the run; the
		// shop purchase then saves and meets the conflict.
		string output = Run(start, "wait 1", "click btn_GameCenter", "click btn_GPGSLogin", "wait 1", "click btn_Close",
			(Action)(() => File.WriteAllText(start.Env["PLUGIN_CLOUD_FILE"], PlatformTests.Slot(1, "LastLevelUnlocked:12/GoldNumber:100/AllGoldSpent:5000/$"))),
			"wait 1", "click btn_Play", "wait 1", "click btn_Shop", "wait 1", "click btn_Buy");
		Assert.Contains("[plugin] cloud slot 0 conflict", output);
		// The cloud copy spent 5000 gold, so it wins and level 12 is kept.
		Assert.Equal(12, start.Pref("LastLevelUnlocked"));
		Assert.Equal(5000, start.Pref("AllGoldSpent"));
		Assert.Contains("LastLevelUnlocked:12/", PlatformTests.Cloud(start));
		Assert.Contains("GoldNumber:500/", PlatformTests.Cloud(start));
	}

	[Fact]
	public void TheAppOfTheDaysIconLoadsAndAClickOpensIt()
	{
		Start start = new Start().Saved();
		string icon = Path.Combine(start.Dir, "gemsaga.png");
		// A short byte file is written as the icon at a path in the run's folder.
		File.WriteAllBytes(icon, new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 64, 0, 0, 0, 64 });
		// Four '§'-separated fields: name, icon location, id 77 and the link opened on click.
		start.Env["PLUGIN_APP_OF_THE_DAY"] = "Gem Saga§file://" + icon + "§77§http://promo.example/gemsaga";
		string output = Run(start, "wait 2", "click AppOfTheDayIcon");
		// The loaded texture is named after the icon file, without its extension.
		Assert.Equal("gemsaga", UnityEngine.Object.FindObjectOfType<AppOfTheDayTexture>().GetComponent<UITexture>().mainTexture.name);
		Assert.Contains("> click AppOfTheDayIcon\n[plugin] app of the day click: 77\nOpenURL http://promo.example/gemsaga", output);
	}

	[Theory]
	[InlineData("RU", "ReplacementFont"), InlineData("FR", "RealFont")]
	public void TheCountriesThatFontReplaceNamesGetTheReplacementFont(string country, string font)
	{
		Start start = new Start().Saved();
		start.Env["PLUGIN_COUNTRY"] = country;
		Run(start);
		// The font's replacement depends only on the country that PLUGIN_COUNTRY sets.
		Assert.Equal(font, UnityEngine.Object.FindObjectOfType<FontReplace>().OriginalFont.replacement.name);
	}

	[Fact]
	public void TheWebTimeIsReadFromTheTimeServerOrMarkedUnavailable()
	{
		// Both listeners take a free port; none is stopped at once, so its address refuses
		// connections.
		TcpListener none = new TcpListener(IPAddress.Loopback, 0), server = new TcpListener(IPAddress.Loopback, 0);
		Start start = new Start().Saved();
		none.Start();
		start.Env["WEB_TIME_HOST"] = none.LocalEndpoint.ToString();
		none.Stop();
		server.Start();
		Task.Run(() =>
		{
			using Socket c = server.AcceptSocket();
			// Reads the request once, at most 64 bytes, before answering.
			c.Receive(new byte[64]);
			// The two-second delay lets the test check that the game goes on meanwhile.
			System.Threading.Thread.Sleep(2000);
			c.Send(Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\n\r\n<timestamp time=\"1700000000000000\"/>"));
		});
		List<int> seen = new List<int>();
		var clock = new System.Diagnostics.Stopwatch();
		// ask restarts the clock right after the request; nap stops it, then sleeps 2.5 s so the
		// answer can come before read.
		Action read = () => seen.Add(Values.LifeUsedWebTimestamp.val), ask = () => { Request.Instance.AskForWebTime(); clock.Restart(); },
			nap = () => { clock.Stop(); System.Threading.Thread.Sleep(2500); };
		// The host changes in the middle of the run, between the two asks.
		Run(start, "wait 1", ask, "wait 1", nap, "wait 1", read, (Action)(() => Environment.SetEnvironmentVariable("WEB_TIME_HOST", server.LocalEndpoint.ToString())), ask, "wait 1", nap, "wait 1", read);
		server.Stop();
		// -1 when none answers; then the server's microseconds since 1970, counted from 1970-01-01 08:00 as Values.getTimeStamp does.
		Assert.Equal(new[] { -1, 1700000000 - 8 * 3600 }, seen);
		// The game's frames go on while the server takes 2 s to answer.
		Assert.InRange(clock.ElapsedMilliseconds, 0, 1000);
	}

	/// <summary>A player's next drag, picked from the board shown, pink first (level 12 collects pink); a wait once the level has ended.</summary>
	static string Match()
	{
		// Once the level is won or lost, no more drags are picked.
		if (GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver) return "wait 1";
		StringWriter show = new StringWriter();
		Show.Print(show);
		// Aim scores each pink cell that goes at 10 and any other at 1, so drags that clear pink
		// come first.
		return Start.Pick(show.ToString(), Start.Aim((b, i, j) => b[i][j][0] == 'P'));
	}

	/// <summary>From Home: the level (its board seeded) opened from the map, a number of drags, then the given steps.</summary>
	static object[] Play(int level, int drags, params object[] then)
	{
		// The seed is set to the level number before it opens, so each board repeats; the drags
		// stay Funcs and are picked only when read.
		return new object[] { (Action)(() => UnityEngine.Random.seed = level) }.Concat(Start.Open(level)).Append("wait 2")
			.Concat(Enumerable.Repeat<object>((Func<string>)Match, drags)).Concat(then).ToArray();
	}

	[Fact]
	public void AWonLevelEarnsAchievementsAndALeaderboardScore()
	{
		Start start = new Start().Saved("LastLevelUnlocked=15");
		string output = Run(start, new object[] { "wait 1", "click btn_GameCenter", "click btn_GPGSLogin", "wait 1", "click btn_Close" }.Concat(Play(12, 20, "wait 2")).ToArray());
		Assert.Contains("track: LevelWon/0012", output);
		// The leading [1-9] requires a score that does not start with 0.
		Assert.Matches(@"\[plugin\] leaderboard YOUR_LEADERBOARD_ID: submitted [1-9]", output);
		Assert.Matches(@"\[plugin\] achievement com.renrivan.game.MagicMatch3.100gems \+[1-9]", output);
		Assert.Matches(@"\[plugin\] achievement com.renrivan.game.MagicMatch3.100stars \+[1-3]", output);
	}

	/// <summary>Hears what the game's audio channels play, frame by frame.</summary>
	class Ear : MonoBehaviour
	{
		public HashSet<string> heard = new HashSet<string>();
		/// <summary>
		/// Adds the clip name of every AudioSource on this object that plays during a frame.
		/// </summary>
		void Update() { foreach (AudioSource a in GetComponents<AudioSource>()) if (a.isPlaying) heard.Add(a.clip.name); }
	}

	[Fact]
	public void SoundAndMusicPlayAndObeyTheToggles()
	{
		Ear ear = null;
		List<string[]> heard = new List<string[]>();
		// Saves the previous Ear's set and attaches a new Ear, so each heard entry covers the span
		// between two listen calls.
		Action listen = () => { if (ear != null) heard.Add(ear.heard.ToArray()); ear = GameObject.Find("SoundManager").AddComponent<Ear>(); };
		// Level 14 with the explosive vial (50 mana): played until it is charged, cast, and its gem selection cancelled by Escape.
		// Then the more-move spell (50): its cooldown loop stops after its three turns, though sound was turned off meanwhile.
		Func<string> charge = () => GameManager.Instance.player.mana.mana < 50 ? Match() : "wait 0";
		// heard[0] is home up to Settings; [1] the toggles; [2] the first drags with both off; [3]
		// play after both are turned back on; [4] the vial awaiting a gem; [6] after Escape; [7]
		// the cooldown; [9] after its turns.
		Run(new Start().Saved("LastLevelUnlocked=15 ManaboostUnlocked=1 pouvoirSelected1=1 fioleExplosiveLevel=3 pouvoirSelected2=6 moreMoveTimeLevel=3"),
			new object[] { listen, "wait 1", "click btn_Settings", listen, "click btn_Music", "click btn_Sound", "wait 1", "click btn_Back", listen }
			.Concat(Play(14, 2, listen, "click btn_Pause", "click btn_Music", "click btn_Sound", "click btn_Resume", "wait 1", (Func<string>)Match, "wait 1", listen))
			.Concat(Enumerable.Repeat<object>(charge, 30)).Concat(new object[] { "click Spell1", listen, "key escape", listen, "wait 1", listen })
			.Concat(Enumerable.Repeat<object>(charge, 30)).Concat(new object[] { "click Spell2", "wait 1", listen, "click btn_Pause", "click btn_Sound", "click btn_Resume" })
			.Concat(Enumerable.Repeat<object>((Func<string>)Match, 4)).Concat(new object[] { "wait 2", listen, "wait 1", listen }).ToArray());
		Assert.Contains("music_menu", heard[0]);
		Assert.Contains("sfx_menu_click", heard[0]);
		Assert.Equal(new[] { "sfx_menu_click" }, heard[1]);
		Assert.Empty(heard[2]);
		Assert.Contains("music_ingame", heard[3]);
		Assert.Contains("sfx_ingame_move_gemme", heard[3]);
		Assert.Contains("sfx_ingame_bonus_waitactivated_loop", heard[4]);
		Assert.DoesNotContain("sfx_ingame_bonus_waitactivated_loop", heard[6]);
		Assert.Contains("music_ingame", heard[6]);
		Assert.Contains("sfx_ingame_bonus_cooldown_loop", heard[7]);
		Assert.DoesNotContain("sfx_ingame_bonus_cooldown_loop", heard[9]);
	}
}
