using UnityEngine;
using Facebook;

/// <summary>
/// Entry point of the game to Facebook: each call builds its FacebookAction with the callbacks given and
/// executes it. It lives across scenes, as GetPicture runs its downloads on it.
/// </summary>
public class FacebookPlugin : MonoBehaviour {
	private static FacebookPlugin instance;
	public static FacebookPlugin Instance { get { return instance; } }

	public bool isConnected { get { return FB.IsLoggedIn; } }

	void Awake () {
		if (instance != null && instance != this) {
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void Login(Login.LoginSuccess success = null, FacebookAction.ErrorCallack fail = null) {
		new Login(success, fail).Execute();
	}

	public void Logout() {
		FB.Logout();
	}

	public void getDetails(GetDetails.GetDetailsSuccess success, FacebookAction.ErrorCallack fail = null) {
		new GetDetails(success, fail).Execute();
	}

	public void getFriends(GetFriends.GetFriendsSuccess success, FacebookAction.ErrorCallack fail = null) {
		new GetFriends(success, fail).Execute();
	}

	public void getPicture(string id, GetPicture.GetPictureSuccess success, FacebookAction.ErrorCallack fail = null) {
		new GetPicture(id, success, fail).Execute();
	}

	public void getAllAppScore(GetAllAppScore.GetAllAppScoreSuccess success, FacebookAction.ErrorCallack fail = null) {
		new GetAllAppScore(success, fail).Execute();
	}

	public void submitScore(int score, SubmitScore.SubmitScoreSuccess success = null, FacebookAction.ErrorCallack fail = null) {
		new SubmitScore(score, success, fail).Execute();
	}

	public void getAllAppRequests(GetAllAppRequests.GetAllAppRequestsSuccess success, FacebookAction.ErrorCallack fail = null) {
		new GetAllAppRequests(success, fail).Execute();
	}

	public void GetGifts(GetGifts.GetGiftsSuccess success, FacebookAction.ErrorCallack fail = null) {
		new GetGifts(success, fail).Execute();
	}

	public void GetAskGifts(GetAskGifts.GetAskGiftsSuccess success, FacebookAction.ErrorCallack fail = null) {
		new GetAskGifts(success, fail).Execute();
	}

	/// <summary>
	/// Sends objectId to the friends given, or to those the player picks when toIds is null. The
	/// request data is "send:objectId".
	/// </summary>
	public void SendGift(string title, string message, string objectId, string[] toIds = null, SendGift.SendGiftSuccess success = null, FacebookAction.ErrorCallack fail = null) {
		new SendGift(title, message, objectId, toIds, success, fail).Execute();
	}

	/// <summary>
	/// Asks friends for objectId: the same request as SendGift, with the data "ask:objectId" that
	/// GetAskGifts reads.
	/// </summary>
	public void AskGift(string title, string message, string objectId, string[] toIds = null, SendGift.SendGiftSuccess success = null, FacebookAction.ErrorCallack fail = null) {
		new SendGift(title, message, objectId, toIds, success, fail, "ask").Execute();
	}

	public void DeleteRequest(string id, DeleteRequest.DeleteRequestSuccess success = null, FacebookAction.ErrorCallack fail = null) {
		new DeleteRequest(id, success, fail).Execute();
	}

	public void inviteFriends(string title, string message, string[] exclude, InviteFriends.InviteFriendsSuccess success = null, FacebookAction.ErrorCallack fail = null) {
		new InviteFriends(title, message, exclude, success, fail).Execute();
	}
}
