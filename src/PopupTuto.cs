/*
 * Tutorial popup that scales in and out with the TweenScale on its own object. Show scales it from
 * zero to full size over 0.65 s. Hide and HideAnim play the tween in reverse and name realHideV2
 * as the finish callback, which deactivates the object. HideAnim also starts realHide, which
 * deactivates after one second unless Show ran in the meantime, as tracked by startedCoRoutine and
 * ignoreNextDestroy.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class PopupTuto : Stage
{

	public UILabel labelTuto;
	private bool startedCoRoutine = false;
	private bool ignoreNextDestroy = false;

    // Use this for initialization
    void Start()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    public override void Show(bool doAlpha)
    {
        gameObject.SetActive(true);
        // A hide is still pending, so mark it to leave this reshown popup active.
        if (startedCoRoutine)
        {
            ignoreNextDestroy = true;
        }
        TweenScale ts = GetComponent<TweenScale>();
        // Clearing the receiver means the realHideV2 callback set by a hide is not sent when this
        // show's tween finishes.
        ts.eventReceiver = null;
        ts.from = new Vector3(0,0,0);
        ts.to = new Vector3(1,1,1);
        ts.duration = 0.65f;
        ts.PlayForward();
        ts.ResetToBeginning();
    }

    public override void Hide(Stage next, bool doAlpha)
    {
		TweenScale ts = GetComponent<TweenScale>();
		ts.PlayReverse();
        ts.eventReceiver = this.gameObject;
        ts.callWhenFinished = "realHideV2";
		startedCoRoutine = true;
		if (next != null)
		{
			next.Show(false);
		}
    }

	public void ShowAnim()
	{
		this.Show(false);
	}
	
	public void HideAnim()
	{
        TweenScale ts = GetComponent<TweenScale>();
        ts.PlayReverse();
        ts.eventReceiver = this.gameObject;
        ts.callWhenFinished = "realHideV2";
        startedCoRoutine = true;
        StartCoroutine(realHide());
    }

    public IEnumerator realHide()
    {
		yield return new WaitForSeconds(1f);
        startedCoRoutine = false;
        // ignoreNextDestroy spares a popup shown again once, and is then cleared.
        if (!ignoreNextDestroy)
        {
            gameObject.SetActive(false);
        }
        ignoreNextDestroy = false;
        startedCoRoutine = false;
    }

    public void realHideV2()
    {
        gameObject.SetActive(false);
    }

	/// <summary>
	/// forceFilter shows the Filter child on any level, and level 1 always shows it; levels 1 and 5
	/// also move the popup 200 units up or down.
	/// </summary>
	public void SetText(string str, bool forceFilter = false )
	{
		if (Values.LevelSelected == 1 || forceFilter)
		{
			transform.FindChild("Filter").gameObject.SetActive(true);
		}
		if (Values.LevelSelected == 1)
		{
			this.transform.localPosition = new Vector3(0,200,0);
		}
        if (Values.LevelSelected == 5)
        {
            this.transform.localPosition = new Vector3(0, -200, 0);
        }
		this.labelTuto.text = str;
	}
}
