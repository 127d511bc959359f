using UnityEngine;

/// <summary>
/// Holds no logic yet; Start and Update are both empty.
/// </summary>
public class Match3Notif : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}
