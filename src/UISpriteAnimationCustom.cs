using UnityEngine;

/// <summary>
/// A sprite animation that calls myDelegate each time it passes delegatePourcent of its frames,
/// or only the first time when oneShotDelegate is set.
/// </summary>
public class UISpriteAnimationCustom : UISpriteAnimation {
	public delegate void AnimationDelegate();

	public AnimationDelegate myDelegate;
	public float delegatePourcent = 1f;
	public bool useDelegate = false;
	public bool oneShotDelegate = false;

	private float lastPourcent = 0f;

	protected override void Update() {
		base.Update();
		if (mSpriteNames.Count == 0) {
			return;
		}
		float pourcent = (float)(mIndex + 1) / mSpriteNames.Count;
		if (useDelegate && myDelegate != null && pourcent >= delegatePourcent && lastPourcent < delegatePourcent) {
			if (oneShotDelegate) {
				useDelegate = false;
			}
			myDelegate();
		}
		lastPourcent = pourcent;
	}
}
