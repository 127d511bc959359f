/*
 * A singleton that runs the consecutive-day reward, with the streak and last reward day kept in
 * Values. StartCheckDailyReward compares today's day of the year with the stored one. It then
 * extends or resets the streak and calls GiveReward. GiveReward fills the seven day slots and the
 * reward button, then opens the DailyReward menu. This happens only while the menu is on Home;
 * otherwise a flag makes Update retry each frame until Home is reached. AcceptReward grants a life
 * or gold using the same streak-based rules and goes back.
 */
using UnityEngine;
using System;

public class DailyRewardManager : MonoBehaviour {

	//Get instance
	private static DailyRewardManager instance;
	public static DailyRewardManager Instance { get { return instance; } }

	public UISprite day1;
	public UISprite day2;
	public UISprite day3;
	public UISprite day4;
	public UISprite day5;
	public UISprite day6;
	public UISprite day7;

	public UISprite btn_sprite;
	public UILabel tittleLabel;
	public UILabel btnLabel;

	/// <summary>
	/// Set when a reward is due outside Home, and cleared by Update once the reward has been shown.
	/// </summary>
	private bool showRewardAsap = false;

	private DailyRewardManager () {
	}

	void Awake()
	{
		//If the instance already exist, we destroy the gameObject which has this script
		if( instance != null && instance != this )
		{
			Destroy(gameObject);
			Destroy (this);

			return;
		}

		instance = this;
	}

	// Use this for initialization
	void Start () {
		MenuManager.Instance.StartedGameByNotif ();
	}
	
	// Update is called once per frame
	void Update () {
		if (showRewardAsap) {
			if (MenuManager.Instance.currentStage == MenuManager.enumMenuStage.Home) {
				GiveReward ();
				showRewardAsap = false;
			}
		}
	}

	public void StartCheckDailyReward () {

		// -1 means no day has been stored yet. The first check only records today and gives
		// nothing.
		if (Values.DayLastRewardLocal.val == -1) {
			Values.DayLastRewardLocal.val = DateTime.Now.DayOfYear;
		} else {
			DateTime now = DateTime.Now;
			int daysSinceLast = now.DayOfYear - Values.DayLastRewardLocal.val;
			// Handles the new year. If the last reward was on day 365 of a non-leap year and today
			// is day 1, then 1 - 365 = -364, plus 365 gives 1, a consecutive day.
			if (daysSinceLast < 0) {
				daysSinceLast += DateTime.IsLeapYear (now.Year - 1) ? 366 : 365;
			}
			// A gap of 0 gives nothing, a gap of 1 extends the streak, and a gap of 2 or more
			// restarts it at 1. Both of the last two give a reward.
			if (daysSinceLast == 1) {
				Values.DayLastRewardLocal.val = DateTime.Now.DayOfYear;
				Values.NbOfConsecutiveReward.val ++;
				GiveReward ();
			} else if (daysSinceLast >= 2) {
				Values.DayLastRewardLocal.val = DateTime.Now.DayOfYear;
				Values.NbOfConsecutiveReward.val = 1;
				GiveReward ();
			}
		}
	}

