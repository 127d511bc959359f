/*
 * Popup offering Facebook login. Enabling it shows the login button when not connected. A tap
 * starts login once, and the success or failure callback clears the clicked flag; success is
 * handed to MenuManager. Show scales the popup up from zero over 0.65 s, and Hide plays that tween
 * in reverse, has it call realHideV2 to deactivate when done and shows the next stage at once.
 */
using UnityEngine;
using System.Collections;

public class FacebookPopup : Stage {
	public GameObject Btn_Login;
	/// <summary>
	/// Blocks repeat taps while a login is pending; only LoginSuccess or LoginFail reset it.
	/// </summary>
	public bool clicked = false;
	
	void OnEnable () {

		if (!FacebookPlugin.Instance.isConnected) {
			Btn_Login.SetActive (true);
		}

	}

	void Start () {

	}
	// Update is called once per frame
	void Update () {

	}

	public void Btn_Login_Clicked() {
		
		if (!FacebookPlugin.Instance.isConnected && !clicked) {
			clicked = true;
			PluginScript.Instance.track ("Facebook/Login/LoginClicked");
			// The button is disabled only across the Login call itself; the clicked flag is what
			// holds back later taps.
			Btn_Login.GetComponent<UIButton>().enabled =false;
			FacebookPlugin.Instance.Login(LoginSuccess, LoginFail);
			Btn_Login.GetComponent<UIButton>().enabled =true;
		
		}
	}
	
	private void LoginSuccess(string s){
		clicked = false;
		Debug.Log("login : "+s);
		MenuManager.Instance.FacebookLoginSuccess (s);
	}
	
	private void LoginFail(string e){
		clicked = false;
		Debug.Log("login : "+e);
		
	}
	
	private void GetFriendsSuccess(string[] ids, string[] names){
		Debug.Log ("GetFriend");
		
		for (int i = 0; i < ids.Length; i++) {
			Debug.Log("[id : "+ids[i]+", name : "+names[i]+"]");
		}
		
	}
	
	private void GetFriendsFail(string e){
		Debug.Log("GetFriends : "+e);
	}

	public IEnumerator realHide() {
		yield return new WaitForSeconds(1f);
		Debug.Log("SetActiveFalse ");
		gameObject.SetActive(false);
	}

	public void realHideV2() {
		gameObject.SetActive(false);
	}

	public override void Show(bool doAlpha = false) {
		PluginScript.Instance.track("Facebook/Login/OpenPopup");
		gameObject.SetActive (true);
		StopCoroutine (realHide ());
		TweenScale t = GetComponent<TweenScale> ();
		t.from = new Vector3 (0, 0, 0);
		t.to = new Vector3 (1, 1, 1);
		t.duration = 0.65f;
		// Clearing the receiver stops a finished forward tween from calling realHideV2 left over
		// from an earlier Hide.
		t.eventReceiver = null;
		t.PlayForward ();
		t.ResetToBeginning ();
	}
	
	public override void Hide(Stage next, bool doAlpha = false) {
		Debug.Log ("HIDELOL");
		TweenScale t = GetComponent<TweenScale> ();
		// When the reverse tween ends it calls realHideV2 by name on this object, so the popup
		// stays visible while shrinking.
		t.eventReceiver = gameObject;
		t.callWhenFinished = "realHideV2";
		t.PlayReverse ();
		if (next != null) {
			next.Show(false);
		}
	}
}
