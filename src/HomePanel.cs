/*
 * Home screen stage. Show activates it and tells MenuManager whether game services are signed in,
 * so that state is refreshed each time Home appears. Play goes straight into level 1 through the
 * loading scene while only level 1 is unlocked, and opens the adventure map otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomePanel : Stage
{

	public List<UnitySpriteTweenAlpha> specialAlpha;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable() {
	}
	
	public override void Show(bool doAlpha = false) {

		gameObject.SetActive (true);

		if (AndroidPlugin.GameServices.isSignedIn ()) {
			MenuManager.Instance.SetGpgsLoggedin ();
		} else {
			MenuManager.Instance.SetGpgsLoggedout ();
		}
	}
	
	public override void Hide(Stage next, bool doAlpha = false) {
		gameObject.SetActive(false);
		if (next != null) {
			next.Show(doAlpha);
		}
	}
	
	/// <summary>
	/// Deactivates after 0.5 s with no next stage; only works when run as a coroutine.
	/// </summary>
	public IEnumerator realhide() {
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}

	public void Play_Clicked() {

		// LastLevelUnlocked 1 selects level 1, records the menu as last scene, sets the game as
		// target and loads the loading scene; any other value opens the Aventure stage.
		if (Values.LastLevelUnlocked.val == 1) {
			Values.LevelSelected = 1;
			Values.LAST_SCENE = Values.SCENE_MENU;
			Values.SCENE_TO_LOAD = Values.SCENE_GAME;
			Application.LoadLevel (Values.SCENE_LOADING);
		} else {
			MenuManager.Instance.Show(MenuManager.enumMenuStage.Aventure);
		}
	}

	public void More_Games_Clicked() {
		PluginScript.Instance.showMoreGames();
	}

}
