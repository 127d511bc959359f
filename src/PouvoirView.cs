/*
 * Shows one power's button. Clicks go to the bound power, and Notify from the power updates the
 * fill gauge, icon colour, glow sprites and particles from its ratio.
 */
using UnityEngine;

public class PouvoirView : MonoBehaviour , IPouvoirView {
	public UIBasicSprite sprite;
	public ParticleSystem particule;
	public TweenScale tweenScale;
	public GameObject icon;
	/// <summary>
	/// Set while the ready effects are showing, so the sound and particles start once each time the
	/// gauge fills rather than on every mana change.
	/// </summary>
	bool particuleAnim = false;
	public UISprite Availablebg;
	public UISprite AvailableLight;
	public UISprite[] aroundSpark;
	private Vector3 rotationCenter;
	

	private IPouvoir _observable;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick() {
		this._observable.Notify ();
	}
	
	public IPouvoir observable {
		set {
			this._observable = value;
		}
	}

	public void StartSparkRotation() {
		// Swaps the static spark for the rotating one; aroundSpark needs at least two entries.
		aroundSpark [0].enabled = false;
		aroundSpark [1].enabled = true;
	}
	
	public void StopSparkRotation() {
		aroundSpark [1].enabled = false;
	}

	public void Notify (Pouvoir p) {
		if (p.pourcent >= 1 && !particuleAnim) {
			SoundBank.Instance.PlayPouvoirAvailable();
			this.particule.gameObject.SetActive(true);
			if (particule.isPlaying)
				particule.Stop();
			this.particule.enableEmission = true;
			particule.Play();
			particuleAnim = true;
			this.transform.FindChild ("icon").GetComponent<UISprite> ().color = Values.PouvoirAvailable;
			sprite.fillAmount = 0;
			Availablebg.enabled = true;
			AvailableLight.enabled = true;
		} else {
			// Once the ratio drops below 1 the flag clears, so the next fill replays the ready
			// effects. A ratio at or above 1 while the flag is already set changes nothing.
			if (p.pourcent < 1 && particuleAnim)
				particuleAnim = false;
			if (p.pourcent < 1) {
				this.transform.FindChild ("icon").GetComponent<UISprite> ().color = Values.PouvoirUnAvailable;
				sprite.fillAmount = p.pourcent;
				Availablebg.enabled = false;
				AvailableLight.enabled = false;
				aroundSpark [0].enabled = false;
			}
		}
	}

	public void launchTweenScale() {
		tweenScale.ResetToBeginning ();
		tweenScale.enabled = true;
	}

	public void stopTweenScale() {
		// Disabling the tween leaves the icon at whatever scale it had reached, so the scale is
		// reset to 1 first.
		icon.transform.localScale = new Vector3 (1, 1, 1);
		tweenScale.enabled = false;
	}
}