	public void GiveReward() {
		if (MenuManager.Instance.currentStage == MenuManager.enumMenuStage.Home) {
			// Maps the streak onto a day from 1 to 7. A streak of 9 gives 2, and a streak of 14
			// gives 7.
			int day_of_turn = Values.NbOfConsecutiveReward.val % 7;

			if (day_of_turn == 0)
				day_of_turn = 7;
			
			// Days before the current one get a check mark, and the current day and later days
			// show gold. Days after the current one are dimmed to 0.4 grey. Day 1 is never dimmed.
			if (day_of_turn > 1) {
				day1.spriteName = "Check_DailyReward";
			} else {
				day1.spriteName = "Icon_Gold";
			}
			if (day_of_turn > 2) {
				day2.spriteName = "Check_DailyReward";
			} else {
				day2.spriteName = "Icon_Gold";
			}
			if (day_of_turn < 2) {
				day2.color = new Color (0.4f, 0.4f, 0.4f);
			} else {
				day2.color = new Color (1f, 1f, 1f);
			}
			if (day_of_turn > 3) {
				day3.spriteName = "Check_DailyReward";
			} else {
				day3.spriteName = "Icon_Gold";
			}
			if (day_of_turn < 3) {
				day3.color = new Color (0.4f, 0.4f, 0.4f);
			} else {
				day3.color = new Color (1f, 1f, 1f);
			}
			if (day_of_turn > 4) {
				day4.spriteName = "Check_DailyReward";
			} else {
				day4.spriteName = "Icon_Gold";
			}
			if (day_of_turn < 4) {
				day4.color = new Color (0.4f, 0.4f, 0.4f);
			} else {
				day4.color = new Color (1f, 1f, 1f);
			}
			if (day_of_turn > 5) {
				day5.spriteName = "Check_DailyReward";
			} else {
				day5.spriteName = "Icon_Gold";
			}
			if (day_of_turn < 5) {
				day5.color = new Color (0.4f, 0.4f, 0.4f);
			} else {
				day5.color = new Color (1f, 1f, 1f);
			}
			if (day_of_turn > 6) {
				day6.spriteName = "Check_DailyReward";
			} else {
				day6.spriteName = "Icon_Gold";
			}
			if (day_of_turn < 6) {
				day6.color = new Color (0.4f, 0.4f, 0.4f);
			} else {
				day6.color = new Color (1f, 1f, 1f);
			}
			// The seventh slot shows a life icon while the streak is at most 21, and gold
			// afterwards.
			if (Values.NbOfConsecutiveReward.val <= 21) {
				day7.spriteName = "Icon_HP";
			} else {
				day7.spriteName = "Icon_Gold";
			}

			if (day_of_turn < 7){
				day7.color = new Color (0.4f, 0.4f, 0.4f);
			} else {
				day7.color = new Color (1f, 1f, 1f);
			}

			tittleLabel.text = TextManager.translate ["Daily_Reward"] + "\n" +  TextManager.translate ["Consecutive_Days"].Replace("%1s", string.Empty + Values.NbOfConsecutiveReward.val);

			if (ShouldGiveLife ()) {
				btn_sprite.spriteName = "Icon_HP";
				btnLabel.text = "+ 1 !";
			} else {
				btn_sprite.spriteName = "Icon_Gold";
				btnLabel.text = "+ " + GetAmoundOfGoldToGive () + " !";
			}
				
			MenuManager.Instance.bypassCanShowForTuto = true;
			MenuManager.Instance.Show (MenuManager.enumMenuStage.DailyReward, false);
			MenuManager.Instance.SendNotification ();
		} else {
			showRewardAsap = true;
		}
	}

	public bool ShouldGiveLife () {
		// True only for streaks of 7, 14 and 21.
		if (Values.NbOfConsecutiveReward.val % 7 == 0 && Values.NbOfConsecutiveReward.val <= 21) {
			return true;
		} else {
			return false;
		}
	}

	public int GetAmoundOfGoldToGive() {

		int nbLoop = Values.NbOfConsecutiveReward.val / 7;
		int day_of_turn = Values.NbOfConsecutiveReward.val % 7;

		if (day_of_turn == 0)
			day_of_turn = 7;

		// 50 per day of the week plus 50 per completed seven. A streak of 9 gives 50*2 + 50*1 =
		// 150, and a streak of 28 gives 50*7 + 50*4 = 550.
		return 50 * day_of_turn + 50 * nbLoop;
	}

	public void AcceptReward () {
		SoundBank.Instance.PlayDailyReward ();

		// This recomputes from the current streak, so the grant matches the button that GiveReward
		// built from the same value.
		if (ShouldGiveLife ()) {
			PluginScript.Instance.track("DailyReward/ConsecutivesDay-" + Values.NbOfConsecutiveReward.val + "/GotNewLife");
			LifeManager.Instance.GiveOneMaxLifeNumber ();
		} else {
			PluginScript.Instance.track("DailyReward/ConsecutivesDay-" + Values.NbOfConsecutiveReward.val + "/GotGold-" + GetAmoundOfGoldToGive());
			GoldManager.Instance.GiveGold(GetAmoundOfGoldToGive(), false);
		}

		MenuManager.Instance.Btn_Back_Pressed ();
	}
}
