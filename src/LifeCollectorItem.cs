/*
 * Drives one row of the life-collector list for a Facebook life request: either a friend asking
 * for a life, or a life a friend sent. One of the two Set methods fills in the row's picture,
 * text, button look, and stored request and friend ids. A click then either grants a life or sends
 * one to the friend, and the request is deleted. Each callback ends by asking the
 * LifeCollectorPopup to remove this row and reposition the list. The sending flag blocks repeated
 * clicks while a call is pending.
 */
using UnityEngine;
using System.Collections.Generic;

public class LifeCollectorItem : MonoBehaviour {

	public UITexture friendFace;
	public UILabel labelGift;
	public UILabel labelBtn;
	public UISprite buttonSprite;
	public UIButton button;
	
	public bool LifeReceived;
	private bool sending;
	private string requestid = string.Empty;
	private string friendId = string.Empty;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetAskedForLife(string askerId, string askerName, string FbRequestId)
	{
		// get friend pict
		Texture2D pict = Values.hasFirendsFaceAlready(askerId);
		// The face cache is checked first; on a miss the picture is fetched, and GetPictureSuccess
		// both shows and caches it.
		if (pict == null)
			FacebookPlugin.Instance.getPicture(askerId, new GetPicture.GetPictureSuccess(GetPictureSuccess), null);
		else
			friendFace.mainTexture = pict;
		
		// %1s in the translated text is the placeholder replaced by the asker's name.
		labelGift.text = TextManager.translate["Asked_for_life"].Replace("%1s", askerName);
		labelBtn.text = TextManager.translate["Send"];
		buttonSprite.spriteName = "Button_R_off_Popup";
		button.normalSprite = "Button_R_off_Popup";
		button.pressedSprite = "Button_R_on_Popup";
		
		LifeReceived = false;
		requestid = FbRequestId;
		friendId = askerId;
	}

	public void SetLifeReceived(string _friendId, string fName, string FbRequestId)
	{
		Texture2D pict = Values.hasFirendsFaceAlready(_friendId);
		if (pict == null)
			FacebookPlugin.Instance.getPicture(_friendId, new GetPicture.GetPictureSuccess(GetPictureSuccess), null);
		else
			friendFace.mainTexture = pict;
		labelGift.text = TextManager.translate["Life_received"].Replace("%1s", fName);
		labelBtn.text = TextManager.translate["Collect"];
		buttonSprite.spriteName = "Button_G_off_Popup";
		button.normalSprite = "Button_G_off_Popup";
		button.pressedSprite = "Button_G_on_Popup";
		LifeReceived = true;
		requestid = FbRequestId;
		friendId = _friendId;
	}

	private void GetPictureSuccess(string id, string url, Texture2D texture)
	{
		friendFace.mainTexture = texture;
		// Adding the texture to the shared list lets later rows reuse it instead of fetching it
		// again.
		Values.allFriendsFaces.Add(new FacebookFriendTexture(id, texture));
	}

	public void CollectorItemClicked()
	{
		if (sending)
			return;
		
		sending = true;
		if (LifeReceived)
		{
			PluginScript.Instance.track("Facebook/Life/ReceivedLife");
			
			// The life is granted before the request deletion is attempted, so it is kept whatever
			// the deletion result.
			LifeManager.Instance.GiveOneLife();
			FacebookPlugin.Instance.DeleteRequest(requestid, new DeleteRequest.DeleteRequestSuccess(RequestDeletedSuccess), new FacebookAction.ErrorCallack(RequestDeletedFail));
		}
		else
		{
			PluginScript.Instance.track("Facebook/Life/SentLife");
			
			// send 
			string[] friend = new string[1];
			// SendGift takes an array of recipients; here it holds only the one friend.
			friend[0] = friendId;
			FacebookPlugin.Instance.SendGift(TextManager.translate["app_name"], TextManager.translate["Send_Life_Msg"], Values.LifeId, friend, 
			                                 new SendGift.SendGiftSuccess(SendGiftSucess), 
			                                 new FacebookAction.ErrorCallack(SendGiftFailed));
		}
	}

	public void RequestDeletedSuccess(string s)
	{
		sending = false;
		MenuManager.Instance.panelLifeCollector.GetComponent<LifeCollectorPopup>().DeleteAndReposition(gameObject);
	}
	
	/// <summary>
	/// A failed deletion still removes the row, just as a successful one does.
	/// </summary>
	public void RequestDeletedFail(string s)
	{
		sending = false;

		MenuManager.Instance.panelLifeCollector.GetComponent<LifeCollectorPopup>().DeleteAndReposition(gameObject);
	}

	/// <summary>
	/// sending stays true here; the deletion callbacks clear it.
	/// </summary>
	public void SendGiftSucess(string s)
	{
		// delete request
		FacebookPlugin.Instance.DeleteRequest(requestid, new DeleteRequest.DeleteRequestSuccess(RequestDeletedSuccess), new FacebookAction.ErrorCallack(RequestDeletedFail));
	}

	public void SendGiftFailed(string s)
	{
		sending = false;
		MenuManager.Instance.panelLifeCollector.GetComponent<LifeCollectorPopup>().DeleteAndReposition(gameObject);
	}
}
