using UnityEngine;
using System.Collections;

/// <summary>
/// Tutorials of the game scene. Level 1 teaches the drag on a fixed grid with two scripted drags
/// shown by the hand, then three popups; level 5 shows the mana bar and the spells. Each popup
/// step can scale-pulse one HUD object.
/// </summary>
public class TutoManager : MonoBehaviour {

	private static TutoManager instance;

	public UISprite tutoHand;
	public UISprite tutoArrow;

	// Fixed grids, row 0 at the top: B blue, O orange, G green, P pink, C cyan.
	private static readonly string[] gridLevel1 = {"PCOPPCB", "BGCOCGO", "OBGCBOC", "GOBGOCG", "BCPOCBP", "GBOGGCO", "BPCBPOC"};
	private static readonly string[] gridLevel5 = {"BOGCBGC", "OBPPOCP", "GCBOGBC", "PBOPCOP", "BOCBPCO", "OPBOBPC", "CBGGOBG"};
	private const string colors = "BOGPC";

	// Level 1's scripted drags, one per move: the held gem's cell, then each cell it crosses.
	// The first lines up three pinks on row 0, the second a blue column and a green row at once.
	private static readonly int[][][] movesLevel1 = {
		new int[][] {new int[] {0, 0}, new int[] {0, 1}, new int[] {0, 2}},
		new int[][] {new int[] {5, 0}, new int[] {5, 1}, new int[] {5, 2}}
	};

	private bool handPlaying;
	// Each hand animation has its number, so that a loop left from a stopped one ends.
	private int handRun;
	private Vector3[] handPath;
	private GameObject tweenTarget;
	private Vector3 tweenTargetScale;

	public static TutoManager Instance {
		get { return instance; }
	}

	void Awake() {
		instance = this;
	}

	public bool LevelHasTuto(int level) {
		return level == 1 || level == 5;
	}

	/// <summary>
	/// The level's fixed grid in Level's cell codes, a gem of colour c being 20 + c.
	/// </summary>
	public int[,] GetTutoLevel(int level) {
		string[] rows = level == 1 ? gridLevel1 : gridLevel5;
		int[,] grid = new int[rows.Length, rows[0].Length];
		for (int i = 0; i < rows.Length; i++) {
			for (int j = 0; j < rows[i].Length; j++) {
				grid[i, j] = 20 + colors.IndexOf(rows[i][j]);
			}
		}
		return grid;
	}

	// The scripted drag the player must make now, or null when the drags are free.
	private int[][] ScriptedMove(int level) {
		int done = GameManager.Instance.grid.nbMoveDone;
		if (level == 1 && done < movesLevel1.Length) {
			return movesLevel1[done];
		}
		return null;
	}

	public bool canSelectThisGem(int level, int i, int j) {
		int[][] move = ScriptedMove(level);
		return move == null || (move[0][0] == i && move[0][1] == j);
	}

	public bool canDragWithThis(int level, int fromI, int fromJ, int toI, int toJ) {
		int[][] move = ScriptedMove(level);
		if (move == null) {
			return true;
		}
		for (int p = 0; p < move.Length - 1; p++) {
			if (move[p][0] == fromI && move[p][1] == fromJ && move[p + 1][0] == toI && move[p + 1][1] == toJ) {
				return true;
			}
		}
		return false;
	}

	// A held gem never drops on its own while a scripted drag is due.
	public bool shouldBlockGemTimelimit(int level) {
		return ScriptedMove(level) != null;
	}

	private string[] PopupKeys(int level) {
		if (level == 1) {
			return new string[] {"Tuto_level1_1", "Tuto_level1_2", "Tuto_level1_3"};
		}
		return new string[] {"Tuto_level5_1", "Tuto_level5_2"};
	}

	public string GetPopupText(int level) {
		return TextManager.translate[PopupKeys(level)[0]];
	}

	/// <summary>
	/// On level 1 popup n waits until n moves are done (and the hand then shows the next scripted
	/// drag); on level 5 it follows at once.
	/// </summary>
	public void ShowNextPopupIfNeeded(int step) {
		if (step < PopupKeys(Values.LevelSelected).Length) {
			StartCoroutine(ShowPopupWhenReady(step));
		}
	}

