/*
 * Holds a friend's id and face texture, both set by the constructor.
 */
using UnityEngine;

public class FacebookFriendTexture{
	public Texture2D friendFace;
	public string friendId;

	public FacebookFriendTexture(string id, Texture2D texture){
		this.friendFace = texture;
		this.friendId = id;
	}

}
