/*
 * Grid cell marker with a transformer type, placed and sized by Init like the other cell objects.
 * Only the Fire type gets a sprite, "Magic_Area"; other types keep their current sprite. Explode
 * always returns false, so it never reports itself destroyed.
 */
using UnityEngine;

public class Transformer : MonoBehaviour {

	public int mI, mJ;
	public Vector3 mPosition;
	private GlobalEnums.TransformerType type;

	public GlobalEnums.TransformerType GetType () {
		return this.type;
	}

	public void Init(GlobalEnums.TransformerType _type, int i, int j, int w, int h, Vector3 pos){
		this.type = _type;

		this.mI = i;
		this.mJ = j;

		this.GetComponent<UISprite> ().width = w;
		this.GetComponent<UISprite> ().height = h;


		transform.localPosition = this.mPosition = pos;
		transform.localScale = Vector3.one;

		this.GetComponent<UIWidget> ().ResizeCollider ();

		switch (this.type) {
			case GlobalEnums.TransformerType.Fire:
				this.GetComponent<UISprite> ().spriteName = "Magic_Area";
				break;
		}
	}

	public bool Explode(){
		return false;
	}

	void Start () {
	}

	void Update () {

	}

}
