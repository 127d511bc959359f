/*
 * Invite popup. The button either fetches Facebook friends and sends them invitations, or logs in
 * first when no session exists. The clicked flag and the loading label block repeat presses until
 * a success or failure callback resets them. Hide deactivates the popup through the tween's finish
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IFacebook;
public class PopupInviteForGold : Stage
{
	public UILabel btn_label;
	public UILabel labelExplain;

	/// <summary>
	/// Set by Invite_Btn_Clicked and cleared by every callback; a callback that never fires leaves
	/// the button locked.
	/// </summary>
	private bool clicked = false;
    
	public override void Show (bool doAlpha = false)
	{
		PluginScript.Instance.track("Facebook/Invite/OpenPopup");
		gameObject.SetActive(true);
		TweenScale anim = GetComponent<TweenScale>();
		anim.from = new Vector3(0f, 0f, 0f);
		
		
		anim.to = new Vector3(1f, 1f, 1f);
		anim.duration = 0.65f;
		anim.PlayForward();
		// Clears a finish receiver left by Hide, so the opening tween does not deactivate the
		// popup.
		anim.eventReceiver = null;
		anim.ResetToBeginning();
		anim.enabled = true;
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

    public void Invite_Btn_Clicked()
    {
		if (clicked){
			return ;
		}
		// The loading label and the flag are set before the plugin call, so a second press during
		// the request is ignored.
		btn_label.text = TextManager.translate["res_loading"];
        clicked = true;
        if (FacebookPlugin.Instance.isConnected)
        {
			PluginScript.Instance.track("Facebook/Invite/SendInvite");
            FacebookPlugin.Instance.getFriends(GetFriendsSuccess, GetFriendsFail);
        }
        else
        {
            // After a login, no invite is sent; the user presses again, now connected.
            FacebookPlugin.Instance.Login(LoginSuccess, LoginFail);   
        }
    }

    private void GetFriendsSuccess(string[] ids, string[] names)
    {
        // The button is reset here without waiting for the invite result, and GetInviteCallBack
        // resets it again later.
        FacebookPlugin.Instance.inviteFriends(TextManager.translate["app_name"], TextManager.translate["Invitation_message"], ids, GetInviteCallBack,GetInviteCallBack);
        clicked = false;
		btn_label.text = TextManager.translate["Invite"];;
    }

    private void GetInviteCallBack(string s)
    {
        clicked = false;
		btn_label.text = TextManager.translate["Invite"];;
    }

    private void GetFriendsFail(string s)
    {
        clicked = false;
		btn_label.text = TextManager.translate["Invite"];;
    }

    private void LoginSuccess(string s)
    {
        clicked = false;
		btn_label.text = TextManager.translate["Invite"];;
		// On the first Facebook login only, the flag is cleared and pending app requests are
		// fetched for the menu manager.
		if (Values.FirstFacebookLaunch.val == true){
			Values.FirstFacebookLaunch.val = false;
			FacebookPlugin.Instance.getAllAppRequests(MenuManager.Instance.GetAllAppRequestsSuccess, null);
		}
    }

    private void LoginFail(string s)
    {
        clicked = false;
		btn_label.text = TextManager.translate["Invite"];;
    }

	void Start(){
		// Set both here and in OnEnable, so the explanation shows the current reward amount each
		// time the popup opens.
		labelExplain.text = TextManager.translate["Invite_Friends"].Replace("%1s", string.Empty + Values.RewardPerPlayer);
	}

	void OnEnable () {
		labelExplain.text = TextManager.translate["Invite_Friends"].Replace("%1s", string.Empty + Values.RewardPerPlayer);
	}

	void Update () {

	}
}
