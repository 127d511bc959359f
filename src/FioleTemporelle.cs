/*
 * Spends mana at once and starts the clock effect. Three getters map the level, read once in the
 * constructor, to timer, move and bomb increments, and return -1 for any level outside 1 to 5.
 */
using UnityEngine;

public class FioleTemporelle : Pouvoir {

	public FioleTemporelle(Player p, int c) : base(p, c) {
		this._capacite = c;
		this._type = GlobalEnums.pouvoirType.fioleTemporelle;
		this._level = Values.fioleTemporelleLevel.val;
	}

	public override void UsePouvoir () {
		if (!canBeActivate || GameManager.Instance.onPause || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver) {
			return;
		}
		_player.mana.useMana (capacite);
		GameManager.Instance.AnimSpellPrep ();
		SoundBank.Instance.PlayRecoverBonus();
		GameManager.Instance.LaunchClockEffect ();
	}

	/// <summary>
	/// At level 4, for example, the three getters give 20 timer, 8 moves and 4 bombs.
	/// </summary>
	public int getTimerIncrement() {
		switch (_level) {
			case 1:
				return 6;
			case 2:
				return 10;
			case 3:
				return 14;
			case 4:
				return 20;
			case 5:
				return 25;
			default:
				return -1;
		}
	}

	public int getMovesIncrement() {
		switch (_level) {
			case 1:
				return 3;
			case 2:
				return 5;
			case 3:
				return 6;
			case 4:
				return 8;
			case 5:
				return 10;
			default:
				return -1;
		}
	}

	public int getBombIncrement() {
		switch (_level) {
			case 1:
				return 1;
			case 2:
				return 2;
			case 3:
				return 3;
			case 4:
				return 4;
			case 5:
				return 5;
			default:
				return -1;
		}
	}
}
