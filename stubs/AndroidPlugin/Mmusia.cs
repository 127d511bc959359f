// Stand-in for the Android plugin's publisher services (Mmusia: more games, news, rate; Zalrivia: the app of the day), printing what they would open.
// Setting: PLUGIN_APP_OF_THE_DAY = the promo the plugin answers, "name§iconURL§id§clickURL" (default: none, answered as "NOAPPOFDAY").
using System;

namespace AndroidPlugin
{
	public static class Mmusia
	{
		public static void showMoreGames() { Core.Print("more games: the publisher's games page"); }

		public static void showOtherGames() { Core.Print("other games: the publisher's other games list"); }

		public static void showNews() { Core.Print("news: the publisher's newsletter page"); }

		public static void showPromo() { Core.Print("promo: the publisher's promo screen"); }

		public static void startAsk4Rate() { Core.Print("ask4rate: launch counted"); }

		public static void showAsk4Rate() { Core.Print("ask4rate: rate dialog shown"); }
	}

	public static class Zalrivia
	{
		public static void sendAppOfTheDay()
		{
			string promo = Environment.GetEnvironmentVariable("PLUGIN_APP_OF_THE_DAY");
			if (string.IsNullOrEmpty(promo))
				promo = "NOAPPOFDAY";
			Core.Print("app of the day: " + promo);
			Core.Later(h => h.Mmusia_AppOfTheDayReady(promo));
		}

		public static void logAppOfDayClick(string id) { Core.Print("app of the day click: " + id); }
	}
}
