/*
 * Popup listing Facebook gifts. Show plays the scale-in tween and calls Load, which clears old
 * rows and fetches in two steps: GetGiftsSuccess adds a row per distinct sender of a life gift and
 * then requests asks, and GetAskGiftsSuccess appends a row per distinct friend asking for a life.
 * Either fetch failing triggers MenuManager's back action. Rows stack 150 units apart from y 100,
 * and DeleteAndReposition reflows the rest with received lives first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LifeCollectorPopup : Stage {
	public Transform ParentTransform;
	public GameObject CollectorItemPrefab;
	public GameObject emptyLabel;

	/// <summary>
	/// Ids already given an ask row in this response, so a friend asking twice gets one row.
	/// </summary>
	List<string> AskingFriendsId;
	/// <summary>
	/// Ids already given a gift row in this response, so a friend sending twice gets one row.
	/// </summary>
	List<string> SenderFriendsId;

	/// <summary>
	/// Sums the entries returned by both fetches, skipped duplicates and non-life objects included;
	/// Load resets it.
	/// </summary>
	int cptTotal;

	/// <summary>
	/// Next row index; GetGiftsSuccess resets it but GetAskGiftsSuccess does not, so ask rows
	/// follow gift rows.
	/// </summary>
	int nbElements = 0;
	int initY = 100;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
	public override void Show(bool doAlpha = false) {
		PluginScript.Instance.track("Facebook/Life/OpenPopup");
		gameObject.SetActive (true);

		TweenScale t = GetComponent<TweenScale>();
		t.from = new Vector3(0,0,0);
		t.to = new Vector3(1,1,1);
		t.duration = 0.65f;
		t.eventReceiver = null;
		t.PlayForward();
		t.ResetToBeginning();
		Load ();
	}

	public IEnumerator realHide() {
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);

	}
	public void realHideV2() {
		gameObject.SetActive(false);
		
	}
	
	public override void Hide(Stage next, bool doAlpha = false) {
		TweenScale t = GetComponent<TweenScale> ();
		t.eventReceiver = gameObject;
		t.callWhenFinished = "realHideV2";
		t.PlayReverse ();

		if (next != null) {
			next.Show(false);
		}
	}

	public void Load() {
		cptTotal = 0;
		Debug.Log ("Load Popup");
		// Destroy takes effect at frame end, so the childCount logged next still counts the old
		// rows.
		RemoveChilds ();
		Debug.Log ("Child removes ==> "+ParentTransform.childCount);

			// Ask-gifts are only requested from GetGiftsSuccess, so they load only after this
			// fetch succeeds.
			FacebookPlugin.Instance.GetGifts(GetGiftsSuccess, GetGiftFail);	

	}


	void GetAskGiftsSuccess(string[] ids, string[] objectID, string[] fromId, string[] fromName){
		AskingFriendsId = new List<string> ();
		for (int i=0;i<ids.Length;i++) {
			if(!AskingFriendsId.Contains(fromId[i])) {
				AskingFriendsId.Add (fromId[i]);
				GameObject localObj = Instantiate (CollectorItemPrefab) as GameObject;
				localObj.transform.SetParent (ParentTransform);
				localObj.transform.localScale = Vector3.one;
				localObj.transform.localPosition = getPosition (nbElements);
				localObj.GetComponent<LifeCollectorItem> ().SetAskedForLife (fromId[i], fromName[i], ids[i]);
				nbElements++;
			}
		}
		cptTotal += ids.Length;

		// Decided only after both fetches, counting rows from both; e.g. 2 gift rows and 0 asks
		// hide the label.
		if (nbElements == 0) {
			emptyLabel.SetActive(true);
		} else {
			emptyLabel.SetActive(false);
		}
	}

	void RemoveChilds(){
		foreach(Transform go in ParentTransform){
			Destroy(go.gameObject);
		}
	}
	
	void GetGiftsSuccess(string[] ids, string[] objectID, string[] fromId, string[] fromName){
		nbElements = 0;
		SenderFriendsId = new List<string> ();
		
		for (int i=0; i<ids.Length; i++) {
			// Only gifts whose objectID equals Values.LifeId count, one row per sender; two lives
			// from one friend give one row.
			if(objectID[i]==Values.LifeId && !SenderFriendsId.Contains(fromId[i])) {
				SenderFriendsId.Add(fromId[i]);

					GameObject localObj = Instantiate(CollectorItemPrefab) as GameObject;
					localObj.transform.SetParent(ParentTransform);
					localObj.transform.localScale = Vector3.one;
					localObj.transform.localPosition = getPosition(nbElements);
					localObj.GetComponent<LifeCollectorItem>().SetLifeReceived(fromId[i], fromName[i], ids[i]);
					nbElements ++;
				}
			
		}
		cptTotal += ids.Length;



		FacebookPlugin.Instance.GetAskGifts(GetAskGiftsSuccess, GetGiftFail);	
	}
	
	void GetGiftFail(string s){
		MenuManager.Instance.Btn_Back_Pressed ();
	}

	public void DeleteAndReposition(GameObject go) {
		// Immediate destruction keeps the removed row out of the search below.
		DestroyImmediate (go);
		// Finds every loaded active LifeCollectorItem in the scene, not only those under
		// ParentTransform.
		LifeCollectorItem[] allOfThem = (LifeCollectorItem[])GameObject.FindObjectsOfType( typeof( LifeCollectorItem ) );
		int num = 0;
		List<int> alreadyProcess = new List<int>();
		// First pass gives received-life rows the top slots, second pass the rest; rows [ask,
		// received, ask] end up received at 100, asks at -50 and -200.
		for (int i=0; i < allOfThem.Length; i++) {
			if(allOfThem[i].LifeReceived && !alreadyProcess.Contains(i)) {
				allOfThem[i].gameObject.transform.localPosition = getPosition(num);
				alreadyProcess.Add(i);
				num++;
			}
		}

		for (int i=0; i < allOfThem.Length; i++) {
			if(!alreadyProcess.Contains(i)) {
				allOfThem[i].gameObject.transform.localPosition = getPosition(num);
				alreadyProcess.Add(i);
				num++;
			}
		}
	}



	public Vector3 getPosition(int ElementNumber){
		
		// Index 0 gives y 100, 1 gives -50, 3 gives -350.
		int ypos=initY-(150*ElementNumber);
		
		return new Vector3 (0,ypos,0);
	}
}
