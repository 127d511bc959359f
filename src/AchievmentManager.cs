/*
 * Reports player progress to the game services layer through PluginScript: combo sizes, levels
 * finished, gems collected, spell upgrade levels, stars and social actions each become achievement
 * submissions. One live instance is kept, set in Awake and exposed through Instance, so callers
 * must not use it before that Awake has run. Combo achievements are remembered in boolean flags,
 * so each is sent once per lifetime of this object. Level and spell checks send every reached
 * threshold again on each call. Gem and star counts use incremental submissions that add the given
 * amount.
 */
using UnityEngine;
using AndroidPlugin;
using static AndroidPlugin.GameServices;

public class AchievmentManager : MonoBehaviour {

	private static AchievmentManager instance;

	// Combo
	private bool AchievCombo6 = false;
	private bool AchievCombo8 = false;
	private bool AchievCombo10 = false;
	private bool AchievCombo15 = false;
	private bool AchievCombo20 = false;

	private AchievmentManager(){}

	public static AchievmentManager Instance
	{
		get {return instance;}
	}
		
	void Awake () {
		// A second copy destroys its own GameObject and component and returns, leaving the first
		// instance registered.
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			Destroy(this);
			return;
		} else {
			instance = this;
		}
	}

	void Start () {
	}

	void Update () {
	}

	// Combo
	public void ComboAchiev(int size) {
		// Each threshold is checked on its own, so one large combo unlocks every lower tier at
		// once: size 12 sends the 6, 8 and 10 tiers and leaves 15 and 20 pending.
		if (size >= 6 && !AchievCombo6) {
			AchievCombo6 = true;
			PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.ComboBeginner");
		}
		if (size >= 8 && !AchievCombo8) {
			AchievCombo8 = true;
			PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.ComboRookie");
		}
		if (size >= 10 && !AchievCombo10) {
			AchievCombo10 = true;
			PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.ComboVeteran");
		}
		if (size >= 15 && !AchievCombo15) {
			AchievCombo15 = true;
			PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.ComboExpert");
		}
		if (size >= 20 && !AchievCombo20) {
			AchievCombo20 = true;
			PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.ComboMaster");
		}
	}

	public void LevelAchiev(int levelFinnished)
	{
		// There are no flags here, so a levelFinnished of 70 sends the 20, 40 and 60 tiers again
		// on every call.
		if (levelFinnished >= 20)
			PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.Apprentice");
		if (levelFinnished >= 40)
			PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.Rookie");
		if (levelFinnished >= 60)
			PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.Sorcerer");
		if (levelFinnished >= 100)
			PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.Magician");
		if(levelFinnished >= 200)
			PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.MasterSorcerer");
	}

	public void CollectAchiev(int gemNumber)
	{
		// The running total lives in the shared Values store; the leaderboard receives the whole
		// total, while the achievements below receive only this call's amount.
		Values.totalCollect.val += gemNumber;
		if(Values.totalCollect.val > 0)
			AndroidPlugin.GameServices.Leaderboards.submitScore("YOUR_LEADERBOARD_ID", (long)Values.totalCollect.val);
		// Zero or negative amounts skip the increments but have already changed the total above.
		if(gemNumber > 0) {		
			PluginScript.Instance.submitAchievementIncrement("com.renrivan.game.MagicMatch3.100gems", gemNumber);
			PluginScript.Instance.submitAchievementIncrement("com.renrivan.game.MagicMatch3.500gems", gemNumber);
			PluginScript.Instance.submitAchievementIncrement("com.renrivan.game.MagicMatch3.1000gems", gemNumber);
			PluginScript.Instance.submitAchievementIncrement("com.renrivan.game.MagicMatch3.2000gems", gemNumber);
			PluginScript.Instance.submitAchievementIncrement("com.renrivan.game.MagicMatch3.5000gems", gemNumber);
			PluginScript.Instance.submitAchievementIncrement("com.renrivan.game.MagicMatch3.10000gems", gemNumber);
		}
	}

	/// <summary>
	/// Integer percentage, truncated and capped at 100: 7 of 9 gives 700/9 = 77. total must be
	/// nonzero, because integer division by zero throws.
	/// </summary>
	public int getPourcent(int nbAct, int total) {
		int pourcent = 100*nbAct/total;
		if (pourcent > 100)
			pourcent = 100;
		return pourcent;
	}

	public void CheckSpellAch()
	{
		// Every one of the six spell levels must be at least 1.
		if(Values.fioleExplosiveLevel.val >= 1 && Values.fioleTemporelleLevel.val >= 1 && Values.supprColorLevel.val >= 1 && Values.poudreExplosiveLevel.val >= 1 && Values.moreMoveTimeLevel.val >= 1 && Values.frogRainLevel.val >= 1)
			PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.Powerful");
		if(Values.fioleExplosiveLevel.val == 5 && Values.fioleTemporelleLevel.val == 5 && Values.supprColorLevel.val == 1 && Values.poudreExplosiveLevel.val == 5 && Values.moreMoveTimeLevel.val == 5 && Values.frogRainLevel.val == 5)
			PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.Maximumpower");
		// Any one of the listed spells reaching level 5 is enough; supprColorLevel is not part of
		// this check.
		if(Values.fioleExplosiveLevel.val == 5 || Values.fioleTemporelleLevel.val == 5 || Values.poudreExplosiveLevel.val == 5 || Values.moreMoveTimeLevel.val == 5 || Values.frogRainLevel.val == 5)
			PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.Mightypower");

	}

	public void GiveStar(int nbStar)
	{
		if(nbStar > 0) {
			PluginScript.Instance.submitAchievementIncrement("com.renrivan.game.MagicMatch3.100stars", nbStar);
			PluginScript.Instance.submitAchievementIncrement("com.renrivan.game.MagicMatch3.300stars", nbStar);
			PluginScript.Instance.submitAchievementIncrement("com.renrivan.game.MagicMatch3.600stars", nbStar);
		}
	}

	public void CheckStarsAch()
	{
	}

	public void ShareAchiv() 
	{
		PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.Share");
	}

	public void FacebookAchiv() 
	{
		PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.Social");
	}

	public void MoreGameAchiv() 
	{
		PluginScript.Instance.submitAchievement("com.renrivan.game.MagicMatch3.MoreGames");
	}
}
