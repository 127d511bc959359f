using UnityEngine;

/// <summary>
/// A texture widget: Texture is the picture it draws, InnerWidth and InnerHeight its size.
/// </summary>
public class GUI_Texture : UITexture {

	public Texture Texture {
		get { return mainTexture; }
		set { mainTexture = value; }
	}

	public float InnerWidth {
		get { return width; }
		set { width = Mathf.RoundToInt(value); }
	}

	public float InnerHeight {
		get { return height; }
		set { height = Mathf.RoundToInt(value); }
	}
}
