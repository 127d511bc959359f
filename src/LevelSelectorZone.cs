/*
 * Shows or hides all child objects depending on whether this object's 2D box collider touches
 * Target. The check runs each physics step, but only while the menu is in the Aventure stage.
 */
using UnityEngine;

public class LevelSelectorZone : MonoBehaviour {

	public BoxCollider2D Target;
	
	private BoxCollider2D myCollider;
	private bool activated = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Cached on first use, so the same object must carry a BoxCollider2D.
		if (myCollider == null)
			myCollider = GetComponent<BoxCollider2D>();
		
		if (MenuManager.Instance.currentStage != MenuManager.enumMenuStage.Aventure)
			return;
		
		// activated holds the last applied state, so children are toggled only on a change, not on
		// every step.
		if (activated)
		{
			if (!myCollider.IsTouching(Target))
				SetOutOfScreen();
		}
		else
		{
			if (myCollider.IsTouching(Target))
				SetInScreen();
		}
	}

	void SetOutOfScreen()
	{
		activated = false;
		// disable childs
		for (int i=0; i<transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	void SetInScreen()
	{
		activated = true;

		// enable childs
		for (int i=0; i<transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(true);
		}
	}
}
