using UnityEngine;

/// <summary>
/// An int saved in PlayerPrefs under its key: val reads the prefs and a write is saved at once.
/// </summary>
public class PlayerPreferenceInt {
	private string key;
	private int defaultValue;

	public PlayerPreferenceInt(string key, int defaultValue = 0) {
		this.key = key;
		this.defaultValue = defaultValue;
	}

	public int val {
		get { return PlayerPrefs.GetInt(key, defaultValue); }
		set {
			PlayerPrefs.SetInt(key, value);
			PlayerPrefs.Save();
		}
	}
}
