/*
 * Offers to continue a game, either by watching a rewarded video when an ad is ready or by paying
 * 200 gold. Init picks the mode and sets the labels, icons and ad options. ShowAnim and HideAnim
 * scale the popup in and out with a TweenScale, and OkClicked or CancelClicked hand the outcome to
 * GameManager. Two flags let a reopen override a pending hide, so that hide does not deactivate a
 * popup shown again in the meantime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class ContinuePopup : MonoBehaviour {

	public UILabel labelMain, labelPrice, labelContinue;
	public UISprite coinIcon, videoIcon;

	private ShowOptions options;
	private bool HasVideoAds;

	/// <summary>
	/// True while realHide waits. If realShowAnim runs during that wait, it sets ignoreNextDestroy
	/// so the pending hide leaves the popup active.
	/// </summary>
	private bool startedCoRoutine = false;
	private bool ignoreNextDestroy = false;

	public void Init () {
		// Ad readiness is read once here and OkClicked relies on it, so Init must run before the
		// popup is used.
		HasVideoAds = Advertisement.isReady ();

		if (HasVideoAds) {
			
			PluginScript.Instance.track ("unityads/videoready");
			this.labelMain.text = TextManager.translate ["Continue_Video_Popup"];
			this.coinIcon.gameObject.SetActive (false);
			this.videoIcon.gameObject.SetActive (true);
			this.labelPrice.gameObject.SetActive (false);

			this.labelContinue.gameObject.SetActive (true);
			this.labelContinue.text = TextManager.translate ["Watch"];

			this.labelContinue.transform.localPosition = new Vector3 (-90, 0, 0);
			
			options = new ShowOptions ();
			options.pause = true;
			// Unlike the gold path, OkClicked never calls Continue for videos; resuming is left to
			// this callback.
			options.resultCallback = GameManager.Instance.ContinueUnityAdsResult;

		} else {
			
			PluginScript.Instance.track ("unityads/videoNOTready");
			// The 200 shown here must match the 200 that OkClicked removes.
			this.labelMain.text = TextManager.translate ["Continue_Popup"].Replace ("%1s", "200");
			this.coinIcon.gameObject.SetActive (true);
			this.videoIcon.gameObject.SetActive (false);
			this.labelPrice.gameObject.SetActive (true);

			this.labelContinue.gameObject.SetActive (true);
			this.labelContinue.text = TextManager.translate ["Continue"];
			this.labelContinue.pivot = UIWidget.Pivot.Left;

			this.labelContinue.transform.localPosition = new Vector3 (0, 0, 0);

		}
	}

	public void ShowAnim (float delay = 0f) {
		// Starts at zero scale, so the popup stays invisible until the tween runs after the delay.
		transform.localPosition = new Vector3 (0f, 0f, 0f);
		transform.localScale = new Vector3 (0f, 0f, 0f);
		gameObject.SetActive (true);
		StartCoroutine (realShowAnim(delay));
		
	}

	private IEnumerator realShowAnim (float delay = 0f) {

		yield return new WaitForSeconds (delay);

		SoundBank.Instance.PlayPopupOpen ();

		if (this.startedCoRoutine) {
			this.ignoreNextDestroy = true;
		}
		TweenScale ts = GetComponent<TweenScale> ();
		ts.from = new Vector3 (0f, 0f, 0f);
		ts.to = new Vector3 (1f, 1f, 1f);
		ts.duration = 0.65f;
		ts.PlayForward ();
		ts.ResetToBeginning ();

	}

	public void HideAnim () {
		SoundBank.Instance.PlayPopupClose ();
		GameManager.Instance.onContinuePopup = false;
		TweenScale ts = GetComponent<TweenScale> ();
		ts.PlayReverse ();
		this.startedCoRoutine = true;
		StartCoroutine (realHide());
	}

	public IEnumerator realHide () {
		// The one-second wait outlasts the 0.65-second scale tween, so the popup shrinks fully
		// before it is deactivated.
		yield return new WaitForSeconds (1f);
		this.startedCoRoutine = false;
		// The ignore flag spares a reopened popup once, and is then cleared.
		if (!this.ignoreNextDestroy) {
			this.gameObject.SetActive (false);
		}
		this.ignoreNextDestroy = false;
		this.startedCoRoutine = false;
	}

	public void OkClicked () {
		if (HasVideoAds) {

			PluginScript.Instance.track ("unityads/GameOver/videoOkClicked");
			Advertisement.Show ("rewardedVideoZone",options);
			HideAnim ();
		}else {
			// Charges the same 200 shown in Init's text, then resumes without an ad.
			GoldManager.Instance.RemoveGold (200);
			GameManager.Instance.Continue (false);
			HideAnim ();
		}
			
	}

	public void CancelClicked () {
		PluginScript.Instance.track ("unityads/GameOver/videoCancelClicked");
		HideAnim ();
		GameManager.Instance.ShowGameover ();
	}

}
