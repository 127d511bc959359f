/*
 * Fades the alpha of this object's SpriteRenderer color, or of its RageSpline outline color when
 * IsSplineRage is set, over a set time. Begin stores the range and start time, and Update writes
 * the interpolated alpha each frame until done.
 */
using UnityEngine;

public class UnitySpriteTweenAlpha : MonoBehaviour {
	public bool IsSplineRage = false;
	private float TimeBegin;
	private float AlphaFrom;
	private float AlphaTo;
	private float Duration;
	private float mFactor;

	private float mDuration;
	private bool started = false;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (started == true) {
			float Diff = Time.time - TimeBegin;
			// Elapsed fraction of the fade, e.g. 0.5 s into a 2 s fade gives 0.25.
			float Percent = Diff / Duration;
			float Alpha = Mathf.Lerp (AlphaFrom, AlphaTo, Percent);
			
			if(IsSplineRage == true) {
				gameObject.GetComponent<RageSpline>().outlineColor1 = new Color(gameObject.GetComponent<RageSpline>().outlineColor1.r, gameObject.GetComponent<RageSpline>().outlineColor1.g, gameObject.GetComponent<RageSpline>().outlineColor1.b, Alpha);
				gameObject.GetComponent<RageSpline>().RefreshMesh();
			}
			else
				gameObject.GetComponent<SpriteRenderer> ().color = new Color (gameObject.GetComponent<SpriteRenderer>().color.r, gameObject.GetComponent<SpriteRenderer>().color.g, gameObject.GetComponent<SpriteRenderer>().color.b, Alpha);
			
			// Lerp clamps Percent above 1, so the last frame writes AlphaTo exactly before
			// stopping.
			if(Percent >= 1)
				started = false;
		}
	}
	
	public void Begin(float duration, float Fromalpha, float ToAlpha){
		Debug.Log ("BEGIN " + gameObject.name);
		
		Duration = duration;
		TimeBegin = Time.time;
		// Inputs use a 0–255 scale; dividing maps them to Color's 0–1 range, e.g. 255 becomes 1.
		AlphaFrom = Fromalpha / 255;
		AlphaTo = ToAlpha / 255;
		started = true;
	}
}
