using System;

/// <summary>
/// The settings types of PluginScript's inspector lists, and the values its calls take.
/// </summary>
public static class PluginProps {

	[Serializable]
	public class InApp {
		public string identifier;
		public bool paid;
		public string price;
		// Told when a transaction marks the item paid or unpaid.
		public Action<bool> changed = paid => { };
	}

	[Serializable]
	public class AdConfig {
		public string identifierAndroid;
		public string identifierOnSmallTabletAndroid;
		public string identifierOnTabletAndroid;
		public bool type_istablet;
		public AdUserPos position;
		public string keywords = string.Empty;
	}

	[Serializable]
	public class Achievement {
		public string idIOS;
		public string idAndroid;
	}

	[Serializable]
	public class Leaderboard {
		public string idIOS;
		public string idAndroid;
	}

	// The number before the slash in the plugin's "type/identifier" answers.
	public enum InAppType { InAppBuyed, InAppRestored }

	public enum AdUserPos { TOPLEFT, TOP, TOPRIGHT, LEFT, CENTER, RIGHT, BOTTOMLEFT, BOTTOM, BOTTOMRIGHT }

	// Banner indexes for showPub and hidePub; ALL names no banner, so every one is hidden.
	public static class AdProviders {
		public const int ALL = -1;
	}

	public enum CalendarUnit { Day, Week, Month }
}
