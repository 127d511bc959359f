/*
 * Key piece on the grid, built on Gemme. Init places and sizes it with a fixed "Key" sprite and
 * orange color. SpanwKeyOnTop reuses it as a new piece dropping in from above. It can be dragged
 * and falls with gravity, but it never combines with gems and no gem falls behind it.
 */
using UnityEngine;

public class Key : Gemme {

	public Key(){}

	public GlobalEnums.CaseType getCaseType () {
		return this.mType;
	}

	public void Init(int i, int j, int w, int h, Vector3 pos, int depth){
		this.mI = i;
		this.mJ = j;

		this.GetComponent<UISprite> ().width = w;
		this.GetComponent<UISprite> ().height = h;


		transform.localPosition = this.mPosition = pos;
		transform.localScale = Vector3.one;
		this.setDepth (depth);

		this.GetComponent<UIWidget> ().ResizeCollider ();


		this.GetComponent<UISprite> ().spriteName = "Key";

		this.mType = GlobalEnums.CaseType.Key;
		this.mColor = GlobalEnums.GemColors.Orange;
		this.mEnhancedType = GlobalEnums.EnhancedType.None;
		this.exploded = false;
	}

	public override void OnDrag (Vector2 delta) {
	}

	public override void OnPress (bool isDown) {
		if (isDown) {
			SoundBank.Instance.PlayItemSelected ();
		}
	}

	public override bool CanBeDragged () {
		return true;
	}

	public override bool CanGravitate () {
		return true;
	}

	public override bool GemCanFallBehind () {
		return false;
	}

	public override bool CanCombo () {
		return false;
	}

	public override bool ApplyGravity (float cellSize, int boardH) {
		return base.ApplyGravity (cellSize, boardH);
	}

	protected override void setDepth (int depth) {
		this.GetComponent<UIWidget> ().depth = depth;
	}

	void Start () {
		grid = transform.parent.GetComponent<Grid> ();
	}

	void Update () {

	}

	/// <summary>
	/// Finds the grid if Start has not run yet and clears the current selection if it points here.
	/// It then marks the key as falling toward destination and starts moveToPosition with 0.2.
	/// </summary>
	public void SpanwKeyOnTop (int i, int j, Vector3 pos, Vector3 destination) {
		if (grid == null) grid = transform.parent.GetComponent<Grid> ();
		if (Gemme.current == this) Gemme.current = null;
		this.mI = i;
		this.mJ = j;
		this.mFalling = true;
		transform.localPosition = pos;
		this.mPosition = destination;

		GlobalEnums.GemColors c = GlobalEnums.GemColors.Orange;
		this.mColor = c;
		this.GetComponent<UISprite> ().spriteName = "Key";

		this.mType = GlobalEnums.CaseType.Key;

		this.startTime = 0;
		this.transform.localRotation = Quaternion.identity;
		this.gameObject.SetActive (true);

		// Scale is set to one after the move starts, so a key reused from a shrunken state appears
		// at full size.
		this.moveToPosition (0.2f, true);

		transform.localScale = Vector3.one;
	}

}
