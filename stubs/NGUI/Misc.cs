// Stand-in for NGUI's UIRoot, UICamera, UIAtlas, UIFont, UIProgressBar, UIButton, UIEventTrigger, UISpriteAnimation and NGUITools.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
	/// <summary>
	/// This is always manualHeight, whatever the screen size, where NGUI's UIRoot works it out from
	/// its scaling style and the screen height.
	/// </summary>
	public int activeHeight { get { return manualHeight; } }
}

public class UICamera : MonoBehaviour
{
	// Screen position of the last touch or click; the host sets it when it delivers input.
	public static Vector2 lastTouchPosition = Vector2.zero;
}

public class UIAtlas : MonoBehaviour
{
	public List<string> spriteNames = new List<string>();
	public List<string> GetListOfSprites() { return spriteNames; }
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	/// <summary>
	/// Setting only clamps and stores the value: nothing is redrawn and no change event fires,
	/// unlike NGUI's UIProgressBar.
	/// </summary>
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public string pressedSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	string mNormalSprite;
	bool mPressed;

	public string normalSprite
	{
		get { if (mNormalSprite == null && GetComponent<UISprite>() != null) mNormalSprite = GetComponent<UISprite>().spriteName; return mNormalSprite; }
		set { mNormalSprite = value; if (!mPressed) SetSprite(value); }
	}

	void SetSprite(string sp)
	{
		UISprite s = GetComponent<UISprite>();
		if (s != null && !string.IsNullOrEmpty(sp)) s.spriteName = sp;
	}

	protected virtual void OnPress(bool isDown)
	{
		if (!enabled) return;
		string normal = normalSprite;
		mPressed = isDown;
		SetSprite(isDown && !string.IsNullOrEmpty(pressedSprite) ? pressedSprite : normal);
	}

	protected virtual void OnDisable() { if (mPressed) { mPressed = false; SetSprite(mNormalSprite); } }

	protected virtual void OnClick()
	{
		if (current != null || !enabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();

	void Run(List<EventDelegate> list)
	{
		if (current != null) return;
		current = this;
		EventDelegate.Execute(list);
		current = null;
	}

	void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }
}

// Steps the sprite through the atlas sprites whose names start with namePrefix.
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;

	UISprite mSprite;
	float mDelta;
	protected int mIndex;
	bool mActive = true;
	protected List<string> mSpriteNames = new List<string>();

	protected virtual void Start() { RebuildSpriteList(); }

	protected virtual void Update()
	{
		if (!mActive || mSpriteNames.Count < 2 || framesPerSecond <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		if (rate >= mDelta) return;
		mDelta -= rate;
		if (++mIndex >= mSpriteNames.Count) { mIndex = 0; mActive = loop; }
		if (mActive) mSprite.spriteName = mSpriteNames[mIndex];
	}

	public void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		if (mSprite == null || mSprite.atlas == null) return;
		foreach (string n in mSprite.atlas.GetListOfSprites())
			if (string.IsNullOrEmpty(namePrefix) || n.StartsWith(namePrefix)) mSpriteNames.Add(n);
		mSpriteNames.Sort();
	}

	public void Play() { mActive = true; }

	public void ResetToBeginning()
	{
		mActive = true;
		mIndex = 0;
		if (mSprite != null && mSpriteNames.Count > 0) mSprite.spriteName = mSpriteNames[mIndex];
	}
}

public static class NGUITools
{
	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
