/*
 * Holds a widget array; updateAnchors recomputes each widget's NGUI anchors.
 */
using UnityEngine;

public class UpdateAnchor : MonoBehaviour {

	public UIWidget[] widgets;
	void OnEnable()
	{
	}

	void updateAnchors()
	{
		for (int i=0; i<widgets.Length; i++)
			widgets[i].UpdateAnchors();
	}
}
