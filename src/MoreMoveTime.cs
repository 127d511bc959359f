/*
 * A timed bonus. Using it spends mana, fades in a blue board overlay and sets a three-turn
 * counter. turnEnd counts the turns down and fades the overlay out at zero, and GetBonusAmount
 * returns the level's bonus while turns remain.
 */
using UnityEngine;

public class MoreMoveTime : Pouvoir {
	private int nbTurnLeft;

	public MoreMoveTime (Player p, int c) : base(p) {
		this._capacite = c;
		this._type = GlobalEnums.pouvoirType.moreMoveGem;
		this._level = Values.moreMoveTimeLevel.val;
	}

	public override void UsePouvoir () {
		// The nbTurnLeft > 0 check blocks a second use while one is still active.
		if (!canBeActivate || nbTurnLeft > 0 || GameManager.Instance.onPause || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver) {
			return;
		}
		GameManager.Instance.AnimSpellPrep ();
		GameManager.Instance.AnimSpellLaunched ();
		nbTurnLeft = 3;
		GameManager.Instance.boardBlue.SetActive (true);
		TweenAlpha tween = GameManager.Instance.boardBlue.GetComponent<TweenAlpha> ();
		tween.from = 0;
		tween.to = 1;
		tween.duration = 1;
		tween.ResetToBeginning ();
		tween.enabled = true;
		GameManager.Instance.boardBluePart.SetActive (true);
		_player.mana.useMana (capacite);
		SoundBank.Instance.PlayCooldownUsed();
	}

	public void turnEnd () {
		nbTurnLeft--;
		if (nbTurnLeft == 0) {
			GameManager.Instance.boardBluePart.SetActive (false);
			TweenAlpha tween = GameManager.Instance.boardBlue.GetComponent<TweenAlpha> ();
			tween.from = 1;
			tween.to = 0;
			tween.duration = 1;
			tween.ResetToBeginning ();
			tween.enabled = true;
			SoundBank.Instance.StopCooldownUsed();
		}
	}

	public float GetBonusAmount () {
		// Counts below zero also give no bonus, because turnEnd keeps decrementing after the
		// effect ends.
		if (nbTurnLeft <= 0)
			return 0;
		if (_level == 1)
			return 2.5f;
		else if (_level == 2)
			return 3f;
		else if (_level == 3)
			return 3.5f;
		else if (_level == 4)
			return 4f;
		else if (_level == 5)
			return 5f;
		return 0f;
	}
}
