/*
 * Lets the player draw a chain of gems to burn. UsePouvoir enters selection mode with an empty
 * list, and TryToAddGem extends the chain one orthogonal neighbour at a time. When the chain
 * reaches its level's length, burnSelectedGems spends mana, removes each chosen gem still on the
 * board and scores them as one combo. CancelUse ends selection and stops the highlight on chosen
 * gems.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoudreExplosive : Pouvoir {

	private List<Gemme> gemToBurn;

	public PoudreExplosive (Player p, int c) : base(p, c) {
		this._capacite = c;
		this._type = GlobalEnums.pouvoirType.poudreExplosive;
		this._level = Values.poudreExplosiveLevel.val;
	}
	
	public override void UsePouvoir () {
		Debug.Log ("hihi");
		if (!canBeActivate || GameManager.Instance.onPause || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver) {
			return;
		}
		GameManager.Instance.AnimSpellPrep ();
		Debug.Log ("hohohihi");
		GameManager.Instance.selectionMode = true;
		SoundBank.Instance.StartWaitForSelection();
		GameManager.Instance.pouvoirWaitingForSelection = GlobalEnums.pouvoirType.poudreExplosive;
		// A fresh list for each use, so a cancelled chain does not carry into the next one.
		this.gemToBurn = new List<Gemme>();

		GameManager.Instance.StartSparkAround (_type);
	}

	public void CancelUse() {
		GameManager.Instance.AnimIdle ();
		GameManager.Instance.selectionMode = false;
		SoundBank.Instance.StopWaitForSelection();
		GameManager.Instance.StopSparkAround (_type);
		Gemme[,] grid = GameManager.Instance.grid.board;
		foreach (Gemme b in gemToBurn) {
			int i = b.mI;
			int j = b.mJ;
			if (grid[i, j] != null && grid[i, j].getCaseType () == GlobalEnums.CaseType.Gemme) {
				grid[i, j].StopPoudreExploTween();
			}
		}
	}

	public void TryToAddGem(Gemme gem) {
		if (gem.getCaseType () != GlobalEnums.CaseType.Gemme) {
			return;
		}
		Debug.Log ("trytoaddgem " + gem.mI + " " + gem.mJ);
		// The first gem may be anywhere. Each later gem must not be in the list yet, must share a
		// row or column with the last added gem and must sit one cell from it, so the chain can
		// turn but never jump.
		if (gemToBurn.Count == 0) {
			SoundBank.Instance.PlayAddGemToLine();
			gem.StartPoudreExploTween();
			this.gemToBurn.Add(gem);
		} else if (gemToBurn.Count < GetMaxNumberOfGem ()) {
			if (!gemToBurn.Contains(gem)) {
				Gemme lastgem = gemToBurn[gemToBurn.Count - 1];
				if (lastgem.mI == gem.mI) {
					if (lastgem.mJ == gem.mJ + 1 || lastgem.mJ == gem.mJ - 1) {
						SoundBank.Instance.PlayAddGemToLine();
						gem.StartPoudreExploTween();
						gemToBurn.Add (gem);
					}
				} else if (lastgem.mJ == gem.mJ) {
					if (lastgem.mI == gem.mI + 1 || lastgem.mI == gem.mI - 1) {
						SoundBank.Instance.PlayAddGemToLine();
						gem.StartPoudreExploTween();
						gemToBurn.Add (gem);
					}
				}
			}
		}
		// Checked after every tap, so the burn fires as soon as the chain reaches the limit, for
		// example on the ninth gem at level 3.
		if (gemToBurn.Count >= GetMaxNumberOfGem()) {
			burnSelectedGems();
		}
	}

	public int NumberOfGemsInList() {
		// Returns zero before the first use, while the list is still null.
		if (gemToBurn != null) {
			return gemToBurn.Count;
		}
		return 0;
	}

	public void burnSelectedGems() {
		GameManager.Instance.AnimSpellLaunched ();
		_player.mana.useMana (capacite);
		SoundBank.Instance.StopWaitForSelection();
		GameManager.Instance.stopAllPouvoirTween();
		GameManager.Instance.selectionMode = false;
		Gemme[,] grid = GameManager.Instance.grid.board;
		List<List<int[]>> newCombo = new List<List<int[]>> ();
		List<int[]> sameCombo = new List<int[]> ();
		SoundBank.Instance.PlayBonusExplo ();
		foreach (Gemme b in gemToBurn) {
			int i = b.mI;
			int j = b.mJ;
			// A chosen gem may have left the board in the meantime; only gems still there are
			// removed and added to the combo.
			if (grid[i, j] != null && grid[i, j].getCaseType () == GlobalEnums.CaseType.Gemme) {
				grid [i, j].StopPoudreExploTween();
				grid[i,j].CreateExploOverMe();
				bool hasTransformer = GameManager.Instance.grid.transformerBoard[i,j] != null;
				GameManager.Instance.CollectGem(GameManager.Instance.grid.board[i, j].GetColor(), hasTransformer, GlobalEnums.TransformerType.None);
				GameManager.Instance.grid.RemoveGemme(i, j);
				sameCombo.Add(new int[]{i,j});
			}
		}
		newCombo.Add (sameCombo);
		// All burned cells go into one combo list, so UpdateScore treats them as a single match.
		GameManager.Instance.UpdateScore (newCombo, false);
	}

	public int GetMaxNumberOfGem () {
		switch (_level) {
			case 1:
				return 5;
			case 2:
				return 7;
			case 3:
				return 9;
			case 4:
				return 12;
			case 5:
				return 15;
			default:
				return 5;
		}
	}
}
