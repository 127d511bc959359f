using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InAppPanel : Stage
{

	public List<GameObject> items;
	public bool dontshownext;
	List<Vector3> slots;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Compacts the visible items upward into the slots left by hidden ones. Example: with slots
	/// A,B,C,D and B hidden, C moves to B and D moves to C. Each call starts from the slots that
	/// the items held at the first call.
	/// </summary>
	public void Refresh() {
		if (slots == null) slots = items.ConvertAll(item => item.transform.localPosition);
		for (int i=0; i < items.Count; i++) items[i].transform.localPosition = slots[i];

		foreach (GameObject item in items) {
			item.GetComponent<InAppItem>().Refresh();
		}

		Vector3 pos = Vector3.zero;
		bool found = false;
		int cpt = 0;
		for (int i=0; i < items.Count; i++) {
		

			// pos is captured only at the first hidden item; each later visible item then takes
			// the freed slot and passes its own slot on.
			if (!items[i].activeSelf) {
				if(cpt ==0) {
					pos = items[i].transform.localPosition;
				}
				found = true;
				cpt++;
			} else {
				if(found) {
					Vector3 tempPos= items[i].transform.localPosition;
					items[i].transform.localPosition = pos;
					pos = tempPos;
				}
			}

		}


	}

	public override void Show(bool doAlpha = false) {

		Refresh ();

		gameObject.SetActive (true);
		TweenScale t = GetComponent<TweenScale>();
		t.from = new Vector3(0,0,0);
		t.to = new Vector3(1,1,1);
		t.eventReceiver = null;
		t.duration = 0.65f;
		t.PlayForward();
		t.ResetToBeginning();
	}
	
	/// <summary>
	/// dontshownext suppresses showing the next stage for one Hide call only, because it is reset
	/// below.
	/// </summary>
	public override void Hide(Stage next, bool doAlpha = false) {

		TweenScale t = GetComponent<TweenScale>();
		t.eventReceiver = gameObject;
		t.callWhenFinished = "realHideV2";
		t.PlayReverse();
	

		if (next != null && !dontshownext) {
			next.Show(false);
		}
		dontshownext = false;
	}

	public void ShowAnim() {
		
		Refresh ();
		gameObject.SetActive (true);
		TweenScale t = GetComponent<TweenScale>();
		t.from = new Vector3(0,0,0);
		t.to = new Vector3(1,1,1);
		t.eventReceiver = null;
		t.duration = 0.65f;
		t.PlayForward();
		t.ResetToBeginning();
	}
	
	public void HideAnim() {
		
		TweenScale t = GetComponent<TweenScale>();
		t.eventReceiver = gameObject;
		t.callWhenFinished = "realHideV2";
		t.PlayReverse();
	}

	public IEnumerator realHide() {
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);

	}
	public void realHideV2() {
		gameObject.SetActive(false);
		
	}


}
