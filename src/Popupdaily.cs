/*
 * Popup that scales in from zero over 0.65 s. On Hide it plays the tween in reverse and
 * deactivates itself after 1 s through realHide, while the next stage is shown at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


	public class Popupdaily : Stage
	{

		// Use this for initialization
		void Start ()
		{
			
		}
		
		// Update is called once per frame
		void Update ()
		{
			
		}

		public override void Show (bool doAlpha = false)
		{
			// Cancels a pending realHide, so a popup reopened within a second of a Hide is not
			// switched off by it.
			StopAllCoroutines();
			gameObject.SetActive(true);
			TweenScale anim = GetComponent<TweenScale>();
			anim.from = new Vector3(0f, 0f, 0f);
			
			
			anim.to = new Vector3(1f, 1f, 1f);
			anim.duration = 0.65f;
			anim.PlayForward();
			anim.ResetToBeginning();
			anim.enabled = true;
		}

		public IEnumerator realHide() {
			yield return new WaitForSeconds(1f);
			gameObject.SetActive(false);
		}

		public override void Hide (Stage next, bool doAlpha = false)
		{
			TweenScale anim = GetComponent<TweenScale>();
			anim.PlayReverse();

			StartCoroutine(realHide());

			if (next != null) {
				next.Show(false);
			}
		}

	
}
