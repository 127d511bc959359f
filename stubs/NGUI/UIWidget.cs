// Stand-in for NGUI's UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel and UIPanel: they keep what the game sets; anchors pin a rect to its targets' edges.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }

	// Bottom-left and top-right corners in world space.
	public abstract Vector3[] worldCorners { get; }

	public bool isAnchored { get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; } }

	public void Update() { UpdateAnchors(); }

	public void UpdateAnchors() { if (isAnchored) OnAnchor(); }

	protected virtual void OnAnchor() { }

	protected float Side(AnchorPoint a, bool horizontal)
	{
		Transform parent = transform.parent;
		UIRect r = a.target.GetComponent<UIRect>();
		if (r == null)
		{
			Vector3 p = parent != null ? parent.InverseTransformPoint(a.target.position) : a.target.position;
			return (horizontal ? p.x : p.y) + a.absolute;
		}
		// Here corners holds two points, bottom-left then top-right, so c[1] is the top-right
		// corner. NGUI's worldCorners holds four points (bottom-left, top-left, top-right,
		// bottom-right), where index 1 is the top-left.
		Vector3[] c = r.worldCorners;
		Vector3 p0 = parent != null ? parent.InverseTransformPoint(c[0]) : c[0];
		Vector3 p1 = parent != null ? parent.InverseTransformPoint(c[1]) : c[1];
		return (horizontal ? Mathf.Lerp(p0.x, p1.x, a.relative) : Mathf.Lerp(p0.y, p1.y, a.relative)) + a.absolute;
	}
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int width = 100;
	public int height = 100;
	public int depth;

	public override float alpha { get { return color.a; } set { color.a = value; } }

	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)pivot;
			return new Vector2(p % 3 * 0.5f, 1f - p / 3 * 0.5f);
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * width, y0 = -po.y * height;
			return new Vector3[] { transform.TransformPoint(new Vector3(x0, y0, 0f)), transform.TransformPoint(new Vector3(x0 + width, y0 + height, 0f)) };
		}
	}

	protected override void OnAnchor()
	{
		Vector3 pos = transform.localPosition;
		Vector2 po = pivotOffset;
		float lt = pos.x - po.x * width, bt = pos.y - po.y * height;
		float rt = lt + width, tp = bt + height;
		if (leftAnchor.target != null) lt = Side(leftAnchor, true);
		if (rightAnchor.target != null) rt = Side(rightAnchor, true);
		if (bottomAnchor.target != null) bt = Side(bottomAnchor, false);
		if (topAnchor.target != null) tp = Side(topAnchor, false);
		width = Mathf.RoundToInt(rt - lt);
		height = Mathf.RoundToInt(tp - bt);
		transform.localPosition = new Vector3(Mathf.Lerp(lt, rt, po.x), Mathf.Lerp(bt, tp, po.y), pos.z);
	}

	// Fits the object's box collider to the widget's rect.
	public void ResizeCollider()
	{
		Vector2 po = pivotOffset;
		Vector2 center = new Vector2((0.5f - po.x) * width, (0.5f - po.y) * height);
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) { box.center = center; box.size = new Vector3(width, height, 0f); return; }
		BoxCollider2D box2 = GetComponent<BoxCollider2D>();
		if (box2 != null) { box2.offset = center; box2.size = new Vector2(width, height); }
	}
}

public class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	public int depth;
	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	// A panel without clipping covers the screen, in its root's units.
	public override Vector3[] worldCorners
	{
		// Clipping is not modelled: every panel reports the whole screen, sized by its root's
		// activeHeight. NGUI's UIPanel gives its clip region's corners when it clips.
		get
		{
			UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
			float h = root != null ? root.activeHeight : Screen.height;
			float w = Screen.height > 0 ? h * Screen.width / Screen.height : h;
			return new Vector3[] { transform.TransformPoint(new Vector3(-w / 2, -h / 2, 0f)), transform.TransformPoint(new Vector3(w / 2, h / 2, 0f)) };
		}
	}
}
