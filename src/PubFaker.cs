/*
 * Sizes an NGUI widget to the height returned by the Android ad plugin's getAdHeight(0) and places
 * it at half the UI root's active height. Both banner sprites show only when that height exceeds
 * 2. OnEnable applies this at once, FixedUpdate rechecks it periodically, and HidePub collapses
 * the widget to zero.
 */
using UnityEngine;

public class PubFaker : MonoBehaviour {
	
	public UISprite Main;
	public UISprite bandeau1 ;
	public UISprite bandeau2 ;
	private float lastCheck;
	
	void Start () {
		
	}
	
	void Update () {
	}

	void FixedUpdate () {
		// Rechecks every 15 seconds of game time; lastCheck starts at 0, so the first check waits
		// 15 seconds.
		if(Time.time-lastCheck>15f){

		Debug.Log("CHECK FAKE PUB SIZE LOL");
		int pbSize = AndroidPlugin.Adskit.getAdHeight(0);

			// The layout is redone only when the height has changed, but lastCheck resets either
			// way.
			if(GetComponent<UIWidget>().height!=pbSize){



		float newScreen = NGUITools.GetRoot(this.gameObject).GetComponent<UIRoot>().activeHeight;

		GetComponent<UIWidget>().height=pbSize;
			if(pbSize<=2){

				bandeau1.gameObject.SetActive(false);
				bandeau2.gameObject.SetActive(false);
			}else{

				bandeau1.gameObject.SetActive(true);
				bandeau2.gameObject.SetActive(true);
			}
		transform.localPosition = new Vector3(0f,newScreen/2,0f);
			}

			lastCheck = Time.time;
		}
	}
	
	public void  OnEnable() {

		float newScreen = NGUITools.GetRoot(this.gameObject).GetComponent<UIRoot>().activeHeight;

		int pbSize = AndroidPlugin.Adskit.getAdHeight(0);
		
		GetComponent<UIWidget>().height =pbSize;
		if(pbSize<=2){
			
			bandeau1.gameObject.SetActive(false);
			bandeau2.gameObject.SetActive(false);
		}else{
			
			bandeau1.gameObject.SetActive(true);
			bandeau2.gameObject.SetActive(true);
		}
		
		transform.localPosition = new Vector3(0f,newScreen/2,0f);
	}

	public void HidePub(){

		GetComponent<UIWidget>().height =0;
		
		float newScreen = NGUITools.GetRoot(this.gameObject).GetComponent<UIRoot>().activeHeight;
		transform.localPosition = new Vector3(0f,newScreen/2,0f);
		bandeau1.gameObject.SetActive(false);
		bandeau2.gameObject.SetActive(false);
	}
}
