/*
 * Thief piece on the grid whose sprite follows its gem color, with five colors mapped to thief
 * sprites. Init sets position, size, type and color and clears any enhancement, and setColor
 * changes the color later. It can be dragged and never combines. Under Prison it stops falling and
 * lets gems fall behind it instead.
 */
using UnityEngine;

public class Thief : Gemme {

	public Thief(){}

	public GlobalEnums.CaseType getCaseType () {
		return this.mType;
	}
	public void Init(int i, int j, int w, int h, Vector3 pos, int depth,  GlobalEnums.GemColors color = GlobalEnums.GemColors.Pink){
		this.mI = i;
		this.mJ = j;
		this.GetComponent<UISprite> ().width = w;
		this.GetComponent<UISprite> ().height = h;


		transform.localPosition = this.mPosition = pos;
		transform.localScale = Vector3.one;
		this.setDepth (depth);

		this.GetComponent<UIWidget> ().ResizeCollider ();

		this.mType = GlobalEnums.CaseType.Thief;
		this.mColor = color;
		this.GetComponent<UISprite> ().spriteName =  GetGemSpriteName();
		
		// Hides the enhancement sprite and resets the type, so a reused thief starts without
		// Prison.
		this.enhanceSprite.gameObject.SetActive (false);
		this.mEnhancedType = GlobalEnums.EnhancedType.None;
		this.exploded = false;
	}

	public void setColor (GlobalEnums.GemColors color) {
		this.mColor = color;
		this.GetComponent<UISprite> ().spriteName = GetGemSpriteName ();
	}

	/// <summary>
	/// Any color outside the five listed gives an empty sprite name.
	/// </summary>
	public string GetGemSpriteName () {
		switch (this.mColor) {
			case GlobalEnums.GemColors.Blue:
				return "thiefBlue";
			case GlobalEnums.GemColors.Cyan:
				return "thiefCyan";
			case GlobalEnums.GemColors.Green:
				return "thiefGreen";
			case GlobalEnums.GemColors.Orange:
				return "thiefOrange";
			case GlobalEnums.GemColors.Pink:
				return "thiefPink";

			default:
				return "";
		}
	}

	public override void OnDrag (Vector2 delta) {
	}

	public override void OnPress (bool isDown) {
	}

	public override bool CanBeDragged () {
		return true;
	}

	public override bool CanGravitate () {
		// Prison pins the thief in place, and GemCanFallBehind below always returns the opposite
		// of this method.
		if (this.mEnhancedType == GlobalEnums.EnhancedType.Prison) {
			return false;
		} else {
			return true;
		}
	}

	public override bool GemCanFallBehind () {
		if (this.mEnhancedType == GlobalEnums.EnhancedType.Prison) {
			return true;
		} else {
			return false;
		}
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

}
