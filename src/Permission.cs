using UnityEngine;
using System.Collections.Generic;
using Facebook;
using SimpleJSON;

/// <summary>
/// Keeps the permissions the player granted and asks for missing ones. An action lacking a permission
/// hands itself over, and runs again once the player has answered.
/// </summary>
public class Permission {
	static List<string> granted = new List<string>();

	/// <summary>
	/// Reloads the granted permissions, then runs next when one is given.
	/// </summary>
	public static void getApiPermissions(FacebookAction next = null) {
		FB.API("me/permissions", HttpMethod.GET, delegate(FBResult result) {
			if (result.Error == null) {
				var data = JSON.Parse(result.Text)["data"];
				granted.Clear();
				for (int i = 0; i < data.Count; i++) {
					if ((string)data[i]["status"] == "granted")
						granted.Add((string)data[i]["permission"]);
				}
			}
			if (next != null)
				next.Execute();
		});
	}

	public static bool containsPermission(enumPermission permission) {
		return granted.Contains(permission.ToString());
	}

	public void askPermission(enumPermission permission, FacebookAction action) {
		askPermissions(new enumPermission[] { permission }, action);
	}

	public void askPermissions(enumPermission[] permissions, FacebookAction action) {
		string scope = string.Join(",", System.Array.ConvertAll(permissions, p => p.ToString()));
		FB.Login(scope, delegate(FBResult result) {
			getApiPermissions(action);
		});
	}
}
