// Stand-in for the Android plugin's Analytics and Alerts (local notifications): each track printed, notifications kept and printed.
using System.Collections.Generic;

namespace AndroidPlugin
{
	public static class Analytics
	{
		public static void trackAndDispatch(string track) { Core.Print("track: " + track); }
	}

	public static class Alerts
	{
		/// <summary>The scheduled notifications, as "in N s: message".</summary>
		public static readonly List<string> scheduled = new List<string>();

		public static void notify(int seconds, string message)
		{
			scheduled.Add("in " + seconds + " s: " + message);
			Core.Print("notification scheduled in " + seconds + " s: " + message);
		}

		public static void clear()
		{
			scheduled.Clear();
			Core.Print("notifications cleared");
		}

		internal static void Reset() { scheduled.Clear(); }
	}
}
