/*
 * Counts down whole seconds for a Unity component. init sets the total, start enables ticking, and
 * Update removes one second whenever at least a second of game time has passed, publishing the
 * MM:SS text and remaining percentage. At zero it pauses and raises onFinish.
 */
using UnityEngine;
using System;
using System.Text;

public class Timer : MonoBehaviour {

	public event Action onFinish = () => { };
	public event Action<string> NotifyChangeText = s => { };
	public event Action<float> NotifyChangePourcent = p => { };

	int _initSecondes;
	int _secondes;
	bool _paused = false;
	bool _started = false;




	public void init(int minutes,int secondes = 0) {
		_secondes = minutes * 60 + secondes;
		_initSecondes = _secondes;
		NotifyChangeText(ToString());
	}

	public void start() {
		_paused = false;
		_started = true;
		NotifyChangeText(ToString());
		NotifyChangePourcent(getPourcent());
	}

	public void pause() {
		_paused = true;
		_started = false;
		_secondes = Mathf.FloorToInt(_secondes);
	}

	public int minutes { get { return _secondes / 60; } }
	public int secondes { get { return _secondes % 60; } }

	float lastTime;


	public override string ToString() {
		StringBuilder sb = new StringBuilder();

		if (minutes < 10) {
			sb.Append("0");
		}
		sb.Append(minutes);
		sb.Append(":");
		if (secondes < 10) {
			sb.Append("0");
		}
		sb.Append(secondes);

		return sb.ToString();
	}

	public float getPourcent() {
		return 100f * _secondes / _initSecondes;
	}

	public void addTime(int diffSeconds) {
		_secondes += diffSeconds;
		// Raising the initial total as well keeps the percentage at or below 100, so 30 left of 60
		// plus 30 becomes 60 of 90, about 66.7.
		_initSecondes += diffSeconds;
		NotifyChangeText(ToString());
		NotifyChangePourcent(getPourcent());
	}

	void Update() {
		if (_paused || !_started) {
			return;
		}
		// A zero lastTime means there has been no tick yet, so the first update only records the
		// start time.
		if (lastTime == 0) {
			lastTime = Time.time;
		}

		if (Time.time - lastTime >= 1f) {
			_secondes--;
			NotifyChangeText(ToString());
			NotifyChangePourcent(getPourcent());
			if (_secondes <= 0) {
				pause();
				onFinish();
			}
			lastTime = Time.time;
		}
	}
}
