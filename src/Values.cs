/*
 * Holds the game's constants, its saved progress and the statics that last one session. The saved
 * spell slots reach the session fields only through InitPlayerPrefs. From then on, AddLevelToSpell
 * writes each newly slotted spell to both the session field and its saved twin, so the two stay in
 * step. SpellLevel links each spell type to its saved level. GetPriceForNextLevel reads that
 * level, and AddLevelToSpell raises a level only while a next price exists. The score and star
 * setters keep a level's best result, never the latest.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The game's settings and progress. The PlayerPreference fields are saved in PlayerPrefs; the
/// plain statics last for the session.
/// </summary>
public static class Values {

	// Scenes, in build order.
	public const int SCENE_MENU = 0;
	public const int SCENE_MENU_SELECTOR = 1;
	public const int SCENE_MENU_SHOP = 2;
	public const int SCENE_LOADING = 3;
	public const int SCENE_GAME = 4;

	/// <summary>
	/// Sizes scoresSaved and starsSaved, so levels 1 to 20 each have a saved entry.
	/// </summary>
	public const int MaxNumberOfLevel = 20;
	/// <summary>
	/// 1800 seconds, that is 30 minutes.
	/// </summary>
	public const int SecondsForNewLife = 1800;
	public const int RewardPerPlayer = 100;

	// Mana a spell needs, out of the bar's 100.
	public const int FIOLE_EXPLOSIVE_COST = 50;
	public const int POUDRE_EXPLOSIVE_COST = 60;
	public const int FROG_RAIN_COST = 70;
	public const int SUPPR_COLOR_COST = 100;
	public const int FIOLE_TEMPORELLE_COST = 40;
	public const int MORE_MOVE_TIME_COST = 50;

	// Gold for levels 1 to 5 of a spell; the colour bomb has a single level.
	private static readonly int[] SPELL_PRICES = {200, 400, 700, 1100, 1600};
	/// <summary>
	/// Paid once: GetPriceForNextLevel asks it at level 0 and gives -1 from level 1 on.
	/// </summary>
	private const int SUPPR_COLOR_PRICE = 1500;

	// Facebook request objects: a life, and the reward for an invite.
	public const string LifeId = "life";
	public const string rewardId = "invite_reward";
	public const string gooGL = "http://m.gamestudio.example/MagicMatch3/";

	public static readonly Color BlueRGB = new Color(0.2f, 0.45f, 1f);
	public static readonly Color CyanRGB = new Color(0.2f, 0.9f, 1f);
	public static readonly Color GreenRGB = new Color(0.3f, 0.9f, 0.25f);
	public static readonly Color OrangeRGB = new Color(1f, 0.6f, 0.1f);
	public static readonly Color PinkRGB = new Color(1f, 0.4f, 0.8f);
	public static readonly Color PouvoirAvailable = new Color(1f, 1f, 1f, 1f);
	public static readonly Color PouvoirUnAvailable = new Color(0.5f, 0.5f, 0.5f, 1f);

	// Saved progress
	public static PlayerPreferenceInt LastLevelUnlocked = new PlayerPreferenceInt("LastLevelUnlocked", 1);
	public static PlayerPreferenceInt LastLevelSeenOnLevelSelector = new PlayerPreferenceInt("LastLevelSeenOnLevelSelector", 1);
	/// <summary>
	/// Indexed from 0, so level n is entry n - 1, as GetScore and GetStar do.
	/// </summary>
	public static PlayerPreferenceArrayInt scoresSaved = new PlayerPreferenceArrayInt("scoresSaved", MaxNumberOfLevel);
	public static PlayerPreferenceArrayInt starsSaved = new PlayerPreferenceArrayInt("starsSaved", MaxNumberOfLevel);
	public static PlayerPreferenceInt GoldNumber = new PlayerPreferenceInt("GoldNumber", 500);
	public static PlayerPreferenceInt AllGoldSpent = new PlayerPreferenceInt("AllGoldSpent");
	public static PlayerPreferenceInt NumberOfLife = new PlayerPreferenceInt("NumberOfLife", 5);
	public static PlayerPreferenceInt MaxNumberOfLife = new PlayerPreferenceInt("MaxNumberOfLife", 5);
	public static PlayerPreferenceInt LifeUsedLocalTimestamp = new PlayerPreferenceInt("LifeUsedLocalTimestamp", -1);
	public static PlayerPreferenceInt LifeUsedWebTimestamp = new PlayerPreferenceInt("LifeUsedWebTimestamp", -1);
	public static PlayerPreferenceInt fioleExplosiveLevel = new PlayerPreferenceInt("fioleExplosiveLevel");
	public static PlayerPreferenceInt poudreExplosiveLevel = new PlayerPreferenceInt("poudreExplosiveLevel");
	public static PlayerPreferenceInt frogRainLevel = new PlayerPreferenceInt("frogRainLevel");
	public static PlayerPreferenceInt supprColorLevel = new PlayerPreferenceInt("supprColorLevel");
	public static PlayerPreferenceInt fioleTemporelleLevel = new PlayerPreferenceInt("fioleTemporelleLevel");
	public static PlayerPreferenceInt moreMoveTimeLevel = new PlayerPreferenceInt("moreMoveTimeLevel");
	/// <summary>
	/// Each slot holds the spell type's int value; InitPlayerPrefs casts it back.
	/// </summary>
	public static PlayerPreferenceInt pouvoirSelected1Pref = new PlayerPreferenceInt("pouvoirSelected1", (int)GlobalEnums.pouvoirType.none);
	public static PlayerPreferenceInt pouvoirSelected2Pref = new PlayerPreferenceInt("pouvoirSelected2", (int)GlobalEnums.pouvoirType.none);
	public static PlayerPreferenceInt pouvoirSelected3Pref = new PlayerPreferenceInt("pouvoirSelected3", (int)GlobalEnums.pouvoirType.none);
	public static PlayerPreferenceInt totalCollect = new PlayerPreferenceInt("totalCollect");
	public static PlayerPreferenceInt DayLastRewardLocal = new PlayerPreferenceInt("DayLastRewardLocal", -1);
	public static PlayerPreferenceInt NbOfConsecutiveReward = new PlayerPreferenceInt("NbOfConsecutiveReward");
	public static PlayerPreferenceInt GoodJobCpt = new PlayerPreferenceInt("GoodJobCpt");
	public static PlayerPreferenceInt NumberOfLaunch = new PlayerPreferenceInt("NumberOfLaunch");
	public static PlayerPreferenceBool soundEnabled = new PlayerPreferenceBool("soundEnabled", true);
	public static PlayerPreferenceBool musicEnabled = new PlayerPreferenceBool("musicEnabled", true);
	public static PlayerPreferenceBool ManaboostUnlocked = new PlayerPreferenceBool("ManaboostUnlocked");
	public static PlayerPreferenceBool GoldboostUnlocked = new PlayerPreferenceBool("GoldboostUnlocked");
	public static PlayerPreferenceBool LifeboostUnlocked = new PlayerPreferenceBool("LifeboostUnlocked");
	public static PlayerPreferenceBool HasSeenSpellTuto = new PlayerPreferenceBool("HasSeenSpellTuto");
	public static PlayerPreferenceBool HasSeenAskRate = new PlayerPreferenceBool("HasSeenAskRate");
	public static PlayerPreferenceBool NeverShowAskAgain = new PlayerPreferenceBool("NeverShowAskAgain");
	public static PlayerPreferenceBool isFirstLaunch = new PlayerPreferenceBool("isFirstLaunch", true);
	public static PlayerPreferenceBool FirstFacebookLaunch = new PlayerPreferenceBool("FirstFacebookLaunch", true);

	// Session
	public static bool playerPrefInit = false;
	/// <summary>
	/// TutoManager reads this to pick the tutorial and the spell HUD to point at, so it must be set
	/// before the game scene runs.
	/// </summary>
	public static int LevelSelected = 1;
	public static int LAST_SCENE = SCENE_MENU;
	public static int SCENE_TO_LOAD = SCENE_MENU;
	/// <summary>
	/// These stay none until InitPlayerPrefs copies the saved slots in, even when slots were saved.
	/// </summary>
	public static GlobalEnums.pouvoirType pouvoirSelected1 = GlobalEnums.pouvoirType.none;
	public static GlobalEnums.pouvoirType pouvoirSelected2 = GlobalEnums.pouvoirType.none;
	public static GlobalEnums.pouvoirType pouvoirSelected3 = GlobalEnums.pouvoirType.none;
	public static int pouvoirSelectIndex = 1;
	public static bool DirectToSelector = false;
	public static bool DirectToSelectorForTuto = false;
	public static bool updatedLaunchNumber = false;
	public static bool SeenInvitePopup = false;
	public static int LastPubShown = 0;
	public static int WebAndLocalTimestampDiff = -1;
	public static string PlayerFacebookId = string.Empty;
	public static string PlayerFacebookName = string.Empty;
	/// <summary>
	/// hasFirendsFaceAlready searches this list, so each fetched face added here is found later by
	/// its id.
	/// </summary>
	public static List<FacebookFriendTexture> allFriendsFaces = new List<FacebookFriendTexture>();
	public static int moveTotalLevel1, moveTotalLevel2, moveTotalLevel3;
	public static int scoreTotalLevel1, scoreTotalLevel2, scoreTotalLevel3;

	/// <summary>
	/// Takes the saved spell slots into the session.
	/// </summary>
	public static void InitPlayerPrefs() {
		pouvoirSelected1 = (GlobalEnums.pouvoirType)pouvoirSelected1Pref.val;
		pouvoirSelected2 = (GlobalEnums.pouvoirType)pouvoirSelected2Pref.val;
		pouvoirSelected3 = (GlobalEnums.pouvoirType)pouvoirSelected3Pref.val;
		// Set last, after the three slots are copied.
		playerPrefInit = true;
	}

	/// <summary>
	/// Seconds since 1970-01-01 08:00 UTC, the base of Request's web time.
	/// </summary>
	public static int getTimeStamp() {
		// The cast to int drops the fraction of a second.
		return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	/// <summary>
	/// A 7 x 7 board of plain gems, indexed [row, column].
	/// </summary>
	public static int[,] getEmptyLevel() {
		// A fresh array on each call, with each cell 0.
		return new int[7, 7];
	}

	// Levels count from 1; the saved arrays from 0.
	public static int GetScore(int level) {
		// level must be between 1 and MaxNumberOfLevel for level - 1 to name a saved entry.
		return scoresSaved[level - 1].val;
	}

	public static void SetScore(int level, int score) {
		// Keeps only a better score: with 1200 saved, 900 changes nothing, 1500 replaces it. An
		// equal score writes nothing.
		if (score > scoresSaved[level - 1].val) {
			scoresSaved[level - 1].val = score;
		}
	}

	public static int GetStar(int level) {
		return starsSaved[level - 1].val;
	}

	public static void SetStar(int level, int star) {
		// Same rule as SetScore: the saved star count only rises.
		if (star > starsSaved[level - 1].val) {
			starsSaved[level - 1].val = star;
		}
	}

	public static string GetPouvoirIcon(GlobalEnums.pouvoirType type) {
		if (type == GlobalEnums.pouvoirType.none) {
			return string.Empty;
		}
		// The enum's int follows the prefix, so a type whose value is 3 gives "Magic_03".
		return "Magic_0" + (int)type;
	}

	/// <summary>
	/// Each of the six spell types maps to its own saved level; none, or any other value, gives
	/// null.
	/// </summary>
	private static PlayerPreferenceInt SpellLevel(GlobalEnums.pouvoirType type) {
		switch (type) {
		case GlobalEnums.pouvoirType.fioleExplosive: return fioleExplosiveLevel;
		case GlobalEnums.pouvoirType.poudreExplosive: return poudreExplosiveLevel;
		case GlobalEnums.pouvoirType.frogRain: return frogRainLevel;
		case GlobalEnums.pouvoirType.supprCouleur: return supprColorLevel;
		case GlobalEnums.pouvoirType.fioleTemporelle: return fioleTemporelleLevel;
		case GlobalEnums.pouvoirType.moreMoveGem: return moreMoveTimeLevel;
		}
		return null;
	}

	public static int GetSpellLevelAct(GlobalEnums.pouvoirType type) {
		PlayerPreferenceInt level = SpellLevel(type);
		// A type with no saved level, such as none, reads as level 0.
		return level == null ? 0 : level.val;
	}

	/// <summary>
	/// Gold for the spell's next level, or -1 when it has reached its last one.
	/// </summary>
	public static int GetPriceForNextLevel(GlobalEnums.pouvoirType type) {
		// Checked first, because none has no saved level to read.
		if (type == GlobalEnums.pouvoirType.none) {
			return -1;
		}
		int level = GetSpellLevelAct(type);
		// The colour bomb has a single level: 1500 at level 0, -1 once bought.
		if (type == GlobalEnums.pouvoirType.supprCouleur) {
			return level < 1 ? SUPPR_COLOR_PRICE : -1;
		}
		// Other spells go through the five prices: level 0 costs 200, level 4 costs 1600, and
		// level 5 gives -1.
		return level < SPELL_PRICES.Length ? SPELL_PRICES[level] : -1;
	}

	/// <summary>
	/// Raises the spell one level. A spell just unlocked takes the first empty slot, so the three
	/// slots fill as spells are bought.
	/// </summary>
	public static void AddLevelToSpell(GlobalEnums.pouvoirType type) {
		// Returns for none and for a spell already at its last level. Because of that, SpellLevel
		// below never gives null here. No gold is taken in this method.
		if (GetPriceForNextLevel(type) == -1) {
			return;
		}
		SpellLevel(type).val++;
		// Only a spell's first level, and only one not already in a slot, goes on to take a slot;
		// later upgrades stop here.
		if (SpellLevel(type).val != 1 || pouvoirSelected1 == type || pouvoirSelected2 == type || pouvoirSelected3 == type) {
			return;
		}
		// Slots are tried in order 1, 2, 3. With slots fioleExplosive, none, frogRain, a new spell
		// lands in slot 2. When all three are full, the spell is bought but left out of every
		// slot.
		if (pouvoirSelected1 == GlobalEnums.pouvoirType.none) {
			pouvoirSelected1 = type;
			pouvoirSelected1Pref.val = (int)type;
		} else if (pouvoirSelected2 == GlobalEnums.pouvoirType.none) {
			pouvoirSelected2 = type;
			pouvoirSelected2Pref.val = (int)type;
		} else if (pouvoirSelected3 == GlobalEnums.pouvoirType.none) {
			pouvoirSelected3 = type;
			pouvoirSelected3Pref.val = (int)type;
		}
	}

	/// <summary>
	/// The face already fetched for this Facebook id, or null.
	/// </summary>
	public static Texture2D hasFirendsFaceAlready(string id) {
		// A linear search that returns the first entry whose id matches by ordinal string
		// equality; with no match it gives null.
		foreach (FacebookFriendTexture f in allFriendsFaces) {
			if (f.friendId == id) {
				return f.friendFace;
			}
		}
		return null;
	}
}
