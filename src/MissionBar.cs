/*
 * Drives one mission progress bar. One of the Init methods sets the icon sprite, its position, the
 * GameObject name and usually the fill color, then empties the bar. Each BumpIt call advances the
 * count toward the goal, writes an "act/goal" label, sets the bar fraction and starts a scale-up
 * tween on the icon unless one is already running. EndBumpIt uses the step counter that BumpIt
 * resets: its first call plays the matching scale-down, and a later call stops the tween and
 * restores unit scale.
 */
using UnityEngine;

using GlobalEnums;

public class MissionBar : MonoBehaviour {

	public UILabel label;


	public UISprite gemSprite;
	public UISprite fullSprite;
	public UIProgressBar progressBar;

	/// <summary>
	/// Target count, set by every Init method except InitThief, which leaves goal and act as they
	/// were.
	/// </summary>
	private int goal;
	/// <summary>
	/// Collected so far; BumpIt caps it at goal.
	/// </summary>
	private int act;
	/// <summary>
	/// Number of EndBumpIt calls since the last bump animation started.
	/// </summary>
	private int step = 0;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// A GemColors value with no case leaves spriteName empty and the fill color and name
	/// unchanged. The label text is not reset here and only changes on the first BumpIt.
	/// </summary>
	public void Init(GemColors color, bool transformed, int numberToCollect)
	{		
		goal = numberToCollect;
		act = 0;
		string spriteName = string.Empty;

		switch (color)
		{
			case GemColors.Blue:
				if (transformed)
				{
					spriteName = "gemBlueTrans";
					// Assigning name renames this component's GameObject.
					name = "CollectBlueTrans";
				}
				else
				{
					spriteName = "gemBlue";
					name = "CollectBlue";
				}
				fullSprite.color = new Color(91f/255f, 113f/255f, 175f/255f, 1);
				break;
			case GemColors.Cyan:
				if (transformed)
				{
					spriteName = "gemCyanTrans";
					name = "CollectCyanTrans";
				}
				else
				{
					spriteName = "gemCyan";
					name = "CollectCyan";
				}
				fullSprite.color = new Color(110f/255f, 192f/255f, 199f/255f, 1);
				break;
			case GemColors.Green:
				if (transformed)
				{
					spriteName = "gemGreenTrans";
					name = "CollectGreenTrans";
				}
				else
				{
					spriteName = "gemGreen";
					name = "CollectGreen";
				}
				fullSprite.color = new Color(137f/255f, 210f/255f, 108f/255f, 1);				
				break;
			case GemColors.Orange:
				if (transformed)
				{
					spriteName = "gemOrangeTrans";
					name = "CollectOrangeTrans";
				}
				else
				{
					spriteName = "gemOrange";
					name = "CollectOrange";
				}
				fullSprite.color = new Color(158f/255f, 110f/255f, 74f/255f, 1);
				break;
			case GemColors.Pink:
				if (transformed)
				{
					spriteName = "gemPinkTrans";
					name = "CollectPinkTrans";
				}
				else
				{
					spriteName = "gemPink";
					name = "CollectPink";
				}
				fullSprite.color = new Color(246/255f, 166/255f, 203/255f, 1);
				break;
		}

		// The orange icon sits higher, at y 2.5 instead of -1.
		if (color == GemColors.Orange)
		{
			gemSprite.transform.localPosition = new Vector3(-85.4f, 2.5f, 0);
		}
		else
		{
			gemSprite.transform.localPosition = new Vector3(-85.4f, -1f, 0);
		}

		gemSprite.spriteName = spriteName;
		progressBar.value = 0;
	}

	/// <summary>
	/// nbPrincess is not read; the goal comes from numberToCollect.
	/// </summary>
	public void InitPrincess(int nbPrincess, int numberToCollect)
	{
		goal = numberToCollect;
		act = 0;

		
		gemSprite.transform.localPosition = new Vector3(-84f, -1f, 0);
		gemSprite.spriteName = "Princess";
		name = "PrincessBar";
		progressBar.value = 0;
		fullSprite.color = new Color(243/255f, 137/255f, 167/255f, 1);
	}
	public void InitJelly(int nbJelly)
	{
		goal = nbJelly;
		act = 0;

		
		gemSprite.transform.localPosition = new Vector3(-84f, -1f, 0);
		gemSprite.spriteName = "Ice";
		name = "IceBar";
		progressBar.value = 0;
		fullSprite.color = new Color(66/255f, 127/255f, 149/255f, 1);
	}
	/// <summary>
	/// Unlike the other Init methods, no fill color is set here.
	/// </summary>
	public void InitThief()
	{
		
		gemSprite.transform.localPosition = new Vector3(-87.5f, -1f, 0);
		gemSprite.spriteName = "thief";
		name = "ThiefBar";
		progressBar.value = 0;
	}
	
	public void InitChest(int nbChest)
	{
		goal = nbChest;
		act = 0;
		
		gemSprite.transform.localPosition = new Vector3(-89.5f, 3f, 0);
		gemSprite.spriteName = "Chest";
		name = "ChestBar";
		progressBar.value = 0;
		fullSprite.color = new Color(217/255f, 164/255f, 121/255f, 1);
	}

	public void setPourcent(float p)
	{
		progressBar.value = p;
	}

	public void BumpIt()
	{
		act++;
		// Extra bumps keep the count at the goal, so 13 bumps toward 12 still show 12/12.
		if (act > goal)
			act = goal;

		label.text = act+"/"+goal;

		// Example: 3 of 12 gives 0.25. A goal of 0 gives 0/0, NaN, which the first clamp below
		// takes to 0.
		float newPourcent = (float)act / (float)goal;
		if (!(newPourcent >= 0))
			newPourcent = 0;
		if (newPourcent > 1)
			newPourcent = 1;
		setPourcent(newPourcent);


		TweenScale tw = gemSprite.GetComponent<TweenScale>();
		// A bump during a running tween still updates the count and bar but does not restart the
		// animation.
		if (tw.enabled)
			return;
	
		step = 0;
		tw.to = new Vector3(1.4f, 1.4f, 1.4f);
		tw.from = Vector3.one;
		tw.duration = 0.3f;
		tw.style = UITweener.Style.Once;
		tw.ResetToBeginning();
		tw.enabled = true;
	}

	public void EndBumpIt()
	{
		step++;
		// BumpIt sets step to 0. The first call here makes it 1 and scales 1.4 back to 1, and the
		// next makes it 2, disabling the tween.
		if (step == 1)
		{
			TweenScale tw = gemSprite.GetComponent<TweenScale>();
			tw.from = new Vector3(1.4f, 1.4f, 1.4f);
			tw.to = Vector3.one;
			tw.duration = 0.3f;
			tw.style = UITweener.Style.Once;
			tw.ResetToBeginning();
			tw.enabled = true;
		}
		else
		{
			TweenScale tw = gemSprite.GetComponent<TweenScale>();
			tw.enabled = false;
			gemSprite.transform.localScale = Vector3.one;
		}
	}

}
