/*
 * Implements a targeted blast. Using the power enters gem-selection mode and stores the current
 * level. Once a gem is chosen, explodeArroundSelectedGem clears a square of gems around it,
 * collects them and scores them. CancelUse clears the selection state if no gem is chosen. The
 * level read in UsePouvoir sets the size of the square, so UsePouvoir must run before the
 * explosion.
 */
using UnityEngine;

public class FioleExplosive : Pouvoir {

	public FioleExplosive(Player p, int c) : base (p, c) {
		this._capacite = c;
		this._type = GlobalEnums.pouvoirType.fioleExplosive;
	}
	
	public override void UsePouvoir () {
		if (!canBeActivate || GameManager.Instance.onPause || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver) {
			return;
		}
		GameManager.Instance.AnimSpellPrep ();

		GameManager.Instance.selectionMode = true;
		SoundBank.Instance.StartWaitForSelection();
		GameManager.Instance.pouvoirWaitingForSelection = GlobalEnums.pouvoirType.fioleExplosive;

		GameManager.Instance.StartSparkAround (_type);
		// The level is read here rather than in the constructor, so each use picks up the current
		// upgrade value.
		this._level = Values.fioleExplosiveLevel.val;
	}

	public void CancelUse() {
		GameManager.Instance.AnimIdle ();
		GameManager.Instance.selectionMode = false;
		SoundBank.Instance.StopWaitForSelection();
		GameManager.Instance.StopSparkAround (_type);
	}

	public void explodeArroundSelectedGem(Gemme gem) {
		gem.FioleExplode (this._level);
		GameManager.Instance.AnimSpellLaunched ();
		_player.mana.useMana (capacite);
		Gemme[,] grid = GameManager.Instance.grid.board;
		SoundBank.Instance.StopWaitForSelection();
		// Levels 1 to 5 map to the same radius. Any other level leaves radius 0; the even branch
		// then loops from mI+1 to mI, which clears nothing and scores 0.
		int radius = 0;
		switch (this._level) {
			case 1:
				radius = 1;
				break;
			case 2:
				radius = 2;
				break;
			case 3:
				radius = 3;
				break;
			case 4:
				radius = 4;
				break;
			case 5:
				radius = 5;
				break;
		}
		int nbGems = 0;
		SoundBank.Instance.PlayBonusExplo();
		// An odd radius gives a square centred on the gem: radius 3 gives offSet 1, so rows and
		// columns mI-1 to mI+1 form a 3x3 block.
		if (radius%2 == 1) {
			int offSet = (radius-1)/2;
			for (int imove=gem.mI-offSet; imove<= gem.mI+offSet; imove++) {
				for (int jmove=gem.mJ-offSet; jmove<=gem.mJ+offSet; jmove++) {
					// Cells that are off the board, empty, or hold something other than a gem are
					// skipped, so nbGems counts only removed gems.
					if (imove < 0 || imove > GameManager.Instance.grid.h-1 || jmove < 0 || jmove > GameManager.Instance.grid.w-1 || grid[imove,jmove] == null || grid[imove, jmove].getCaseType () != GlobalEnums.CaseType.Gemme) {
						continue;
					} else {
						nbGems ++;
						bool hasTransformer = GameManager.Instance.grid.transformerBoard[imove,jmove] != null;
						GameManager.Instance.CollectGem(GameManager.Instance.grid.board[imove, jmove].GetColor(), hasTransformer, GlobalEnums.TransformerType.None);
						GameManager.Instance.grid.RemoveGemme(imove, jmove);
					}
				}
			}
		} else {
			// An even radius cannot be centred, so the square reaches one cell further down and
			// right. Radius 2 gives offSet 1 and rows mI to mI+1, a 2x2 block with the gem at its
			// top-left; radius 4 spans mI-1 to mI+2.
			int offSet = radius/2;
			for (int imove=gem.mI-offSet+1; imove<= gem.mI+offSet; imove++) {
				for (int jmove=gem.mJ-offSet+1; jmove<=gem.mJ+offSet; jmove++) {
					if (imove < 0 || imove > GameManager.Instance.grid.h-1 || jmove < 0 || jmove > GameManager.Instance.grid.w-1 || grid[imove,jmove] == null || grid[imove, jmove].getCaseType () != GlobalEnums.CaseType.Gemme) {
						continue;
					} else {
						nbGems ++;
						bool hasTransformer = GameManager.Instance.grid.transformerBoard[imove,jmove] != null;
						GameManager.Instance.CollectGem(GameManager.Instance.grid.board[imove, jmove].GetColor(), hasTransformer, GlobalEnums.TransformerType.None);
						GameManager.Instance.grid.RemoveGemme(imove, jmove);
					}
				}
			}
		}
		// A flat 30 points per removed gem, so a full 3x3 block scores 270.
		GameManager.Instance.UpdateScore (30 * nbGems);
	}
}
