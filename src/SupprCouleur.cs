/*
 * Clears all gems of one chosen colour. UsePouvoir enters selection mode, and explodeColorSelected
 * spends mana and starts each matching gem's colour explosion. RealExplode removes a single gem
 * and adds the score for the whole blast once.
 */
using UnityEngine;

public class SupprCouleur : Pouvoir {
	/// <summary>
	/// The gem count of the last blast, or -1 once its score has been added.
	/// </summary>
	private int lastTotalGems = 0;

	public SupprCouleur (Player p, int c) : base(p) {
		this._capacite = c;
		this._type = GlobalEnums.pouvoirType.supprCouleur;
		this._level = Values.supprColorLevel.val;
	}

	public override void UsePouvoir () {
		if (!canBeActivate || GameManager.Instance.onPause || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver) {
			return;
		}
		GameManager.Instance.AnimSpellPrep ();

		GameManager.Instance.selectionMode = true;
		SoundBank.Instance.StartWaitForSelection();
		GameManager.Instance.pouvoirWaitingForSelection = GlobalEnums.pouvoirType.supprCouleur;

		GameManager.Instance.StartSparkAround (_type);
	}

	public void CancelUse() {
		GameManager.Instance.AnimIdle ();
		GameManager.Instance.selectionMode = false;
		SoundBank.Instance.StopWaitForSelection();
		GameManager.Instance.StopSparkAround (_type);
	}

	public void explodeColorSelected(GlobalEnums.GemColors color) {
		GameManager.Instance.AnimSpellLaunched ();
		_player.mana.useMana (capacite);
		Gemme[,] grid = GameManager.Instance.grid.board;
		SoundBank.Instance.StopWaitForSelection();
		SoundBank.Instance.PlayColorExplo(color);
		int nbGems = 0;
		for (int i = 0; i < grid.GetLength(0); i++) {
			for (int j = 0; j < grid.GetLength(1); j++) {
				if (grid[i, j] != null && grid[i, j].GetColor () == color && grid[i,j].getCaseType () == GlobalEnums.CaseType.Gemme) {
					nbGems ++;
					grid[i, j].ExplodeColor (this);
				}
			}
		}
		// Scoring waits for RealExplode, which adds 30 points per gem from this count.
		lastTotalGems = nbGems;
	}

	public void RealExplode(Gemme g) {
		bool hasTransformer = GameManager.Instance.grid.transformerBoard[g.mI, g.mJ] != null;
		GameManager.Instance.CollectGem(g.GetColor(), hasTransformer, GlobalEnums.TransformerType.None);
		GameManager.Instance.grid.RemoveGemme(g.mI, g.mJ);
		// Only the first RealExplode after a blast scores: 8 red gems give 240 points on that
		// call, and the value -1 then blocks the other 7.
		if (lastTotalGems != -1) {
			GameManager.Instance.UpdateScore (30 * lastTotalGems);
			lastTotalGems = -1;
		}
	}
}
