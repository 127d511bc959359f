/*
 * Runs a frog rain in waves. UsePouvoir spends mana, resets the shared frog counters on
 * GameManager and waits for the launch animation. Each MakeFrogsJump call moves every tagged frog
 * once, then either adds a frog and calls goFrog for another wave or, once enough jumps are done,
 * ends the rain. Cells already landed on are kept in visited so that no two jumps share a cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrogRain : Pouvoir {

	private List<Gemme> visited;
	/// <summary>
	/// Makes the spell-launched animation play only once per use.
	/// </summary>
	private bool cansetTrigger = true;

	public FrogRain (Player p, int c) : base(p)  {
		this._capacite = c;
		this._type = GlobalEnums.pouvoirType.frogRain;
		this._level = Values.frogRainLevel.val;
	}

	public override void UsePouvoir () {
		if (!canBeActivate || GameManager.Instance.onPause || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver) {
			return;
		}
		SoundBank.Instance.StartmagicMissileLoop ();
		_player.mana.useMana (capacite);
		GameManager.Instance.AnimSpellPrep ();
		cansetTrigger = true;
		visited = new List<Gemme> ();
		GameManager.Instance.frogDone = 0;
		GameManager.Instance.frogJumped = 0;
		GameManager.Instance.frogWaitForAnim();
		Debug.Log("HAHAHA");
		SoundBank.Instance.StopGameMusic ();
	}

	public void MakeFrogsJump () {
		// A level won in the rain clears its board: no frog is left a cell to jump to.
		if (GameManager.Instance.onGoodJob) {
			SoundBank.Instance.StopmagicMissileLoop();
			return;
		}
		foreach (GameObject j in GameObject.FindGameObjectsWithTag("Frog")) {
			Frog frg = j.GetComponent<Frog> ();
			// Real frogs jump to a random cell not yet visited, other frogs leave the screen, and
			// frogs with no jumps left are destroyed.
			if (frg.JumpLeft >= 1) {
				if (frg.realFrog) {	
					GameManager.Instance.frogJumped ++;
					Gemme g = GameManager.Instance.grid.GetRandomCase ();
					// Redraws until an unvisited cell comes up.
					while (visited.Contains(g)) {
						g = GameManager.Instance.grid.GetRandomCase ();
					}
					frg.JumpTo (g, 2);
					visited.Add (g);
				} else {
					frg.JumpOutOfScreen();
				}
			} else {
				GameManager.Instance.destroyThat (frg.gameObject);
			}
		}
		
		// The total jump budget is jumps per frog times frogs: level 3 allows 4 x 3 = 12 real
		// jumps before the rain stops.
		if (GameManager.Instance.frogJumped < GetjumpNumber () * GetFrogNumber ()) {
			GameManager.Instance.grid.AddFrog ();
			SoundBank.Instance.LaunchMissile();
			GameManager.Instance.goFrog ();
		} else {
			Debug.Log("HAHAHAhoplalala");
			SoundBank.Instance.StopmagicMissileLoop();
			if (cansetTrigger) {
				cansetTrigger = false;
				GameManager.Instance.AnimSpellLaunched ();
			}
			GameManager.Instance.grid.OnFrogRain = false;
			SoundBank.Instance.PlayGameMusic ();
		}
	}

	public List<Gemme> GetVisitedGems () {
		return visited;
	}

	/// <summary>
	/// Packs every visited cell's coordinates into one combo, the same list-of-lists shape
	/// PoudreExplosive passes to UpdateScore.
	/// </summary>
	public List<List<int[]>> GetAllVisitedGem() {
		List<List<int[]>> newCombo = new List<List<int[]>> ();
		List<int[]> sameCombo = new List<int[]> ();
		foreach (Gemme g in visited) {
			int i = g.mI;
			int j = g.mJ;
			sameCombo.Add(new int[]{i,j});
		}
		newCombo.Add (sameCombo);
		return newCombo;
	}

	public int GetFrogNumber () {
		switch (_level) {
			case 1:
				return 2;
			case 2:
				return 3;
			case 3:
				return 3;
			case 4:
				return 3;
			case 5:
				return 4;
			default:
				return 2;
		}
	}

	public int GetjumpNumber() {
		switch (_level) {
			case 1:
				return 3;
			case 2:
				return 3;
			case 3:
				return 4;
			case 4:
				return 5;
			case 5:
				return 5;
			default:
				return 3;
		}
	}
}
