/*
 * Princess piece on the grid that falls but cannot be dragged or combined. When gravity finds it
 * on the last row, it is caught: a sound plays and the grid removes it. Explode instead asks the
 * grid for smoke, slides the sprite 300 units down in 0.2 seconds and hides it when the tween
 * ends. SpanwPrincessOnTop reuses an instance as a new piece falling in from above.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Princess : Gemme {

	public Princess(){}

	public GlobalEnums.CaseType getCaseType () {
		return this.mType;
	}
	/// <summary>
	/// Tweens are fetched in Awake so Explode can use them even before Start.
	/// </summary>
	private void Awake () {
		this.ts = GetComponent<TweenScale> ();
		this.tp = GetComponent<TweenPosition> ();
	}
	public void Init(GlobalEnums.CaseType type, GlobalEnums.GemColors color, int i, int j, int w, int h, Vector3 pos, int depth){
		// The grid is read from the parent here because ApplyGravity depends on it.
		this.grid = transform.parent.GetComponent<Grid> ();
		this.mI = i;
		this.mJ = j;

		this.GetComponent<UISprite> ().width = w;
		this.GetComponent<UISprite> ().height = h;


		transform.localPosition = this.mPosition = pos;
		transform.localScale = Vector3.one;
		this.setDepth (depth);

		this.GetComponent<UIWidget> ().ResizeCollider ();


		this.GetComponent<UISprite> ().spriteName = "Princess";

		this.mType = type;
		this.mColor = GlobalEnums.GemColors.Orange;
		this.exploded = false;
	}

	public override void OnDrag (Vector2 delta) {
		
	}

	public override void OnPress (bool isDown) {
		if (isDown) {
			SoundBank.Instance.PlayItemSelected ();
		}
	}
	public void EndGravity(){
		this.mFalling = false;
	}
	public override bool CanBeDragged () {
		return false;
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

	protected override void setDepth (int depth) {
		this.GetComponent<UIWidget> ().depth = depth;
	}

	public override bool ApplyGravity (float cellSize, int boardH) {
		// mI is compared with the grid height: with h = 9, a princess at mI = 8 is caught and true
		// is returned instead of falling further.
		if (this.mI + 1 >= grid.h) {
			SoundBank.Instance.PlayItemCatched ();
			grid.RemovePrincess (this.mI, this.mJ);
			return true;
		} else {
			return base.ApplyGravity (cellSize, boardH);
		}
	}

	public override void Explode () {
		grid.GoSmokePrincess(this.mI, this.mJ, transform.localPosition);
		tp.ResetToBeginning ();
		tp.from = transform.localPosition;
		tp.to = new Vector3(transform.localPosition.x, transform.localPosition.y - 300, transform.localPosition.z);
		tp.duration = 0.2f;
		// The finish handler is added before playing and removed in HidePrincess, so it runs once
		// per explosion.
		EventDelegate.Add (tp.onFinished, this.HidePrincess);
		tp.PlayForward ();
	}

	public void HidePrincess () {
		EventDelegate.Remove (tp.onFinished, this.HidePrincess);
		this.gameObject.SetActive (false);
	}

	void Start () {
		grid = transform.parent.GetComponent<Grid> ();
	}

	void Update () {

	}

	public void SpanwPrincessOnTop (int i, int j, Vector3 pos, Vector3 destination) {
		grid = transform.parent.GetComponent<Grid> ();
		if (Gemme.current == this) Gemme.current = null;
		this.mI = i;
		this.mJ = j;
		this.mFalling = true;
		transform.localPosition = pos;
		this.mPosition = destination;

		// Picks a random index over all GemColors values, unlike Init, which always uses orange;
		// the sprite stays "Princess" either way.
		GlobalEnums.GemColors c = (GlobalEnums.GemColors)UnityEngine.Random.Range(0, Enum.GetValues(typeof(GlobalEnums.GemColors)).Length);
		this.mColor = c;
		this.GetComponent<UISprite> ().spriteName = "Princess";

		this.mType = GlobalEnums.CaseType.Princess;

		this.startTime = 0;
		this.transform.localRotation = Quaternion.identity;
		this.gameObject.SetActive (true);

		this.moveToPosition (0.2f, true);

		transform.localScale = Vector3.one;
	}

}
