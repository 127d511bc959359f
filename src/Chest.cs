/*
 * A chest piece that can be dragged and falls with gravity but never combines. Other pieces may
 * not fall behind it. Init places it on the board, always as type Chest with color Orange.
 * SpanwChestOnTop reuses the object as a falling chest, moving it from a start position toward a
 * destination with the same 0.2 s move used by bombs.
 */
using UnityEngine;

public class Chest : Gemme {

	public Chest () {

	}

	public GlobalEnums.CaseType getCaseType () {
		return(mType);
	}

	/// <summary>
	/// Unlike Bomb and CaseMur, this Init takes no type or color argument. Type and color are fixed
	/// inside.
	/// </summary>
	public void Init(int i, int j, int w, int h, Vector3 pos,int depth)
	{
		mI = i;
		mJ = j;
		GetComponent<UISprite>().width = w;
		GetComponent<UISprite>().height = h;
		transform.localPosition = mPosition = pos;
		transform.localScale = Vector3.one;
		setDepth(depth);
		GetComponent<UIWidget>().ResizeCollider();
		GetComponent<UISprite>().spriteName = ("Chest");
		mType = GlobalEnums.CaseType.Chest;
		mColor = GlobalEnums.GemColors.Orange;
		mEnhancedType = GlobalEnums.EnhancedType.None;

		exploded = false;
	}

	override	public void OnDrag(Vector2 delta)
	{

	}
	
	override	public void OnPress(bool isDown)
	{
		if (isDown)
		{
			SoundBank.Instance.PlayItemSelected();
		}
	}
	
	override	public  bool CanBeDragged()
	{
		return true;
	}

	override public bool CanGravitate () {
		return true;
	}

	override public bool GemCanFallBehind () {
		return false;
	}

	override public bool CanCombo () {
		return false;
	}

	override public bool ApplyGravity(float cellSize, int boardH)
	{
		return base.ApplyGravity (cellSize, boardH);
	}

	/// <summary>
	/// Only the chest's own widget gets the depth, because a chest has no label to draw above it.
	/// </summary>
	override protected void setDepth (int depth) {
		GetComponent<UIWidget>().depth = depth;

	}
	
	void Start () {
		grid = transform.parent.GetComponent<Grid>();
	}

	void Update () {
		
	}

	public void SpanwChestOnTop(int i, int j, Vector3 pos, Vector3 destination) {

		if (grid == null) {
			grid = transform.parent.GetComponent<Grid>();
		}

		// Clears the shared selection if it refers to this object, so a recycled chest is not
		// treated as still selected.
		if (Gemme.current == this) {
			Gemme.current = null;
		}

		mI = i;
		mJ = j;

		mFalling = true;

		//position spawn sous la board
		transform.localPosition = pos;

		//destination
		mPosition = destination;

		//Init
		GlobalEnums.GemColors col = GlobalEnums.GemColors.Orange;
		mColor = col;
		GetComponent<UISprite>().spriteName = ("Chest");
		mType = GlobalEnums.CaseType.Chest;

		startTime = 0;
		transform.localRotation = Quaternion.identity;
		
		this.gameObject.SetActive (true);
		// Scale is set back to one after the move starts, undoing any scale left from earlier use.
		moveToPosition(0.2f, true);
		
		transform.localScale = Vector3.one;
	}
}
