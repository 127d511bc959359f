/*
 * Popup shown when out of lives. FixedUpdate shows a countdown to the next life while lives are
 * zero, plain text otherwise, and closes the popup once a life exists, through GameManager in the
 * game scene and MenuManager's back action elsewhere. The player can refill for 300 gold, go to
 * the in-app shop when gold is short, or ask Facebook friends for a life, logging in first if
 * needed.
 */
using UnityEngine;
using System.Collections;

public class NoMoreLifePanel : Stage {

	public UILabel Rechargelabel;
	public UILabel PriceLabel;

	/// <summary>
	/// Gold charged by RefillWithGold, which checks CanAfford first.
	/// </summary>
	int reFillPrice=300;

	/// <summary>
	/// Set once the popup has auto-closed; Show clears it.
	/// </summary>
	bool backed = false;
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		if (LifeManager.Instance.GetLifeNumber() == 0) {
			// "%1s" in the Next_Life text is replaced by the remaining-time string, refreshed each
			// fixed step.
			Rechargelabel.text = TextManager.translate["No_More_Life"]+"\n"+TextManager.translate ["Next_Life"].Replace ("%1s", LifeManager.Instance.GetRemainintTimeForLifeToString ());
		} else {
			// Comparing first means the label is only assigned when it differs.
			if (Rechargelabel.text != TextManager.translate["No_More_Life"]){
				Rechargelabel.text = TextManager.translate["No_More_Life"];
			} 
		}

		// Closes the popup automatically as soon as a life exists. backed makes this happen once
		// for each Show.
		if (LifeManager.Instance.GetLifeNumber () >= 1 && !backed) {
			backed = true;
			if (Application.loadedLevel == Values.SCENE_GAME) {
				GameManager.Instance.hidenoMoreLife();
			} else {
				MenuManager.Instance.Btn_Back_Pressed();
			}
		}

	}

	public override void Show(bool doAlpha = false) {
		PluginScript.Instance.track("NoMoreLife/OpenPopup");
		// Clearing it lets FixedUpdate auto-close again for this showing.
		backed = false;
		gameObject.SetActive (true);
		
		TweenScale t = GetComponent<TweenScale> ();
		t.from = new Vector3 (0, 0, 0);
		t.to = new Vector3 (1, 1, 1);
		t.duration = 0.65f;
		t.eventReceiver = null;
		t.PlayForward ();
		t.ResetToBeginning ();

	}

	public IEnumerator realHide() {
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
	}
	
	public void realHideV2() {
		gameObject.SetActive(false);
		
	}
	
	public override void Hide(Stage next, bool doAlpha = false) {
		TweenScale t = GetComponent<TweenScale> ();
		t.eventReceiver = gameObject;
		t.callWhenFinished = "realHideV2";
		t.PlayReverse ();
		
		if (next != null) {
			next.Show(false);
		}
	}

	public void hideAnim() {
		// In-game close: clears GameManager's flag and plays the reverse tween without showing any
		// next stage.
		GameManager.Instance.OnNoMoreLifePanel = false;
		TweenScale t = GetComponent<TweenScale> ();
		t.eventReceiver = gameObject;
		t.callWhenFinished = "realHideV2";
		t.PlayReverse ();
	}

	public void RefillWithGold() {
		if (GoldManager.Instance.CanAfford (reFillPrice)) {
			PluginScript.Instance.track("NoMoreLife/BuyWithGold");
			
			// Refill and charge both happen only after CanAfford has passed.
			LifeManager.Instance.Refill();
			GoldManager.Instance.RemoveGold(reFillPrice);
		} else {
			// The three menu scenes use MenuManager's in-app panel; any other scene asks
			// GameManager.
			if(Application.loadedLevel == Values.SCENE_MENU || Application.loadedLevel == Values.SCENE_MENU_SELECTOR || Application.loadedLevel == Values.SCENE_MENU_SHOP) {
				MenuManager.Instance.Btn_InApp_Pressed();
			} else {
				GameManager.Instance.ShowinApp();
			}
		}
	}

	public void AskFriends() {
		if (!FacebookPlugin.Instance.isConnected) {

			// Login runs with no callbacks, so the ask is not sent; the player must tap again once
			// connected.
			FacebookPlugin.Instance.Login (null, null);
		} else {
			PluginScript.Instance.track("NoMoreLife/AskFriends");
			FacebookPlugin.Instance.AskGift(TextManager.translate["app_name"], TextManager.translate["Need_Life"], Values.LifeId, null, null);
		}
	}
}
