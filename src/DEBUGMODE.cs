using UnityEngine;

/// <summary>
/// Put on the plugin object when test ads or test purchases are on, so that it shows in the log.
/// </summary>
public class DEBUGMODE : MonoBehaviour {
	void Awake() {
		Debug.LogWarning("DEBUG MODE: test ads or test in-app purchases are on");
	}
}
