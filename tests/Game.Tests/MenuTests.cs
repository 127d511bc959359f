/*
 * Drives the menus through Start with saved preferences and command lists, then checks the printed
 * screens and the preferences that the run stored. Map is the script from home to the level map,
 * LevelOrLoading accepts either a loading scene or a level board, and Spells gives the four bought
 * spells. RewardTaken and Start.Stamp build day and time stamps relative to now, for the daily
 * reward and the return of lives.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>
/// The menu jobs (1-4, 12-16 of JOBS.md) through the start, then the rules they rest on. A user pauses between
/// screens: MenuManager drops a new stage asked for within 0.6 s of the last, hence the `wait 1`s.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Three commands in one newline-separated string: a wait, Play, and a wait.
	/// </summary>
	const string Map = "wait 1\nclick btn_Play\nwait 1";
	/// <summary>
	/// The tests append the level and a comma, as in "3,", and this binds only to the board branch,
	/// since the alternation leaves "^scene: Loading$" whole.
	/// </summary>
	const string LevelOrLoading = @"^scene: Loading$|\[board\] level ";

	[Fact]
	public void FirstLaunchShowsHomeAndPlayGoesStraightToLevelOne()
	{
		string[] s = new Start().RunShows("show", "click btn_Play", "show");
		// With no saved state there are 500 gold, 5 of 5 lives and no daily reward.
		Assert.Contains("[Home] lbl_Gold=\"500\" lbl_Life=\"5/5\"", s[0]);
		Assert.DoesNotContain("[DailyReward]", s[0]);
		Assert.Matches(LevelOrLoading + "1,", s[1]);
	}

	[Fact]
	public void MapShowsProgressMovesTheAvatarAndOpensAPreview()
	{
		// The stars are saved per level from 0, so starsSaved2=1 shows as "3*" and
		// scoresSaved2=950 as level 3's best score.
		string[] s = new Start().Saved("LastLevelUnlocked=5 LastLevelSeenOnLevelSelector=4 starsSaved0=3 starsSaved1=2 starsSaved2=1 scoresSaved2=950").RunShows(
			Map, "show", "wait 3", "click btn_lvl3", "show");
		Assert.Contains("scene: Menu Selector", s[0]);
		Assert.Contains("[map] 1*** 2** 3* 4 [5] 6-20 locked | avatar at ", s[0]);
		// After three seconds the avatar has gone from level 4 to 5, the last one unlocked.
		Assert.Contains("avatar at 5", s[1]);
		Assert.Contains("[LevelSelected] labelLevel=\"- Level 03 -\" labelScore=\"Score required: 800 / Best score: 950\"", s[1]);
	}

	[Fact]
	public void LockedLevelRefuses()
	{
		// Level 6 is past LastLevelUnlocked=5, so clicking it opens no preview.
		string[] s = new Start().Saved("LastLevelUnlocked=5").RunShows(Map, "click btn_lvl6", "show");
		Assert.Contains("[5] 6-20 locked", s[0]);
		Assert.DoesNotContain("[LevelSelected]", s[0]);
	}

	/// <summary>
	/// Each of the four spells is at level 1 and spell 5 is not bought; the trailing space lets
	/// more keys follow.
	/// </summary>
	const string Spells = "LastLevelUnlocked=5 fioleExplosiveLevel=1 poudreExplosiveLevel=1 frogRainLevel=1 supprColorLevel=1 ";

	[Fact]
	public void ChooseTheSpellOfASlot()
	{
		Start start = new Start().Saved(Spells + "pouvoirSelected1=1 pouvoirSelected2=2 pouvoirSelected3=3");
		string[] s = start.RunShows(Map, "click btn_lvl2", "click btn_PouvoirSelected2", "show", "click btn_Spell4", "click btn_Done", "show");
		// Spells held by the other slots, or not bought, cannot be picked.
		Assert.Contains("btn_Spell1[Magic_01](off)(dim) btn_Spell2[Magic_02] btn_Spell3[Magic_03](off)(dim) btn_Spell4[Magic_04] btn_Spell5[Magic_05](off)(dim)", s[0]);
		Assert.Contains("btn_PouvoirSelected1[Magic_01] btn_PouvoirSelected2[Magic_04] btn_PouvoirSelected3[Magic_03]", s[1]);
		Assert.DoesNotContain("[SelectPouvoir]", s[1]);
		Assert.Equal(4, start.Pref("pouvoirSelected2"));
	}

	[Fact]
	public void DoneAndBackRefuseTwoEqualSlots()
	{
		string output = new Start().Saved(Spells + "pouvoirSelected1=1 pouvoirSelected2=1 pouvoirSelected3=3")
			.Run(Map, "click btn_lvl2", "click btn_PouvoirSelected2", "click btn_Done", "key escape", "show");
		// Two slots holding spell 1 hide Done, and escape does not close the popup either.
		Assert.Contains("no active object btn_Done", output);
		Assert.Contains("[SelectPouvoir]", Start.Shows(output)[0]);
	}

	[Fact]
	public void PlayInThePreviewSpendsALifeAndLoadsTheLevel()
	{
		Start start = new Start().Saved("LastLevelUnlocked=5");
		string[] s = start.RunShows(Start.Open(3).Append("show").ToArray());
		Assert.Matches(LevelOrLoading + "3,", s[0]);
		// Opening level 3 takes the five lives down to four.
		Assert.Equal(4, start.Pref("NumberOfLife"));
	}

	[Fact]
	public void LevelsOneAndTwoCostNoLife()
	{
		Start start = new Start().Saved("LastLevelUnlocked=5 NumberOfLife=3");
		string[] s = start.RunShows(Start.Open(2).Append("show").ToArray());
		Assert.Matches(LevelOrLoading + "2,", s[0]);
		// Level 2 leaves the three lives as they were.
		Assert.Equal(3, start.Pref("NumberOfLife"));
	}

	[Fact]
	public void SpellShopBrowsesAndUpgradesForGold()
	{
		Start start = new Start().Saved("LastLevelUnlocked=5 GoldNumber=700");
		string[] s = start.RunShows(Map, "click btn_Shop", "wait 1", "show", "click btn_Buy", "show", "click btn_Left", "show");
		Assert.Contains("[Shop] lbl_Gold=\"700\" btn_Buy/lbl_Price=\"200\" lbl_Explanation=\"Explosion : ", s[0]);
		Assert.Contains("lbl_Upgrade=\"- Unlock this spell -\" Spell_fioleExplosive/StarLabel=\"0\"", s[0]);
		// Unlocking costs 200 of the 700 gold, leaving 500, and the next level costs 400.
		Assert.Contains("[Shop] lbl_Gold=\"500\" btn_Buy/lbl_Price=\"400\"", s[1]);
		Assert.Contains("lbl_Upgrade=\"- Upgrade : a bigger square -\" Spell_fioleExplosive/StarLabel=\"1\"", s[1]);
		// Left moves to the spell before, which is Magic Line.
		Assert.Contains("lbl_Explanation=\"Magic Line : ", s[2]);
		Assert.Equal(1, start.Pref("fioleExplosiveLevel"));
	}

	[Fact]
	public void UpgradeWithoutEnoughGoldOpensTheInAppShop()
	{
		string[] s = new Start().Saved("LastLevelUnlocked=5 GoldNumber=199").RunShows(Map, "click btn_Shop", "wait 1", "click btn_Buy", "show");
		// 199 gold is short of the 200 price, so the in-app shop opens instead.
		Assert.Contains("lbl_Gold=\"199\" btn_Buy/lbl_Price=\"200\"", s[0]);
		Assert.Contains("[InApp]", s[0]);
	}

	[Fact]
	public void LastLevelOfASpellHidesItsPrice()
	{
		string[] s = new Start().Saved("LastLevelUnlocked=5 GoldNumber=2000 fioleExplosiveLevel=4").RunShows(Map, "click btn_Shop", "wait 1", "click btn_Buy", "show");
		// Level 4 to 5 took 2000 − 400 = 1600 gold, and at level 5 no price or Buy button is
		// shown.
		Assert.Contains("[Shop] lbl_Gold=\"400\" lbl_Explanation=", s[0]);
		Assert.Contains("lbl_Upgrade=\"- Maximum level -\" Spell_fioleExplosive/StarLabel=\"5\"", s[0]);
		Assert.DoesNotContain("btn_Buy", s[0]);
	}

	[Fact]
	public void InAppShopListsItsItemsAnswersUnpaidAndRestores()
	{
		string[] s = new Start().Saved().RunShows("wait 1", "click btn_InApp", "show", "click btn_Buy_GoldPack2", "show", "wait 3", "click btn_Restore", "show");
		Assert.Contains("[InApp] InApp_GoldPack1/ItemLabel=\"+ 1500\" InApp_GoldPack2/ItemLabel=\"+ 4000\" InApp_GoldPack3/ItemLabel=\"+ 10000\" InApp_GoldPack4/ItemLabel=\"+ 25000\""
			+ " InApp_GoldPack5/ItemLabel=\"+ 100000\" InApp_ManaBoost/ItemLabel=\"Mana boost\" InApp_GoldGainBoost/ItemLabel=\"Gold boost\" InApp_LifeGainBoost/ItemLabel=\"Life boost\"", s[0]);
		// A failed purchase shows its message and leaves the 500 gold unchanged.
		Assert.Contains("messageLabel=\"The purchase could not be completed.\"", s[1]);
		Assert.Contains("lbl_Gold=\"500\"", s[1]);
		Assert.Contains("messageLabel=\"Your purchases have been restored.\"", s[2]);
	}

	[Fact]
	public void ABoostBoughtLeavesTheInAppShop()
	{
		string[] s = new Start().Saved("LifeboostUnlocked=1").RunShows("wait 1", "click btn_InApp", "show");
		Assert.Contains("InApp_GoldGainBoost/ItemLabel=\"Gold boost\"", s[0]);
		// A boost that is already bought is no longer offered.
		Assert.DoesNotContain("LifeGainBoost", s[0]);
	}

	[Fact]
	public void WithNoLifeTheNoLifePopupCountsDownAndRefillsForGold()
	{
		string[] s = new Start().Saved("LastLevelUnlocked=5 GoldNumber=350 NumberOfLife=0 LifeUsedLocalTimestamp=" + Start.Stamp(100)).RunShows(
			Map, "click btn_lvl3", "show", "click btn_Refill", "show");
		// A life is used 100 s before: 1800 − 100 = 1700 s, or 28:20, remain, and 27 is allowed
		// for slack.
		Assert.Matches(@"\[NoMoreLife\] Rechargelabel=""No more lives! / Next life in 2[78] : \d\d"" PriceLabel=""300""", s[0]);
		Assert.DoesNotContain("[LevelSelected]", s[0]);
		// Refilling costs 300 of the 350 gold, leaving 50, and fills all five lives.
		Assert.Contains("[Aventure] lbl_Gold=\"50\" lbl_Life=\"5/5\"", s[1]);
		Assert.DoesNotContain("[NoMoreLife]", s[1]);
	}

	[Fact]
	public void RefillWithoutEnoughGoldOpensTheInAppShop()
	{
		string[] s = new Start().Saved("LastLevelUnlocked=5 GoldNumber=299 NumberOfLife=0 LifeUsedLocalTimestamp=" + Start.Stamp(100)).RunShows(
			Map, "click btn_AddLife", "click btn_Refill", "show");
		// With 299 of the 300 gold, the lives stay at 0 and the in-app shop opens.
		Assert.Contains("[Aventure] lbl_Gold=\"299\" lbl_Life=\"0/5\"", s[0]);
		Assert.Contains("[InApp]", s[0]);
	}

	[Fact]
	public void ALifeComesBackEachHalfHour()
	{
		string[] s = new Start().Saved("NumberOfLife=1 LifeUsedLocalTimestamp=" + Start.Stamp(1900)).RunShows("show");
		// 1900 s is past one 1800 s period, so one life comes back: 1 becomes 2.
		Assert.Contains("lbl_Life=\"2/5\"", s[0]);
	}

	[Fact]
	public void TheLifeBoostHalvesTheWait()
	{
		string[] s = new Start().Saved("NumberOfLife=1 LifeboostUnlocked=1 LifeUsedLocalTimestamp=" + Start.Stamp(1000)).RunShows("show");
		// With the boost, a life takes 900 s, so 1000 s already gives one back.
		Assert.Contains("lbl_Life=\"2/5\"", s[0]);
	}

	/// <summary>
	/// A day-of-year stamp from daysAgo days back, with a trailing space so more keys can follow.
	/// </summary>
	static string RewardTaken(int daysAgo) { return "DayLastRewardLocal=" + DateTime.Now.AddDays(-daysAgo).DayOfYear + " "; }

	[Fact]
	public void DailyRewardShowsTheStreakAndAcceptingGivesGold()
	{
		Start start = new Start().Saved(RewardTaken(1) + "NbOfConsecutiveReward=2");
		string[] s = start.RunShows("show", "click btn_Accept", "show");
		// A streak of 2 plus today makes 3 days, worth 150 gold.
		Assert.Contains("[DailyReward] tittleLabel=\"Daily reward / 3 days in a row\" btnLabel=\"+ 150 !\"", s[0]);
		// Accepting adds the 150 to 500, giving 650, and saves the streak as 3.
		Assert.Contains("[Home] lbl_Gold=\"650\"", s[1]);
		Assert.DoesNotContain("[DailyReward]", s[1]);
		Assert.Equal(3, start.Pref("NbOfConsecutiveReward"));
	}

	[Fact]
	public void SeventhDayGivesOneMoreLifeSlot()
	{
		string[] s = new Start().Saved(RewardTaken(1) + "NbOfConsecutiveReward=6 NumberOfLife=3").RunShows("show", "click btn_Accept", "show");
		Assert.Contains("tittleLabel=\"Daily reward / 7 days in a row\" btnLabel=\"+ 1 !\"", s[0]);
		// The seventh day gives a life and a slot: 3 of 5 becomes 4 of 6.
		Assert.Contains("lbl_Gold=\"500\" lbl_Life=\"4/6\"", s[1]);
	}

	[Fact]
	public void AMissedDayRestartsTheStreak()
	{
		string[] s = new Start().Saved(RewardTaken(2) + "NbOfConsecutiveReward=5").RunShows("show");
		// Taken two days ago, the streak restarts at 1 with 50 gold.
		Assert.Contains("tittleLabel=\"Daily reward / 1 days in a row\" btnLabel=\"+ 50 !\"", s[0]);
	}

	[Fact]
	public void SoundAndMusicSwitchOffAndStayOffOnTheNextRun()
	{
		Start start = new Start();
		string[] s = start.RunShows("wait 1", "click btn_Settings", "show", "click btn_Sound", "click btn_Music", "show");
		Assert.Contains("buttons: btn_Sound btn_Music btn_PrivacyPolicy", s[0]);
		Assert.Contains("buttons: btn_Sound(dim) btn_Music(dim) btn_PrivacyPolicy", s[1]);
		// The same Start is run again, so the saved switches carry over; one click turns sound
		// back on.
		s = start.RunShows("wait 1", "click btn_Settings", "show", "click btn_Sound", "show");
		Assert.Contains("btn_Sound(dim) btn_Music(dim)", s[0]);
		Assert.Contains("btn_Sound btn_Music(dim)", s[1]);
	}
}
