/*
 * Runs the pre-level panel for the selected level: it scales in and out with a TweenScale, shows a
 * slot for each chosen power, and fills the level, score, objective, star and limit labels each
 * time it is enabled. The Level comes from LevelCreator in the menu scene and from GameManager in
 * the game scene. Its condition objects write into the shared missionRecap list, and then every
 * slot still named "Mission0N" is hidden. OnDisable restores those six names for the next enable.
 * LaunchLevel either loads the game through the loading scene or, in game, hands control back to
 * GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class PanelLevelSelected : Stage
{
	/// <summary>
	/// Power slots, one per Values.pouvoirSelectedN; Show hides a slot whose selection is none and
	/// FixedUpdate keeps its icon current.
	/// </summary>
	public UISprite pouvoir1;
	public UISprite pouvoir2;
	public UISprite pouvoir3;

	public UISprite star1;
	public UISprite star2;
	public UISprite star3;
	public UISprite ObjectifBg;

	/// <summary>
	/// OnEnable and OnDisable index entries 0 to 5, so the list needs at least six entries.
	/// </summary>
	public List<MissionRecap> missionRecap;

	public LevelCreator lvlCreate;
	public UILabel labelLevel;
	public UILabel labelScore;
	public UILabel labelObjectif;
	public UILabel labelLimit;

	// Use this for initialization
	void Start ()
	{

	}
	
	/// <summary>
	/// The 0 to 1 scale tween over 0.65 s only plays when the panel was inactive, but the power
	/// slots are updated on every call.
	/// </summary>
	public override void Show (bool doAlpha = false)
	{
		if (!gameObject.activeSelf) {
			gameObject.SetActive (true);
			TweenScale anim = GetComponent<TweenScale> ();

			anim.from = new Vector3 (0f, 0f, 0f);
			anim.to = new Vector3 (1f, 1f, 1f);
			anim.duration = 0.65f;
			anim.ResetToBeginning ();
			anim.PlayForward ();
		}
		if (Values.pouvoirSelected1 == GlobalEnums.pouvoirType.none) {
			pouvoir1.gameObject.SetActive (false);
		} else {
			pouvoir1.gameObject.SetActive (true);
		}
		if (Values.pouvoirSelected2 == GlobalEnums.pouvoirType.none) {
			pouvoir2.gameObject.SetActive (false);
		} else {
			pouvoir2.gameObject.SetActive (true);
		}
		if (Values.pouvoirSelected3 == GlobalEnums.pouvoirType.none) {
			pouvoir3.gameObject.SetActive (false);
		} else {
			pouvoir3.gameObject.SetActive (true);
		}
	}

	public void ShowAnim () {
		Show (false);
	}

	public void HideAnim () {
		TweenScale anim = GetComponent<TweenScale> ();
		anim.PlayReverse ();
		
		StartCoroutine (realHide ());
	}

	/// <summary>
	/// Waits 0.75 s, a little longer than the 0.65 s open tween, so the reverse scale can finish
	/// before the object is deactivated.
	/// </summary>
	public IEnumerator realHide (){
		yield return new WaitForSeconds (0.75f);
		gameObject.SetActive (false);
	}

	public override void Hide (Stage next, bool doAlpha = false)
	{
		TweenScale anim = GetComponent<TweenScale> ();
		anim.PlayReverse ();

		StartCoroutine (realHide ());

		// The next stage is shown at once, while this panel is still shrinking.
		if (next != null) {
			next.Show (false);
		}
	}

	void OnEnable () {
		// Reactivates all six slots, because the previous enable may have deactivated some, and
		// hidden slots would be missed by the condition setup.
		for (int i =0; i < 6; i++) {
			missionRecap[i].gameObject.SetActive(true);
		}

		int i_lvlSelected = Values.LevelSelected;
		string lvl = TextManager.translate["Level"];
		// With a template of "Level %1s" and level 7, this gives "- Level  07 -"; levels from 10
		// up get no leading zero.
		if (i_lvlSelected < 10) {
			labelLevel.text = "- " + lvl.Replace("%1s", " 0" + i_lvlSelected + " -");
		} else {
			labelLevel.text = "- " + lvl.Replace("%1s", " " + i_lvlSelected + " -");
		}

		Level lvl_obj = new Level();
		// In any other scene lvl_obj stays a new, uninitialised Level.
		if (Application.loadedLevel == Values.SCENE_MENU_SELECTOR) {
			
			string level = lvlCreate.getLevel(Values.LevelSelected);
		
			lvl_obj.Init(level);
		} else if (Application.loadedLevel == Values.SCENE_GAME) {

			lvl_obj = GameManager.Instance.GetLevelAct();
		}

		ScoreCondition scoreCondition = lvl_obj.HasScoreCondition ();
		if (scoreCondition != null) {
			string scoreBest = TextManager.translate["Best Score"].Replace(
				"%1s", string.Empty + Values.GetScore(Values.LevelSelected));
			string scoreReq = TextManager.translate["Score Required"].Replace(
				"%1s", string.Empty + scoreCondition.GetScoreRequired());

			labelScore.gameObject.SetActive(true);
			labelScore.text= scoreReq + "\n" + scoreBest;
		} else {
			labelScore.gameObject.SetActive(false);
		}

		CollectCondition collectCondition = lvl_obj.HasCollectCondition ();
		if (collectCondition != null) {
			collectCondition.SetupPreGame(missionRecap);
		}

		SavePrincess savePrincess = lvl_obj.HasPrincessCondition ();
		if (savePrincess != null) {
			savePrincess.SetupPreGame(missionRecap);
		}

		JellyCondition jellyCondition = lvl_obj.HasJellyCondition ();
		if (jellyCondition != null) {
			jellyCondition.SetupPreGame(missionRecap, lvl_obj.wallList);
		}

		ChestCondition chestCondition = lvl_obj.hasChestCondition ();
		if (chestCondition != null) {
			chestCondition.SetupPreGame(missionRecap);
		}

		// Counts the slots that are still named "Mission0N" after the conditions run and hides
		// them. GameObject.Find only returns active objects, so a bar that is already inactive is
		// skipped.
		int nb_mission = 0;
		for (int i = 0; i < 6; i++) {
			string nameBar = "MissionBar0" + (i+1);
			GameObject barObject = GameObject.Find (nameBar);
			if (barObject != null) {
				barObject.SetActive (false);
			}

			string name = "Mission0" + (i+1);
			foreach (MissionRecap mission in missionRecap) {
				if (mission.name == name) {
					mission.gameObject.SetActive(false);
					nb_mission++;
				}
			}
		}

		// When all six slots are unused, the objective header is hidden as well.
		if (nb_mission == 6) {
			ObjectifBg.gameObject.SetActive(false);
			labelObjectif.gameObject.SetActive(false);
		} else {
			ObjectifBg.gameObject.SetActive(true);
			labelObjectif.gameObject.SetActive(true);
		}

		// Earned stars use "Star_03" and unearned ones "Star_04"; a level with 2 stars shows two
		// "Star_03" sprites and one "Star_04".
		if (Values.GetStar (Values.LevelSelected) >= 1) {
			star1.spriteName = "Star_03";
		} else {
			star1.spriteName = "Star_04";
		}
		
		if (Values.GetStar (Values.LevelSelected) >= 2) {
			star2.spriteName = "Star_03";
		} else {
			star2.spriteName = "Star_04";
		}
		
		if (Values.GetStar (Values.LevelSelected) >= 3) {
			star3.spriteName = "Star_03";
		} else {
			star3.spriteName = "Star_04";
		}

		string text = string.Empty;
		MoveCondition moveCondition = lvl_obj.HasMoveCondition ();
		TimeCondition timeCondition = lvl_obj.HasTimeCondition ();
		if (moveCondition != null) {
			text += TextManager.translate["Moves"].Replace("%1s", moveCondition.GetMovesTotal() + " ");
		} 
		if (timeCondition != null) {
			// A line break is added only when a moves text comes before the time.
			if (text.Length > 1) {
				text += "\n";
			}
			text += secondToString(timeCondition.GetSecondsInit()) + " ";

		}

		if (text == string.Empty) {
			labelLimit.gameObject.SetActive(false);
		} else {
			labelLimit.text = text;
			labelLimit.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Splits the seconds into minutes and a two-digit remainder: 125 gives "2 : 05", 45 gives
	/// "45", and 5 gives "05". The result is inserted into the "res_time" template.
	/// </summary>
	private string secondToString (int secondNb){
		string text = string.Empty;

		int tmpMinutes = secondNb / 60;
		if (tmpMinutes > 0) {
			text += tmpMinutes + " : ";
		}
		int tmpSeconds = secondNb % 60;
		if (tmpSeconds < 10) {
			text += "0" + tmpSeconds;
		} else {
			text += string.Empty + tmpSeconds;
		}

		return TextManager.translate["res_time"].Replace("%1s", text);
	}

	/// <summary>
	/// Resets the six slot names so that the next OnEnable's name check starts from the default
	/// naming.
	/// </summary>
	void OnDisable () {
		Debug.Log ("OnDisable");
		for (int i =0; i < 6; i++) {
			missionRecap[i].gameObject.name = "Mission0" + (i + 1);
		}
	}

	/// <summary>
	/// Runs every physics step, so an icon changed on the power-selection screen appears while this
	/// panel is open.
	/// </summary>
	void FixedUpdate ()	{
		for (int i = 0; i < 3; i++) {
			if (i == 0) {
				pouvoir1.spriteName = Values.GetPouvoirIcon (Values.pouvoirSelected1);
			}
			if (i == 1) {
				pouvoir2.spriteName = Values.GetPouvoirIcon (Values.pouvoirSelected2);
			}
			if (i == 2) {
				pouvoir3.spriteName = Values.GetPouvoirIcon (Values.pouvoirSelected3);
			}
		}
	}

	public void OnPouvoirClicked (GameObject pouvoirObj) {
		// Does nothing unless all three power slots are filled.
		if (Values.pouvoirSelected1 == GlobalEnums.pouvoirType.none || Values.pouvoirSelected2 == GlobalEnums.pouvoirType.none || Values.pouvoirSelected3 == GlobalEnums.pouvoirType.none) {
			return ;
		}

		string pouvoirString = pouvoirObj.name.Replace ("btn_PouvoirSelected", string.Empty);
		// The index is the button name's suffix, so "btn_PouvoirSelected2" gives 2; int.Parse
		// throws on a name with no numeric suffix.
		Values.pouvoirSelectIndex = int.Parse (pouvoirString);

		if (Application.loadedLevel == Values.SCENE_MENU_SELECTOR) {
			MenuManager.Instance.Show(MenuManager.enumMenuStage.SelectPouvoir);
		} else if (Application.loadedLevel == Values.SCENE_GAME) {
			GameManager.Instance.ShowPouvoirSelectPannel();;
		}
	}
	
	public void LaunchLevel () {
		Debug.Log ("loaded = " + Application.loadedLevel);
		if (Application.loadedLevel != Values.SCENE_GAME) {
			// Launching needs at least one life, and only levels above 2 spend one. With no lives
			// the call does nothing.
			if (LifeManager.Instance.GetLifeNumber() > 0) {

				if (Values.LevelSelected > 2) {
					LifeManager.Instance.RemoveOneLife ();
				}
				Values.LAST_SCENE = Values.SCENE_MENU;
				Values.SCENE_TO_LOAD = Values.SCENE_GAME;
				Application.LoadLevel (Values.SCENE_LOADING);
			}
		} else {
			if (Application.loadedLevel == Values.SCENE_GAME) {
				GameManager.Instance.UpdatePouvoirSelected();
				GameManager.Instance.HideLevelSelectedPannel();
			}
		}
	}


}
