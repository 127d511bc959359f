using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Popup over the good-job screen offering to double the level's gold by watching a rewarded
/// video; GameManager.GoodJobUnityAdsResult gives the gold once the video is finished.
/// </summary>
public class GoodJobVideoPopup : MonoBehaviour {

	public UILabel labelMain, labelWatch;
	public int nextReward;

	private ShowOptions options;

	/// <summary>
	/// Returns false, and the popup stays hidden, when no video is ready.
	/// </summary>
	public bool Init (int gold) {
		nextReward = gold;
		if (!Advertisement.isReady ()) {
			PluginScript.Instance.track ("unityads/GoodJob/videoNOTready");
			return false;
		}
		PluginScript.Instance.track ("unityads/GoodJob/videoready");
		this.labelMain.text = TextManager.translate ["GoodJob_Video_Popup"].Replace ("%1s", string.Empty + gold);
		this.labelWatch.text = TextManager.translate ["Watch"];
		options = new ShowOptions ();
		options.pause = true;
		options.resultCallback = GameManager.Instance.GoodJobUnityAdsResult;
		return true;
	}

	public void ShowAnim () {
		GameManager.Instance.onGoodJobVideoPopup = true;
		StopAllCoroutines ();
		transform.localScale = Vector3.zero;
		gameObject.SetActive (true);
		TweenScale ts = GetComponent<TweenScale> ();
		ts.from = Vector3.zero;
		ts.to = Vector3.one;
		ts.duration = 0.65f;
		ts.ResetToBeginning ();
		ts.PlayForward ();
	}

	public void HideAnim () {
		GameManager.Instance.onGoodJobVideoPopup = false;
		GetComponent<TweenScale> ().PlayReverse ();
		StartCoroutine (realHide ());
	}

	private IEnumerator realHide () {
		yield return new WaitForSeconds (0.75f);
		gameObject.SetActive (false);
	}

	public void WatchClicked () {
		PluginScript.Instance.track ("unityads/GoodJob/videoOkClicked");
		Advertisement.Show ("rewardedVideoZone", options);
	}

	public void CancelClicked () {
		PluginScript.Instance.track ("unityads/GoodJob/videoCancelClicked");
		SoundBank.Instance.PlayPopupClose ();
		HideAnim ();
	}
}
