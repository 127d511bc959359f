/*
 * Moves the object horizontally back and forth in its parent's space, one randomly sized and timed
 * leg at a time, all from Update. A leg starts when animating is false, which records the start
 * time, duration and endpoints. Later frames interpolate x until the leg completes, then cptChange
 * advances so the next leg heads the other way. With isBird set, children are flipped at each
 * turn, and children 0 and 1 are toggled to animate flapping.
 */
using UnityEngine;

public class CloudAnim : MonoBehaviour {
	public bool toRight = false;
	public bool isBird = false;
	bool animating = false;
	float startTime = 0;
	float duration = 0f;
	Vector3 from;
	Vector3 to;
	int cptChange = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (!animating)
		{
			// now
			startTime = Time.time;
			// duration
			duration = Random.Range(300, 600);
			// Random.Range with ints returns 300 to 599, so each leg lasts 30.0 to 59.9 seconds.
			duration /= 10f;
			// animating
			animating = true;
			// change
			if (cptChange % 2 == 0)
			{
				// random width
				int width = Random.Range(300, 800);
				// from - now
				from = transform.localPosition;
				// to
				if (toRight)
					to = new Vector3(from.x + width, from.y, from.z);
				else
					to = new Vector3(from.x - width, from.y, from.z);
			}
			else
			{
				// random width
				int width = Random.Range(300, 800);
				// from - now
				from = transform.localPosition;
				// to
				if (toRight)
					to = new Vector3(from.x - width, from.y, from.z);
				else
					to = new Vector3(from.x + width, from.y, from.z);
			}
		}
		else
		{
			// time elapsed
			float elapsed = Time.time - startTime;
			// pourcentage
			float pct = elapsed/duration;
			
			// Lerp clamps pct at 1, so the final frame lands exactly on to.x; y and z stay fixed
			// at the leg's start values.
			float x = Mathf.Lerp(from.x, to.x, pct);
			
			// actual position
			this.transform.localPosition = new Vector3(x, from.y, from.z);
			
			// if end
			if (pct >= 1)
			{
				cptChange ++;
				animating = false;

				// BIRD - change orentation
				if (isBird)
				{
					for (int i=0; i<this.transform.childCount; i++)
					{
						bool wasAct = this.transform.GetChild(i).gameObject.activeSelf;
						// The child is activated only while its rotation is set, then its previous
						// active state is restored.
						this.transform.GetChild(i).gameObject.SetActive(true);
						if (this.transform.GetChild(i).transform.localRotation.y != 0f)
							this.transform.GetChild(i).transform.localRotation = Quaternion.identity;
						else
							this.transform.GetChild(i).transform.localRotation = new Quaternion(0,180,0,0);

						this.transform.GetChild(i).gameObject.SetActive(wasAct);
					}
				}
			}

			// This needs at least two children when isBird is set. Because lastFlap starts at 0,
			// the first flap happens on the first animating frame after 0.25 s of game time.
			if (isBird && Time.time - lastFlap > 0.25f)
			{
				lastFlap = Time.time;
				this.transform.GetChild(0).gameObject.SetActive(!this.transform.GetChild(0).gameObject.activeSelf);
				this.transform.GetChild(1).gameObject.SetActive(!this.transform.GetChild(1).gameObject.activeSelf);
			}
		}
	}

	float lastFlap;
}
