/*
 * Panel stage that Show and Hide switch on and off, with Hide then showing the next stage; the
 * quit prompt either closes the application or returns Home.
 */
using UnityEngine;

public class MutliPanel : Stage {

	void Start () {

	}

	void Update () {

	}

	public override void Show (bool doAlpha = false) {
		gameObject.SetActive (true);
	}
	
	public override void Hide(Stage next, bool doAlpha = false) {
		gameObject.SetActive (false);

		if (next != null) {
			next.Show(false);
		}
	}

	public void Btn_OtherGame_Pressed() {
	}
	
	public void Btn_Quit_Yes_Pressed() {
		Application.Quit ();
	}
	
	public void Btn_Quit_No_Pressed() {
		MenuManager.Instance.Show (MenuManager.enumMenuStage.Home);
	}
}
