/*
 * Popup stage that asks the player to rate the app. Show and Hide animate it with a TweenScale;
 * hiding plays the tween backwards, and realHide deactivates the object a second later. Choices
 * are stored in Values. In the game scene GameManager.onAsk4Rate tracks whether the popup is open,
 * while in other scenes the buttons go back through MenuManager.
 */
using UnityEngine;
using System.Collections;

public class Ask4Rate : Stage
{
	public GameObject CheckSprite;
	public GameObject CheckGameObject;
	public UILabel label;

	bool startedCoRoutine;
	bool ignoreNextDestroy;
	bool isChecked;

	void Start()
	{

	}

	void Update()
	{
	}

	public override void Show(bool alpha = false)
	{
		ShowAnim();
	}

	public override void Hide(Stage next,bool doAlpha = false)
	{
		HideAnim();
		if(next != null) {
			next.Show(doAlpha);
		}
	}

	public void ShowAnim()
	{
		PluginScript.Instance.track("Ask4Rate/Show");

		label.text = TextManager.translate["res_ask4rate"].Replace("%1s",TextManager.translate["app_name"]);

		// The "never again" checkbox only appears from the second showing onward, because the flag
		// is set just below.
		if(Values.HasSeenAskRate.val == false) {
			CheckGameObject.SetActive(false);
		}
		else {
			CheckGameObject.SetActive(true);
		}
		Values.HasSeenAskRate.val = true;

		if(Application.loadedLevel == Values.SCENE_GAME) {
			GameManager.Instance.onAsk4Rate = true;
		}

		gameObject.SetActive(true);

		// If a hide is still waiting in realHide, this marks it so the reshown popup stays active.
		if(startedCoRoutine) {
			ignoreNextDestroy = true;
		}

		TweenScale tweenScale = GetComponent<TweenScale>();
		tweenScale.from = new Vector3(0,0,0);
		tweenScale.to = new Vector3(1,1,1);
		tweenScale.duration = 0.65f;
		tweenScale.PlayForward();
		// Rewinding right after PlayForward restarts the grow tween from scale 0, even if an
		// earlier tween had ended.
		tweenScale.ResetToBeginning();
		tweenScale.enabled = true;
	}

	public void HideAnim()
	{
		SoundBank.Instance.PlayPopupClose();

		if(Application.loadedLevel == Values.SCENE_GAME) {
			GameManager.Instance.onAsk4Rate = false;
		}
		TweenScale tweenScale = GetComponent<TweenScale>();
		tweenScale.PlayReverse();
		// realHide waits 1 s, longer than the 0.65 s scale tween that ShowAnim sets up.
		startedCoRoutine = true;
		StartCoroutine(realHide());
	}

	public IEnumerator realHide()
	{
		yield return new WaitForSeconds(1.00f);

		// ignoreNextDestroy spares the popup shown again once, and is then cleared.
		startedCoRoutine = false;
		if(!ignoreNextDestroy) {		
			gameObject.SetActive(false);
		}
		ignoreNextDestroy = false;
		startedCoRoutine = false;
	}

	public void YesClicked()
	{
		PluginScript.Instance.track("Ask4Rate/YesClicked");

		PluginScript.Instance.rate();
		if(Application.loadedLevel == Values.SCENE_GAME) {
			HideAnim();
		}
		else {
			MenuManager.Instance.Btn_Back_Pressed();
		}

		// Rating sets the never-show flag whatever the checkbox state is.
		Values.NeverShowAskAgain.val = true;
	}

	public void NoClicked()
	{
		// isChecked starts false and flips on each CheckBoxClicked, which also shows or hides its
		// sprite.
		if(isChecked) {
			PluginScript.Instance.track("Ask4Rate/NoAndNeverAgain");
			Values.NeverShowAskAgain.val = true;
		}
		else {
			PluginScript.Instance.track("Ask4Rate/No");
		}

		if(Application.loadedLevel == Values.SCENE_GAME) {
			HideAnim();
		}
		else {
			MenuManager.Instance.Btn_Back_Pressed();
		}
	}

	public void CheckBoxClicked()
	{
		isChecked = !isChecked;
		CheckSprite.SetActive(isChecked);
	}
}
