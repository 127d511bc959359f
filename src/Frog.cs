/*
 * A frog sprite on the grid. Init places it at the spell energy ball and hooks its position tween
 * to JumpDone. JumpTo records the target cell and tweens there, and when the tween ends JumpDone
 * collects and removes the gem in that cell. JumpOutOfScreen sends the frog off the board and
 * destroys it after three seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Frog : MonoBehaviour {

	private int _mI = 0;
	private int _mJ = 0;
	public UISprite frogSprite;
	public bool realFrog = true;

	private int jumpLeft;

	private List<Gemme> gemAbsorbed;
	
	public int mI 
	{
		get
		{
			return _mI;
		}
	}

	public int mJ
	{
		get
		{
			return _mJ;
		}
	}

	public int JumpLeft
	{
		get
		{
			return jumpLeft;
		}
	}

	public void Init (int jumpAvailable, bool isreal = true) {
		realFrog = isreal;
		jumpLeft = jumpAvailable;
		// The ball's world position is converted into the grid's local space because the tween
		// moves the frog in local coordinates.
		this.transform.localPosition = GameManager.Instance.grid.transform.InverseTransformPoint(GameManager.Instance.spellEnergyBall.transform.position);
		TweenPosition tween = GetComponent<TweenPosition> ();
		// Each finished tween calls JumpDone, which collects the gem under the frog; FrogRain
		// starts the next wave.
		EventDelegate.Add (tween.onFinished, JumpDone);
	}

	public void JumpDone() {
		// Does nothing if the cell is already empty when the frog lands.
		if (GameManager.Instance.grid.board [mI, mJ] != null) {
			bool hasTransformer = GameManager.Instance.grid.transformerBoard[mI,mJ] != null;
			GameManager.Instance.CollectGem(GameManager.Instance.grid.board[mI, mJ].GetColor(), hasTransformer, GlobalEnums.TransformerType.None);
			GameManager.Instance.grid.RemoveGemme(mI, mJ);
		}
	}

	public void JumpTo (Gemme g, float seconds) {
		// The cell is recorded before the tween starts, because JumpDone reads mI and mJ when the
		// tween finishes.
		_mI = g.mI;
		_mJ = g.mJ;
		jumpLeft = jumpLeft - 1;
		
		TweenPosition tween = GetComponent<TweenPosition> ();
		tween.from = this.transform.localPosition;
		tween.to = g.transform.localPosition;
		tween.duration = 0.5f;
		tween.ResetToBeginning ();
		tween.enabled = true;
	}

	public void JumpOutOfScreen() {
		jumpLeft = 0;
		Debug.Log ("FrogGoOutOfScreen");
		TweenPosition tween = GetComponent<TweenPosition> ();
		float width,rightSide,upSide;

		Vector3 vect = GameManager.Instance.boardGo.transform.localPosition;
		width=vect.x;
		rightSide=width + GameManager.Instance.boardGo.GetComponent<UISprite>().width/2;
		width-= GameManager.Instance.boardGo.GetComponent<UISprite>().width/2;
		upSide=GameManager.Instance.boardGo.transform.localPosition.y + GameManager.Instance.boardGo.GetComponent<UISprite>().height/2;
		// Redraws x until it falls outside the board's width plus a 100-unit margin on each side,
		// and y until it lies more than 100 above the board's top, so the frog leaves clear of the
		// board.
		int x = Random.Range (-1500, 1500);
		while (x > (width - 100) && x < (rightSide + 100)) {
			x = Random.Range(-1500, 1500);
		}
		int y = Random.Range (-1500, 1500);
		while (y < (upSide + 100)) {
			y = Random.Range(-1500, 1500);
		}

		tween.from = this.transform.localPosition;
		tween.to = new Vector3(x,y,1);
		tween.duration = 1.0f;
		tween.ResetToBeginning ();
		tween.enabled = true;
		Destroy(gameObject,3f);
	}

	public void Die() {
		Destroy (gameObject);
	}

	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}
}
