/*
 * Reward popup whose Init sets the friend count and fills the label from the "Collect_Reward"
 * template. Show then tracks the event, grants the gold and scales in. Hide plays the tween in
 * reverse and deactivates the popup through the tween's finish callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PopupCollectReward : Stage
{
	public UILabel label;
	private int _nbReward;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Grants _nbReward × Values.RewardPerPlayer gold on every call, so Init must run first; each
	/// further Show pays again.
	/// </summary>
	public override void Show (bool doAlpha = false)
	{
		PluginScript.Instance.track("Facebook/Reward/Get" + (_nbReward * Values.RewardPerPlayer));
		GoldManager.Instance.GiveGold(_nbReward * Values.RewardPerPlayer);
		gameObject.SetActive(true);
		TweenScale anim = GetComponent<TweenScale>();
		anim.from = new Vector3(0f, 0f, 0f);
		anim.eventReceiver = null;
		anim.to = new Vector3(1f, 1f, 1f);
		anim.duration = 0.65f;
		anim.PlayForward();
		anim.ResetToBeginning();
	}
	
	public IEnumerator realHide() {
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
	}

	public void realHideV2 () {
		gameObject.SetActive(false);
	}
	
	public override void Hide (Stage next, bool doAlpha = false)
	{
		TweenScale anim = GetComponent<TweenScale>();
		anim.eventReceiver = this.gameObject;
		// realHideV2 runs through the tween's callWhenFinished once the reverse play ends, instead
		// of after a fixed delay.
		anim.callWhenFinished = "realHideV2";
		anim.PlayReverse();
		
		if (next != null) {
			next.Show(false);
		}
	}

	public void Init (int nbReward) {
		_nbReward = nbReward;
		string originalText = TextManager.translate["Collect_Reward"];
		originalText = originalText.Replace("%1s", string.Empty + nbReward);
		originalText = originalText.Replace("%2s", string.Empty + (nbReward * Values.RewardPerPlayer));
		label.text = originalText;
	}
}
