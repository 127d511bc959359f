using UnityEngine;
using System;
using System.Reflection;

public static class Utils {

	/// <summary>
	/// The type of that name in any loaded assembly, or null.
	/// </summary>
	public static Type GetTypeByName(string name) {
		foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
			Type t = a.GetType(name);
			if (t != null) {
				return t;
			}
		}
		return null;
	}

	// The screen's diagonal in inches, at 160 dpi when the dpi is unknown.
	private static float diagonal {
		get {
			float dpi = Screen.dpi != 0 ? Screen.dpi : 160;
			return Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / dpi;
		}
	}

	public static bool isTablet {
		get { return diagonal >= 6.5f; }
	}

	public static bool isBigTablet {
		get { return diagonal >= 9f; }
	}
}
