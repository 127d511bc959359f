/*
 * Each time the object is enabled, widens the sibling GUI_Texture so its InnerWidth covers the
 * full screen width in the parent UIRoot's units, and never shrinks it.
 */
using UnityEngine;

public class AnchorMeIfNeeded : MonoBehaviour {

	void Start () {
	
	}
	
	void OnEnable() {
		UIRoot parent = NGUITools.FindInParents<UIRoot>(this.gameObject);
		
		// An activeHeight of 720 on a screen 1080 pixels high gives a ratio of 0.667, so a width
		// of 1920 pixels becomes 1280 units.
		float ratio = (float)parent.activeHeight / (float)Screen.height;
		
		float width = Mathf.Ceil(Screen.width * ratio);
		
		if (width > this.gameObject.GetComponent<GUI_Texture>().InnerWidth) {
			this.gameObject.GetComponent<GUI_Texture>().InnerWidth = width;
		}
	}
	
	void Update () {
	
	}
}
