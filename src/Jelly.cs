/*
 * Ice tile on a grid cell that takes several hits. Init sizes and places it and shows its level.
 * Each Explode lowers the level by one, plays a sound and reports whether the ice is gone.
 */
using UnityEngine;

public class Jelly : MonoBehaviour {

	public UILabel jellyLabel;
	public int mI, mJ;
	public Vector3 mPosition;
	public int jellyLevel;

	public void Init(int level, int i, int j, int w, int h, Vector3 pos){
		jellyLevel = level;

		this.mI = i;
		this.mJ = j;

		this.GetComponent<UISprite> ().width = w;
		this.GetComponent<UISprite> ().height = h;


		transform.localPosition = this.mPosition = pos;
		transform.localScale = Vector3.one;

		this.GetComponent<UIWidget> ().ResizeCollider ();


		this.GetComponent<UISprite> ().spriteName = "Ice";

		this.jellyLabel.text = string.Empty + jellyLevel;
		// Level 1 needs no number, so the label is hidden; level 3 shows 3, then 2, then nothing.
		if (jellyLevel == 1) {
			jellyLabel.gameObject.SetActive (false);
		}
	}

	public bool Explode(){
		jellyLevel--;
		if (jellyLevel > 0) {
			this.GetComponent<UISprite> ().spriteName = "Ice";
			this.jellyLabel.text = string.Empty + jellyLevel;
			if (jellyLevel == 1) {
				jellyLabel.gameObject.SetActive (false);
			}
		}
		SoundBank.Instance.PlayIce ();
		// Returns true once the level reaches zero or below.
		return jellyLevel <= 0;
	}

	void Start () {
	}

	void Update () {

	}

}