	private IEnumerator ShowPopupWhenReady(int step) {
		Grid grid = GameManager.Instance.grid;
		int level = Values.LevelSelected;
		while (level == 1 && (grid.nbMoveDone < step || !grid.isFullOfGem() || !grid.isGravityDone() || grid.turnEnded)) {
			yield return null;
		}
		if (ScriptedMove(level) != null) {
			PrepareTutoLevel1();
			tutoHand.gameObject.SetActive(true);
			ShowLevel1HandAnim();
			StartCoroutine(ArrowAlternate());
		}
		GameManager.Instance.ShowTutoForceString(TextManager.translate[PopupKeys(level)[step]]);
	}

	/// <summary>
	/// Places the hand on the gem of the scripted drag that is due and keeps the cells' positions.
	/// </summary>
	public void PrepareTutoLevel1() {
		int[][] move = ScriptedMove(1);
		handPath = new Vector3[move.Length];
		for (int p = 0; p < move.Length; p++) {
			handPath[p] = GameManager.Instance.grid.board[move[p][0], move[p][1]].transform.position;
		}
		tutoHand.transform.position = handPath[0];
		tutoArrow.transform.position = handPath[move.Length - 1];
		tutoArrow.gameObject.SetActive(false);
	}

	public void ShowLevel1HandAnim() {
		handPlaying = true;
		handRun++;
		StartCoroutine(HandAnim(handRun));
	}

	// The hand slides from cell to cell along the drag, then starts again.
	private IEnumerator HandAnim(int run) {
		while (handPlaying && run == handRun) {
			tutoHand.transform.position = handPath[0];
			yield return new WaitForSeconds(0.4f);
			for (int p = 1; p < handPath.Length && run == handRun; p++) {
				for (float t = 0; t < 1f && run == handRun; t += Time.deltaTime / 0.35f) {
					tutoHand.transform.position = Vector3.Lerp(handPath[p - 1], handPath[p], t);
					yield return null;
				}
			}
			yield return new WaitForSeconds(0.4f);
		}
	}

	// The arrow on the drag's last cell blinks while the hand plays.
	public IEnumerator ArrowAlternate() {
		int run = handRun;
		while (handPlaying && run == handRun) {
			tutoArrow.gameObject.SetActive(!tutoArrow.gameObject.activeSelf);
			yield return new WaitForSeconds(0.4f);
		}
		tutoArrow.gameObject.SetActive(false);
	}

	public void StopLevel1TuToAnim() {
		handPlaying = false;
		tutoHand.gameObject.SetActive(false);
		tutoArrow.gameObject.SetActive(false);
	}

	// The HUD object a popup step points at: level 1 the moves left, level 5 the mana bar then the
	// first spell.
	private GameObject TweenTarget(int step) {
		GameManager gm = GameManager.Instance;
		if (Values.LevelSelected == 1 && step == 2) {
			return gm.moveLabel.gameObject;
		}
		if (Values.LevelSelected == 5 && step == 0) {
			return gm.manabar.gameObject;
		}
		if (Values.LevelSelected == 5 && step == 1) {
			return gm.pouvoir1HUD;
		}
		return null;
	}

	public void StartTweenScale(int step) {
		GameObject go = TweenTarget(step);
		if (go == null) {
			return;
		}
		tweenTarget = go;
		tweenTargetScale = go.transform.localScale;
		TweenScale ts = go.GetComponent<TweenScale>();
		if (ts == null) {
			ts = go.AddComponent<TweenScale>();
		}
		ts.from = tweenTargetScale;
		ts.to = tweenTargetScale * 1.2f;
		ts.duration = 0.5f;
		ts.style = UITweener.Style.PingPong;
		ts.ResetToBeginning();
		ts.enabled = true;
	}

	public void StopTweenScale(int step) {
		GameObject go = TweenTarget(step);
		if (go == null || go != tweenTarget) {
			return;
		}
		go.GetComponent<TweenScale>().enabled = false;
		go.transform.localScale = tweenTargetScale;
		tweenTarget = null;
	}
}
