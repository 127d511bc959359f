/*
 * Runs a countdown win condition on the shared GameManager timer. In the game scene, Init hooks
 * the timer's text updates to refresh the label and track seconds used, then sets the countdown;
 * the other methods read or drive that timer.
 */
using UnityEngine;

public class TimeCondition : WinCondition {


	private int secondsAvailable;
	private int secondsInit;
	private int secondsUsed;

	public TimeCondition () {}


		
	public void Init(int _seconds) {
		secondsAvailable = _seconds;
		secondsInit = secondsAvailable;
		secondsUsed = 0;
		type = GlobalEnums.WinConditions.Timer;
		if (Application.loadedLevel == Values.SCENE_GAME)
		{
			GameManager.Instance.timer.NotifyChangeText += (s) => {
				GameManager.Instance.timerLabel.text = s;
				// Used time is the budget minus the time left, so with 90 seconds available and
				// the timer at 1:10, secondsUsed becomes 20.
				secondsUsed = secondsAvailable - (GameManager.Instance.timer.minutes * 60 + GameManager.Instance.timer.secondes);
			};

			GameManager.Instance.timer.init(0, _seconds);
		}


	}



	public int GetSecondsInit() {
		return this.secondsInit;
	}

	public int GetSecondsUsed() {
		return this.secondsUsed;
	}


	public override bool IsValidated()  {

		// Holds only while time remains; at 0:00 this returns false and IsLost returns true.
		if (GameManager.Instance.timer.minutes * 60 + GameManager.Instance.timer.secondes <= 0)
			return false;

		return true;
	}

	public override bool IsLost()  {
		bool result = false;
		
		if (GameManager.Instance.timer.minutes <= 0 && GameManager.Instance.timer.secondes <= 0)
			result = true;
		
		return result;
	}


	public void Start() {

		GameManager.Instance.timer.start();
	}

	public void Pause() {
		
		GameManager.Instance.timer.pause();
	}

	public void AddTime(int diffSeconds) {
		
		// The budget grows along with the timer, so the next update still computes the right
		// secondsUsed.
		secondsAvailable += diffSeconds;
		GameManager.Instance.timer.addTime(diffSeconds);
	}
}
