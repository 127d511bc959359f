/*
 * Popup for rewarding friends who accepted invitations. PrepareRewarding stores the friend ids and
 * request ids. The send button then gifts the friends, deletes each stored request and, once the
 * gift callback fires, returns to the previous menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IFacebook;

public class PopupInviteReward : Stage
{
	private string[] friends;
	private List<string> Requests;
	private bool clicked = false;
    
	public override void Show (bool doAlpha = false)
	{
		PluginScript.Instance.track("Facebook/InvitedPlayer/OpenPopup");
		gameObject.SetActive(true);
		TweenScale anim = GetComponent<TweenScale>();
		anim.from = new Vector3(0f, 0f, 0f);
		
		
		anim.to = new Vector3(1f, 1f, 1f);
		anim.duration = 0.65f;
		anim.eventReceiver = null;
		anim.PlayForward();
		anim.ResetToBeginning();

		// Re-enables the send button each time the popup opens.
		clicked = false;
    }
    
	public override void Hide (Stage next, bool doAlpha = false)
	{
		
		TweenScale anim = GetComponent<TweenScale>();
		anim.eventReceiver = this.gameObject;
		anim.callWhenFinished = "realHideV2";
		anim.PlayReverse();
		
		if (next != null) {
			next.Show(false);
		}
	}

	public IEnumerator realHide() {
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
	}

	public void realHideV2 () {
		gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void PrepareRewarding (List<string> allFriends, List<string> allRequest){
		// An empty friend list leaves friends as it was, either null or the previous array.
		if (allFriends.Count >= 1) {
			friends = new string[allFriends.Count];
			for (int i = 0; i < allFriends.Count; i++) {
				friends[i] = allFriends[i];
			}
		}
		Requests = allRequest;
	}

	public void Btn_Send_Clicked()
	{
		if (clicked) {
			return ;
		}
		PluginScript.Instance.track("Facebook/InvitedPlayer/SendGold");
		clicked = true;
		// The gift is sent to the stored friends, and the same callback handles success and
		// failure.
		FacebookPlugin.Instance.SendGift(TextManager.translate["app_name"], TextManager.translate["Invited_You"], Values.rewardId, friends,SentCallBack, SentCallBack);
		// Requests are deleted right away, without waiting for the gift result.
		for (int i = 0 ;i < Requests.Count ; i++){
			FacebookPlugin.Instance.DeleteRequest(Requests[i], null, null);
		}
	}

	private void SentCallBack(string s)
	{
		clicked = false;
		// Either outcome unlocks the button and leaves the popup through the menu's back action.
		MenuManager.Instance.Btn_Back_Pressed();
	}
}
