/// <summary>
/// Facebook permissions the actions ask for; each name is the permission's scope string.
/// </summary>
public enum enumPermission {
	public_profile,
	email,
	user_friends,
	publish_actions,
	user_location,
	user_likes,
	user_photos
}
