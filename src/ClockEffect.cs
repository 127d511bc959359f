/*
 * Plays a timed clock effect. Two rotating layers spin while the filter and circle images are
 * shown, and each lap restarts a little faster. Launch resets alphas, tween ranges and lap
 * counters, and Rotate1Done and Rotate2Done re-arm each rotation with a shorter duration. 2.5 s
 * after Launch, Update fades every layer out; Stop halts the rotations and cancels that pending
 * fade.
 */
using UnityEngine;

public class ClockEffect : MonoBehaviour
{
	
	public TweenRotation rotate1;
	public TweenRotation rotate2;
	
	public GameObject filter;
	public GameObject circle;
	public GameObject innercircle;

	bool rotating = false;
	/// <summary>
	/// Holds -1 until the first Launch; it is only read while rotating is true.
	/// </summary>
	float launchTime = -1;

	/// <summary>
	/// Laps completed by each rotation since the last Launch, used to shorten the next lap.
	/// </summary>
	int cpt1,cpt2;
	
	void Start()
	{
	
	}
	
	void Update()
	{
		// Clearing rotating makes the fade fire once per Launch; the rotation tweens keep running
		// unless Stop is called.
		if(rotating && Time.time - launchTime > (2.5f)) {
			Fadein();
			rotating = false;
		}
	}

	public void Launch()
	{
		rotate1.transform.GetChild(0).GetComponent<UITexture>().alpha = 1;
		rotate2.transform.GetChild(0).GetComponent<UITexture>().alpha = 1;
		filter.GetComponent<UISprite>().alpha = 0.4f;
		circle.GetComponent<UITexture>().alpha = 1;
		innercircle.GetComponent<UITexture>().alpha = 1;

		rotate1.from = new Vector3(0,0,0);
		rotate1.to = new Vector3(0,0,360);
		rotate1.duration = 1;
		rotate1.ResetToBeginning();
		cpt1 = 0;

		// The second layer starts offset by 90 degrees and turns a full circle from there.
		rotate2.from = new Vector3(0,0,90);
		rotate2.to = new Vector3(0,0,360+90);
		rotate2.duration = 0.8f;
		rotate2.ResetToBeginning();
		cpt2 = 0;
		rotate1.enabled = true;
		rotate2.enabled = true;
		launchTime = Time.time;
		rotating = true;
	}

	public void Stop()
	{
		rotate1.enabled = false;
		rotate2.enabled = false;
		rotating = false;
	}

	public void Rotate1Done()
	{
		cpt1++;
			

		rotate1.from = new Vector3(0,0,0);
		rotate1.to = new Vector3(0,0,360);
		// Lap durations run 0.9, 0.8, 0.7 and so on, then hit the 0.45 s floor at the sixth lap,
		// where 1 - 0.6 would give 0.4.
		rotate1.duration = 1f-0.10f*cpt1;
		if(rotate1.duration < 0.45f) rotate1.duration = 0.45f;
		rotate1.ResetToBeginning();
		rotate1.enabled = true;
	}
	
	public void Rotate2Done()
	{
		cpt2++;

		rotate2.from = new Vector3(0,0,90);
		rotate2.to = new Vector3(0,0,360+90);
		// Durations run 0.65, 0.5, 0.35, then from the fourth lap 0.8 - 0.6 = 0.2 is raised to the
		// 0.30 floor.
		rotate2.duration =  0.8f-0.15f*cpt2;
		if(rotate2.duration < 0.30f) rotate2.duration =0.30f;
		rotate2.ResetToBeginning();
		rotate2.enabled = true;
	}

	/// <summary>
	/// Fades every layer to alpha 0 over 0.5 s, from 1, or from 0.4 for the filter; Launch sets the
	/// alphas back before the next use.
	/// </summary>
	public void Fadein()
	{
		// The alpha tweens sit on the first child of each rotating layer, the same child whose
		// alpha Launch sets to 1.
		TweenAlpha exp1 = rotate1.transform.GetChild(0).GetComponent<TweenAlpha>();
		exp1.from = 1;
		exp1.to = 0;
		exp1.duration = 0.5f;
		exp1.ResetToBeginning();
		exp1.enabled = true;

		TweenAlpha exp2 = rotate2.transform.GetChild(0).GetComponent<TweenAlpha>();
		exp2.from = 1;
		exp2.to = 0;
		exp2.duration = 0.5f;
		exp2.ResetToBeginning();
		exp2.enabled = true;

		TweenAlpha alphaFilter = filter.GetComponent<TweenAlpha>();
		alphaFilter.from = 0.4f;
		alphaFilter.to = 0;
		alphaFilter.duration = 0.5f;
		alphaFilter.ResetToBeginning();
		alphaFilter.enabled = true;

		TweenAlpha alphaCircle = circle.GetComponent<TweenAlpha>();
		alphaCircle.from = 1;
		alphaCircle.to = 0;
		alphaCircle.duration = 0.5f;
		alphaCircle.ResetToBeginning();
		alphaCircle.enabled = true;

		TweenAlpha alphaInnerCircle = innercircle.GetComponent<TweenAlpha>();
		alphaInnerCircle.from = 1;
		alphaInnerCircle.to = 0;
		alphaInnerCircle.duration = 0.5f;
		alphaInnerCircle.ResetToBeginning();
		alphaInnerCircle.enabled = true;
	}
	
}
