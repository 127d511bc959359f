/*
 * Gem effect made of two tweened sprites that are shown together while playing and hidden on Stop.
 * Depth changes go to both sprites so they stay on the same layer. Init and FinishEvent do nothing
 * here.
 */
using UnityEngine;

public class HorizontalEffect : GemmeEffect {

	public TweenScale tr1;
	public TweenScale tr2;

	private void Awake () {
		// Starts as not playing, before Play has shown either sprite.
		_isPlaying = false;
	}

	// Use this for initialization
	void Start () {
		
	}

	public override void Init () {
		
	}
	
	public override void Play () {
		this.tr1.gameObject.SetActive (true);
		this.tr2.gameObject.SetActive (true);
		_isPlaying = true;
	}

	public override void Stop () {
		this.tr1.gameObject.SetActive (false);
		this.tr2.gameObject.SetActive (false);
		_isPlaying = false;
	}

	public override void SetDepth (int d) {
		this.tr1.GetComponent<UISprite> ().depth = d;
		this.tr2.GetComponent<UISprite> ().depth = d;
	}

	public override void AddDepth (int d) {
		this.tr1.GetComponent<UISprite> ().depth += d;
		this.tr2.GetComponent<UISprite> ().depth += d;
	}

	public override void FinishEvent () {
		
	}

	// Update is called once per frame
	void Update () {
	
	}
}
