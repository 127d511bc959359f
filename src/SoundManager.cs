/*
 * Keeps one audio host alive across scene loads, sets up the shared player on it, and drives fades
 * every physics step.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	private static SoundManager ins;

	private SoundManager () { }
	
	void Awake () {
		if (ins != null && ins != this) {
			Destroy (this); 
			Destroy (gameObject);
			return;
		} else {
			ins = this;
		}
		DontDestroyOnLoad (this);
		AudioPlayerEx.Initialize(gameObject);
	}

	void FixedUpdate(){
		AudioPlayerEx.FixedUpdate();
	}
}
