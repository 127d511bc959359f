// Stand-in for NGUI's UITweener and its tweens (TweenPosition, TweenScale, TweenRotation, TweenAlpha, TweenColor, TweenHeight): they run on the frame loop.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;

	// Lets the engine's Settle wait while a tween that ends (Style.Once) plays on an active object.
	static UITweener() { Engine.busy.Add(() => anyPlaying); }

	public static bool anyPlaying
	{
		get
		{
			foreach (GameObject g in Engine.AllObjects())
				if (g.activeInHierarchy)
					foreach (UITweener t in g.GetComponents<UITweener>())
						if (t.enabled && t.style == Style.Once) return true;
			return false;
		}
	}

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted;
	float mStartTime;
	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;

	public float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	protected virtual void OnDisable() { mStarted = false; }
	protected virtual void Start() { Update(); }

	protected void Update()
	{
		// Scaled game time always drives the tween here, where NGUI's tweens by default ignore the
		// time scale and use real time.
		float delta = Time.deltaTime;
		float time = Time.time;
		if (!mStarted) { mStarted = true; mStartTime = time + delay; }
		if (time < mStartTime) return;
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (current != this)
			{
				UITweener before = current;
				current = this;
				// The callbacks run from a copy, so that one that removes itself (Princess.HidePrincess) stays removed.
				List<EventDelegate> list = new List<EventDelegate>(onFinished);
				foreach (EventDelegate ed in list) if (ed != null && ed.oneShot) onFinished.Remove(ed);
				EventDelegate.Execute(list);
				if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
					eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
				current = before;
			}
		}
		else Sample(mFactor, false);
	}

	/// <summary>
	/// The factor is used as it is, with no easing method or animation curve shaping it, where
	/// NGUI's Sample passes it through both.
	/// </summary>
	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }
	protected override void OnUpdate(float f, bool isFinished)
	{
		value = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, f), Mathf.Lerp(from.y, to.y, f), Mathf.Lerp(from.z, to.z, f)));
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	UIRect mRect;
	float mValue = 1f;

	UIRect rect { get { if (mRect == null) { mRect = GetComponent<UIRect>(); if (mRect == null) mRect = GetComponentInChildren<UIRect>(); } return mRect; } }
	public float value
	{
		get { return rect != null ? rect.alpha : mValue; }
		set { mValue = value; if (rect != null) rect.alpha = value; }
	}
	protected override void OnUpdate(float f, bool isFinished) { value = Mathf.Lerp(from, to, f); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	UIWidget mWidget;
	Color mValue = Color.white;

	UIWidget widget { get { if (mWidget == null) { mWidget = GetComponent<UIWidget>(); if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>(); } return mWidget; } }
	public Color value
	{
		get { return widget != null ? widget.color : mValue; }
		set { mValue = value; if (widget != null) widget.color = value; }
	}
	protected override void OnUpdate(float f, bool isFinished) { value = Color.Lerp(from, to, f); }
}

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;
	UIWidget mWidget;

	public UIWidget cachedWidget { get { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return mWidget; } }
	public int value { get { return cachedWidget.height; } set { cachedWidget.height = value; } }
	protected override void OnUpdate(float f, bool isFinished) { value = Mathf.RoundToInt(from * (1f - f) + to * f); }
}
