/*
 * A wall cell that stays put. It cannot be dragged, does not fall and never combines, yet it
 * reports that other pieces may fall behind it. Init sizes and places the sprite, sets the Wall
 * image and turns off any enhancement. A press plays the wall sound.
 */
using UnityEngine;

public class CaseMur : Gemme {
	
	public CaseMur () {
		
	}
	
	public GlobalEnums.CaseType getCaseType () {
		return(mType);
	}
	
	public void Init(GlobalEnums.CaseType type, GlobalEnums.GemColors color,int i, int j, int w, int h, Vector3 pos,int depth)
	{
		mI = i;
		mJ = j;
		GetComponent<UISprite>().width = w;
		GetComponent<UISprite>().height = h;
		transform.localPosition = mPosition = pos;
		transform.localScale = Vector3.one;
		setDepth(depth);
		GetComponent<UIWidget>().ResizeCollider();
		GetComponent<UISprite>().spriteName = ("Wall");
		mType = type;
		mColor = GlobalEnums.GemColors.Orange;

		// The enhancement overlay is hidden and its type cleared, so a wall never shows or carries
		// an enhancement.
		enhanceSprite.gameObject.SetActive(false);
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
			SoundBank.Instance.PlayMurSelected();
		}
	}
	
	override	public  bool CanBeDragged()
	{
		return false;
	}

	override public bool CanGravitate () {
		return false;
	}

	override public bool GemCanFallBehind () {
		return true;
	}

	override public bool CanCombo () {
		return false;
	}

	override public bool ApplyGravity(float cellSize, int boardH)
	{

		// CanGravitate is always false here, so this returns false without ever reaching the base
		// gravity step.
		if (!CanGravitate()) {
			return false;
		}
		
		return base.ApplyGravity (cellSize, boardH);
	}

	
	// Use this for initialization
	void Start () {
		grid = transform.parent.GetComponent<Grid>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
