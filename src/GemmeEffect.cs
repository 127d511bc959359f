using UnityEngine;

/// <summary>
/// Base of the effects a special gem shows (line, column, square).
/// </summary>
public abstract class GemmeEffect : MonoBehaviour {
	protected bool _isPlaying;

	public abstract void Init();
	public abstract void Play();
	public abstract void Stop();
	public abstract void SetDepth(int d);
	public abstract void AddDepth(int d);
	public abstract void FinishEvent();
}
