/*
 * Popup for Google game services sign-in. OnEnable styles the achievement and leaderboard buttons
 * white and enabled when signed in, or grey and disabled when not, and sets the login label to
 * connect or disconnect text. Sign-in finishes later, so LoggedIn sets a flag that FixedUpdate
 * polls; once GameServices reports sign-in it applies the signed-in styling a single time. The
 * login button signs out and returns Home when signed in, and starts sign-in otherwise. Show and
 * Hide use the same scale tween as the other popups.
 */
using UnityEngine;
using System.Collections;
using AndroidPlugin;

public class GameCenterPopup : Stage {
	public GameObject Btn_Login;
	public GameObject Btn_Achievment;
	public GameObject Btn_Leaderboard;

	public UILabel lbl_Login;
	public UILabel lbl_Achievment;
	public UILabel lbl_Leaderboard;

	/// <summary>
	/// Set by LoggedIn and cleared by FixedUpdate once isSignedIn is true; until then FixedUpdate
	/// checks on every fixed step.
	/// </summary>
	bool loggedInShouldChangeBtn = false;
	// Use this for initialization
	void Start () {
	
	}

	void FixedUpdate(){

		if (loggedInShouldChangeBtn && GameServices.isSignedIn()){
			loggedInShouldChangeBtn=false;
			Btn_Login.SetActive(true);
			Btn_Achievment.GetComponent<UISprite>().color = new Color(1,1,1);
			lbl_Achievment.GetComponent<UILabel>().color = new Color(1,1,1);
			Btn_Achievment.GetComponent<UIButton>().enabled = true;
			
			Btn_Leaderboard.GetComponent<UISprite>().color = new Color(1,1,1);
			lbl_Leaderboard.GetComponent<UILabel>().color = new Color(1,1,1);
			Btn_Leaderboard.GetComponent<UIButton>().enabled = true;

			// The same button now reads as disconnect, and Login signs out when pressed while
			// signed in.
			lbl_Login.text = TextManager.translate["res_google_disconnect"];
		}
	}
	void OnEnable(){
		if (GameServices.isSignedIn()) {
			Btn_Login.SetActive(true);
			Btn_Achievment.GetComponent<UISprite>().color = new Color(1,1,1);
			lbl_Achievment.GetComponent<UILabel>().color = new Color(1,1,1);
			Btn_Achievment.GetComponent<UIButton>().enabled = true;
			
			Btn_Leaderboard.GetComponent<UISprite>().color = new Color(1,1,1);
			lbl_Leaderboard.GetComponent<UILabel>().color = new Color(1,1,1);
			Btn_Leaderboard.GetComponent<UIButton>().enabled = true;

			lbl_Login.text = TextManager.translate["res_google_disconnect"];
		} else {
			// Login stays active in both branches; only the other two buttons change with sign-in
			// state.
			Btn_Login.SetActive(true);
			// One-third grey plus a disabled UIButton marks these as unavailable until sign-in.
			Btn_Achievment.GetComponent<UISprite>().color = new Color(0.33333334f,0.33333334f,0.33333334f);
			lbl_Achievment.GetComponent<UILabel>().color = new Color(0.33333334f,0.33333334f,0.33333334f);
			Btn_Achievment.GetComponent<UIButton>().enabled = false;
			
			Btn_Leaderboard.GetComponent<UISprite>().color = new Color(0.33333334f,0.33333334f,0.33333334f);
			lbl_Leaderboard.GetComponent<UILabel>().color = new Color(0.33333334f,0.33333334f,0.33333334f);
			Btn_Leaderboard.GetComponent<UIButton>().enabled = false;
			lbl_Login.text = TextManager.translate["res_google_connect"];
		}


	}

	public void LoggedIn(){
		Debug.Log ("shouldWork");
		loggedInShouldChangeBtn = true;
	}

	public void Login() {
		Debug.Log ("logged in = " + GameServices.isSignedIn ());
		if (GameServices.isSignedIn ()) {
			// Signing out does not restyle the buttons here; OnEnable does that the next time the
			// popup is enabled.
			PluginScript.Instance.GPGSLogout ();
			MenuManager.Instance.Show(MenuManager.enumMenuStage.Home);
		} else {
			// Nothing waits on the result; the buttons change once LoggedIn sets the flag and
			// FixedUpdate sees the sign-in.
			PluginScript.Instance.GPGSLogin ();
		}
	}



	public void Achievments() {
		// Does nothing when signed out, matching the disabled button.
		if (GameServices.isSignedIn ()) {
			GameServices.Achievements.show ();
		}
	}

	public void Leaderboard() {
		if (GameServices.isSignedIn ()) {
			GameServices.Leaderboards.showAll ();
		}
	}

	public override void Show(bool doAlpha = false) {
		gameObject.SetActive (true);
		TweenScale t = GetComponent<TweenScale> ();
		t.from = new Vector3 (0, 0, 0);
		t.to = new Vector3 (1, 1, 1);
		t.duration = 0.65f;
		t.eventReceiver = null;
		t.PlayForward ();
		t.ResetToBeginning ();
	}
	
	public override void Hide(Stage next, bool doAlpha = false) {
		TweenScale t = GetComponent<TweenScale> ();
		// On finishing the reverse tween, realHideV2 deactivates the popup; the next stage is
		// shown without waiting.
		t.eventReceiver = gameObject;
		t.callWhenFinished = "realHideV2";
		t.PlayReverse ();
		if (next != null) {
			next.Show(false);
		}
	}
	
	public IEnumerator realHide() {
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
	}
	
	public void realHideV2() {
		gameObject.SetActive(false);
		
	}
}
