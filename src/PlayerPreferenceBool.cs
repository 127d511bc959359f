using UnityEngine;

/// <summary>
/// A bool saved in PlayerPrefs as 0 or 1 under its key.
/// </summary>
public class PlayerPreferenceBool {
	private string key;
	private bool defaultValue;

	public PlayerPreferenceBool(string key, bool defaultValue = false) {
		this.key = key;
		this.defaultValue = defaultValue;
	}

	public bool val {
		get { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
		set {
			PlayerPrefs.SetInt(key, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
