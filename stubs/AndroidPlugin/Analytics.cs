// Stand-in for the Android plugin's Analytics and Alerts (local notifications): each track printed, notifications printed.

namespace AndroidPlugin
{
	public static class Analytics
	{
		public static void trackAndDispatch(string track) { Core.Print("track: " + track); }
	}

	public static class Alerts
	{
		public static void notify(int seconds, string message)
		{
			Core.Print("notification scheduled in " + seconds + " s: " + message);
		}

		public static void clear()
		{
			Core.Print("notifications cleared");
		}
	}
}
