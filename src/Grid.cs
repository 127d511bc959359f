using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The board of the game scene: lays out the level's cells through Factory, lets the pieces fall
/// and refills them from the top, and once the board is still resolves its runs, cascades and the
/// end of each turn. Row 0 is the top.
/// </summary>
public class Grid : MonoBehaviour {

	public UIWidget UIBoard;
	public float borderCell;
	public GameObject smokePrefab;
	public GameObject frogPrefab;

	public Gemme[,] board;
	public Jelly[,] jellyBoard;
	public Transformer[,] transformerBoard;
	public int w;
	public int h;
	public float cellSize;
	public float boardYDiff;
	public Vector3 midPosition;
	public int nbMoveDone = 0;
	// True from the end of a move until its cascades are over.
	public bool turnEnded = false;
	public int totalCollect = 0;
	public int updateId = 0;
	public bool OnFrogRain = false;
	public bool isShaking = false;
	// A refill rolls for a lock once per turn.
	public bool popedlock = false;
	bool itemDropped = false;

	int pieceSize;
	int depth;
	int cascade = 0;
	bool[,] counted;
	List<Gemme> hiding = new List<Gemme>();
	List<Frog> frogs = new List<Frog>();
	int realFrogs = 0;
	Vector3 rest;
	float shakeEnd;

	/// <summary>
	/// Codes: 8 wall, 10 bomb, 12 princess, 13 transformer under a gem, 14 thief, 20 + c a gem of
	/// colour c; other codes from 1 are lock levels (a locked gem); 0 a gem of a random colour.
	/// </summary>
	public void Init(int[,] level) {
		h = level.GetLength(0);
		w = level.GetLength(1);
		board = new Gemme[h, w];
		jellyBoard = new Jelly[h, w];
		transformerBoard = new Transformer[h, w];
		float b = (UIBoard.height - borderCell * 2) * 0.1f / 10;
		int n = Mathf.Max(w, h);
		cellSize = (Mathf.Min(UIBoard.width, UIBoard.height) - borderCell * 2 - (n + 1) * b) / n / 0.9f;
		boardYDiff = (UIBoard.height - borderCell * 2 - h * cellSize * 0.9f - (h + 1) * b) / 2;
		midPosition = CellPosition(h / 2, w / 2);
		pieceSize = (int)(cellSize * 0.9f);
		depth = UIBoard.depth + 2;

		Level lvl = GameManager.Instance.GetLevelAct();
		for (int i = 0; i < h; i++) {
			for (int j = 0; j < w; j++) {
				int code = level[i, j];
				Vector3 pos = CellPosition(i, j);
				switch (code) {
				case 8:
					Put(Factory.Instance.GetBlockFromPool(), i, j).Init(GlobalEnums.CaseType.Mur, GlobalEnums.GemColors.Orange, i, j, pieceSize, pieceSize, pos, depth);
					break;
				case 10:
					Bomb bomb = Put(Factory.Instance.GetBombFromPool(), i, j);
					bomb.Init(GlobalEnums.CaseType.Bomb, GlobalEnums.GemColors.Orange, i, j, pieceSize, pieceSize, pos, depth);
					bomb.InitTimer(h);
					lvl.SpawnABomb();
					break;
				case 12:
					Put(Factory.Instance.GetPrincessFromPool(), i, j).Init(GlobalEnums.CaseType.Princess, GlobalEnums.GemColors.Orange, i, j, pieceSize, pieceSize, pos, depth);
					lvl.SpawnPrincess();
					break;
				case 14:
					Put(Factory.Instance.GetThiefFromPool(), i, j).Init(i, j, pieceSize, pieceSize, pos, depth, RandomColor());
					break;
				default:
					Gemme g = Put(NewGem(), i, j);
					g.Init(GlobalEnums.CaseType.Gemme, code >= 20 ? (GlobalEnums.GemColors)(code - 20) : FreeColor(i, j), i, j, pieceSize, pieceSize, pos, depth);
					if (code == 13) {
						Transformer t = Factory.Instance.GetTransformerFromPool();
						Attach(t);
						t.Init(GlobalEnums.TransformerType.Fire, i, j, pieceSize, pieceSize, pos);
						transformerBoard[i, j] = t;
					} else if (code > 0 && code < 20) {
						g.SetLock();
					}
					break;
				}
			}
		}

		// Jelly tokens are x,y,level; none is laid under a wall, which never leaves.
		foreach (int[] jl in lvl.jellyList) {
			if (board[jl[1], jl[0]].getCaseType() != GlobalEnums.CaseType.Mur) {
				Jelly jelly = Factory.Instance.GetJellyFromPool();
				Attach(jelly);
				jelly.Init(jl[2], jl[1], jl[0], pieceSize, pieceSize, CellPosition(jl[1], jl[0]));
				jellyBoard[jl[1], jl[0]] = jelly;
			}
		}
		JellyCondition hasJelly = lvl.HasJellyCondition();
		if (hasJelly != null) {
			hasJelly.SetJellyBoard(jellyBoard);
		}
	}

	/// <summary>
	/// Same formula as Gemme.ApplyGravity; row -1 is the spawn point above the board.
	/// </summary>
	Vector3 CellPosition(int i, int j) {
		float c = cellSize * 0.9f;
		float b = (UIBoard.height - borderCell * 2) * 0.1f / 10;
		return new Vector3(j * c + (j + 1) * b, (h - i - 1) * c + (h - i + 1.5f) * b + boardYDiff, 0f);
	}

	void Attach(Component piece) {
		piece.transform.parent = transform;
		piece.gameObject.SetActive(true);
	}

	T Put<T>(T piece, int i, int j) where T : Gemme {
		Attach(piece);
		board[i, j] = piece;
		return piece;
	}

	Gemme NewGem() {
		Gemme g = Factory.Instance.GetGemmeFromPool();
		if (g == null) {
			g = Factory.Instance.Instanciate(Factory.Object.Gemme).GetComponent<Gemme>();
		}
		return g;
	}

	GlobalEnums.GemColors RandomColor() {
		return (GlobalEnums.GemColors)Random.Range(0, System.Enum.GetValues(typeof(GlobalEnums.GemColors)).Length);
	}

	// A colour that makes no run with the two gems to the left or the two above.
	GlobalEnums.GemColors FreeColor(int i, int j) {
		GlobalEnums.GemColors c;
		do {
			c = RandomColor();
		} while ((j > 1 && Same(i, j - 1, c) && Same(i, j - 2, c)) || (i > 1 && Same(i - 1, j, c) && Same(i - 2, j, c)));
		return c;
	}

	bool Same(int i, int j, GlobalEnums.GemColors c) {
		Gemme g = Comboable(i, j);
		return g != null && g.GetColor() == c;
	}

	Gemme Comboable(int i, int j) {
		Gemme g = board[i, j];
		if (g != null && g.getCaseType() == GlobalEnums.CaseType.Gemme && g.CanCombo()) {
			return g;
		}
		return null;
	}

	// After the frame's tweens, so that a cascade step follows the landing of the last piece in
	// the same frame and the refill's tweens start at once.
	void LateUpdate() {
		if (board == null) {
			return;
		}
		updateId++;
		if (isShaking) {
			if (Time.time > shakeEnd) {
				stopShaking();
			} else {
				transform.localPosition = rest + new Vector3(Random.Range(-3f, 3f), Random.Range(-3f, 3f), 0);
			}
		}
		// A real frog reports once, when its last jump has landed.
		for (int k = frogs.Count - 1; k >= 0; k--) {
			if (frogs[k] == null) {
				frogs.RemoveAt(k);
			} else if (frogs[k].realFrog && frogs[k].JumpLeft == 0 && !frogs[k].GetComponent<TweenPosition>().enabled) {
				frogs.RemoveAt(k);
				GameManager.Instance.FrogRainDone();
			}
		}
		// Princesses and bombs go back to their pool once their fall off the board has hidden them.
		for (int k = hiding.Count - 1; k >= 0; k--) {
			if (!hiding[k].gameObject.activeSelf) {
				Pool(hiding[k]);
				hiding.RemoveAt(k);
			}
		}
		if (GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver) {
			return;
		}
		if (Gemme.current == null && isFullOfGem() && isGravityDone() && AtRest() && !OpenChest()) {
			List<List<int[]>> combos = CheckCombo(false);
			if (combos.Count > 0) {
				Blow(combos);
			} else {
				cascade = 0;
				if (turnEnded) {
					FinishTurn();
				}
			}
		}
		Gravity();
	}

	// Bottom-up, each piece with a hole under it falls one step (past walls and prisons); a
	// princess or a bomb on the bottom row leaves the board. Then each column's top is refilled.
	void Gravity() {
		for (int i = h - 1; i >= 0; i--) {
			for (int j = 0; j < w; j++) {
				Gemme g = board[i, j];
				if (g == null) {
					continue;
				}
				GlobalEnums.CaseType t = g.getCaseType();
				if (i == h - 1 ? (t == GlobalEnums.CaseType.Princess || t == GlobalEnums.CaseType.Bomb) : HoleBelow(i, j)) {
					g.ApplyGravity(cellSize, h);
				}
			}
		}
		for (int j = 0; j < w; j++) {
			int i = 0;
			while (i < h - 1 && board[i, j] != null && board[i, j].GemCanFallBehind()) {
				i++;
			}
			if (board[i, j] == null) {
				Spawn(i, j);
			}
		}
	}

	bool HoleBelow(int i, int j) {
		int k = i + 1;
		while (k < h && board[k, j] != null && board[k, j].GemCanFallBehind()) {
			k++;
		}
		return k < h && board[k, j] == null;
	}

	// A princess, chest, key or bomb comes down, one a turn, when the level's counters allow one
	// and none of its kind is on the board; otherwise a gem.
	void Spawn(int i, int j) {
		Level lvl = GameManager.Instance.GetLevelAct();
		Vector3 from = CellPosition(-1, j);
		Vector3 to = CellPosition(i, j);
		if (!itemDropped && lvl.CanSpanwPrincess() && Count(GlobalEnums.CaseType.Princess) == 0) {
			Princess p = Put(Factory.Instance.GetPrincessFromPool(), i, j);
			p.Init(GlobalEnums.CaseType.Princess, GlobalEnums.GemColors.Orange, i, j, pieceSize, pieceSize, to, depth);
			p.SpanwPrincessOnTop(i, j, from, to);
			lvl.SpawnPrincess();
		} else if (!itemDropped && lvl.CanSpawnChest() && Count(GlobalEnums.CaseType.Chest) == 0) {
			Chest c = Put(Factory.Instance.GetChestFromPool(), i, j);
			c.Init(i, j, pieceSize, pieceSize, to, depth);
			c.SpanwChestOnTop(i, j, from, to);
			lvl.SpawnChest();
		} else if (!itemDropped && lvl.CanSpawnKey() && Count(GlobalEnums.CaseType.Key) == 0) {
			Key k = Put(Factory.Instance.GetKeyFromPool(), i, j);
			k.Init(i, j, pieceSize, pieceSize, to, depth);
			k.SpanwKeyOnTop(i, j, from, to);
			lvl.SpawnKey();
		} else if (!itemDropped && lvl.canSpawnBombs() && Count(GlobalEnums.CaseType.Bomb) == 0) {
			Bomb b = Put(Factory.Instance.GetBombFromPool(), i, j);
			b.Init(GlobalEnums.CaseType.Bomb, GlobalEnums.GemColors.Orange, i, j, pieceSize, pieceSize, to, depth);
			b.InitTimer(h);
			b.SpanwBombOnTop(i, j, from, to);
			lvl.SpawnABomb();
		} else {
			Gemme g = Put(NewGem(), i, j);
			g.Init(GlobalEnums.CaseType.Gemme, GlobalEnums.GemColors.Orange, i, j, pieceSize, pieceSize, to, depth);
			g.SpanwMeOnTop(GlobalEnums.CaseType.Gemme, i, j, from, to);
		}
		itemDropped |= board[i, j].getCaseType() != GlobalEnums.CaseType.Gemme;
	}

	int Count(GlobalEnums.CaseType type) {
		int n = 0;
		foreach (Gemme g in board) {
			if (g != null && g.getCaseType() == type) {
				n++;
			}
		}
		return n;
	}

	List<Bomb> Bombs() {
		List<Bomb> bombs = new List<Bomb>();
		foreach (Gemme g in board) {
			if (g != null && g.getCaseType() == GlobalEnums.CaseType.Bomb) {
				bombs.Add((Bomb)g);
			}
		}
		return bombs;
	}

	// No piece is tweening to its cell (a released gem's tween ends the drag).
	bool AtRest() {
		foreach (Gemme g in board) {
			if (g.GetComponent<TweenPosition>().enabled) {
				return false;
			}
		}
		return true;
	}

	public bool isFullOfGem() {
		foreach (Gemme g in board) {
			if (g == null) {
				return false;
			}
		}
		return true;
	}

	public bool isGravityDone() {
		foreach (Gemme g in board) {
			if (g != null && g.IsFalling()) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The runs of three or more gems of one colour, in rows then columns; runs that share a cell
	/// make one combo. With justCheck it stops at the first run.
	/// </summary>
	public List<List<int[]>> CheckCombo(bool justCheck) {
		List<List<int[]>> combos = new List<List<int[]>>();
		int[,] owner = new int[h, w];
		for (int d = 0; d < 2; d++) {
			int lines = d == 0 ? h : w;
			int len = d == 0 ? w : h;
			for (int a = 0; a < lines; a++) {
				int start = 0;
				for (int k = 1; k <= len; k++) {
					Gemme first = d == 0 ? Comboable(a, start) : Comboable(start, a);
					if (k < len && first != null && Same(d == 0 ? a : k, d == 0 ? k : a, first.GetColor())) {
						continue;
					}
					if (k - start >= 3 && first != null) {
						List<int[]> run = new List<int[]>();
						for (int s = start; s < k; s++) {
							run.Add(d == 0 ? new int[] {a, s} : new int[] {s, a});
						}
						if (justCheck) {
							combos.Add(run);
							return combos;
						}
						int id = 0;
						foreach (int[] c in run) {
							if (owner[c[0], c[1]] > 0) {
								id = owner[c[0], c[1]];
							}
						}
						if (id == 0) {
							combos.Add(new List<int[]>());
							id = combos.Count;
						}
						foreach (int[] c in run) {
							if (owner[c[0], c[1]] == 0) {
								owner[c[0], c[1]] = id;
								combos[id - 1].Add(c);
							}
						}
					}
					start = k;
				}
			}
		}
		return combos;
	}

	// One cascade step: the combos are collected and scored, a special gem is made where a combo
	// calls for one, the rest explode and are taken off the board.
	void Blow(List<List<int[]>> combos) {
		GameManager gm = GameManager.Instance;
		cascade++;
		counted = new bool[h, w];
		int total = 0;
		foreach (List<int[]> combo in combos) {
			foreach (int[] c in combo) {
				counted[c[0], c[1]] = true;
			}
			total += combo.Count;
			gm.CollectGem(combo);
			PlayColor(board[combo[0][0], combo[0][1]].GetColor(), combo.Count);
		}
		AchievmentManager.Instance.ComboAchiev(total);
		gm.UpdateScore(combos);
		SoundBank.Instance.PlayComboConsecutive(cascade);
		if (cascade > 1 || total >= 5) {
			gm.AnimBigCombo();
		} else {
			gm.AnimSmallCombo();
		}
		foreach (List<int[]> combo in combos) {
			MakeSpecial(combo);
		}
		foreach (List<int[]> combo in combos) {
			foreach (int[] c in combo) {
				Gemme g = board[c[0], c[1]];
				if (!g.AlreadyExploded() && !Fresh(g)) {
					g.Explode();
				}
			}
		}
		for (int i = 0; i < h; i++) {
			for (int j = 0; j < w; j++) {
				if (board[i, j] != null && board[i, j].AlreadyExploded()) {
					Imprison(i, j, board[i, j].GetColor());
					RemoveGemme(i, j);
				}
			}
		}
	}

	/// <summary>
	/// Two runs crossing make a square gem where they cross, a straight run of five a cross gem
	/// and one of four a line or column gem in its middle, on a gem that has no special yet.
	/// </summary>
	void MakeSpecial(List<int[]> combo) {
		GlobalEnums.EnhancedType type = GlobalEnums.EnhancedType.None;
		int[] at = combo[combo.Count / 2];
		int best = 0;
		foreach (int[] c in combo) {
			int row = 0, col = 0;
			foreach (int[] d in combo) {
				if (d[0] == c[0]) row++;
				if (d[1] == c[1]) col++;
			}
			if (row > 1 && col > 1 && row + col > best) {
				best = row + col;
				at = c;
				type = GlobalEnums.EnhancedType.Square;
			}
		}
		if (type == GlobalEnums.EnhancedType.None && combo.Count >= 5) {
			type = GlobalEnums.EnhancedType.Cross;
		} else if (type == GlobalEnums.EnhancedType.None && combo.Count == 4) {
			type = combo[0][0] == combo[1][0] ? GlobalEnums.EnhancedType.Horizontal : GlobalEnums.EnhancedType.Vertical;
		}
		Gemme g = board[at[0], at[1]];
		if (type != GlobalEnums.EnhancedType.None && g.GetEnhancedType() == GlobalEnums.EnhancedType.None) {
			g.SetEnhanced(type, updateId);
			SoundBank.Instance.PlayGemmeIn(updateId);
		}
	}

	// A special gem made in this update does not go off in it.
	bool Fresh(Gemme g) {
		return g.GetEnhancedType() != GlobalEnums.EnhancedType.None && g.GetEnhancedTime() == updateId;
	}

	void PlayColor(GlobalEnums.GemColors color, int n) {
		switch (color) {
		case GlobalEnums.GemColors.Blue: SoundBank.Instance.PlayEau(n); break;
		case GlobalEnums.GemColors.Cyan: SoundBank.Instance.PlayGlace(n); break;
		case GlobalEnums.GemColors.Green: SoundBank.Instance.PlayVegetal(n); break;
		case GlobalEnums.GemColors.Orange: SoundBank.Instance.PlayTerre(n); break;
		case GlobalEnums.GemColors.Pink: SoundBank.Instance.PlayFeu(n); break;
		}
	}

	// A thief next to an exploding gem of its colour is put in prison.
	void Imprison(int i, int j, GlobalEnums.GemColors color) {
		bool done = false;
		int[,] around = {{i - 1, j}, {i + 1, j}, {i, j - 1}, {i, j + 1}};
		for (int k = 0; k < 4; k++) {
			int a = around[k, 0], b = around[k, 1];
			if (a >= 0 && a < h && b >= 0 && b < w && board[a, b] != null && board[a, b].getCaseType() == GlobalEnums.CaseType.Thief
			    && board[a, b].GetColor() == color && board[a, b].GetEnhancedType() != GlobalEnums.EnhancedType.Prison) {
				board[a, b].SetEnhanced(GlobalEnums.EnhancedType.Prison, updateId);
				done = true;
			}
		}
		ThiefCondition hasThief = GameManager.Instance.GetLevelAct().HasThiefCondition();
		if (done && hasThief != null) {
			hasThief.UpdateHud();
		}
	}

	// A key next to a chest opens it; both leave the board.
	bool OpenChest() {
		for (int i = 0; i < h; i++) {
			for (int j = 0; j < w; j++) {
				if (board[i, j].getCaseType() != GlobalEnums.CaseType.Key) {
					continue;
				}
				int[,] around = {{i - 1, j}, {i + 1, j}, {i, j - 1}, {i, j + 1}};
				for (int k = 0; k < 4; k++) {
					int a = around[k, 0], b = around[k, 1];
					if (a >= 0 && a < h && b >= 0 && b < w && board[a, b].getCaseType() == GlobalEnums.CaseType.Chest) {
						SoundBank.Instance.PlayItemCatched();
						GameManager.Instance.UpdateChest(a, b, board[a, b].transform.localPosition);
						Release(board[a, b]);
						board[a, b] = null;
						Release(board[i, j]);
						board[i, j] = null;
						return true;
					}
				}
			}
		}
		return false;
	}

	// The end of a move, once its cascades are over: bombs tick, a running spell counts the turn.
	void FinishTurn() {
		GameManager gm = GameManager.Instance;
		turnEnded = false;
		popedlock = false;
		itemDropped = false;
		bool boom = false;
		foreach (Bomb b in Bombs()) {
			b.TimerTick();
			boom |= b.GetTimer() <= 0;
		}
		foreach (Pouvoir p in gm.player.pouvoirs) {
			if (p is MoreMoveTime) {
				((MoreMoveTime)p).turnEnd();
			}
		}
		if (boom && !gm.GetLevelAct().IsWonExceptTime(jellyBoard, h, w)) {
			gm.GameOverBombExplode();
			gm.ShowGameOverOrContinuePopup(true);
		}
	}

	/// <summary>
	/// The held gem's tween back to its cell has ended.
	/// </summary>
	public void DragEnded() {
		GameManager.Instance.MovedGem();
		if (GameManager.Instance.gemreallymoved) {
			nbMoveDone++;
		}
	}

	public void TurnEnd() {
		if (GameManager.Instance.gemreallymoved) {
			turnEnded = true;
		}
	}

	void Release(Gemme g) {
		g.gameObject.SetActive(false);
		Pool(g);
	}

	void Pool(Gemme g) {
		switch (g.getCaseType()) {
		case GlobalEnums.CaseType.Mur: Factory.Instance.sendToPool((CaseMur)g); break;
		case GlobalEnums.CaseType.Bomb: Factory.Instance.sendToPool((Bomb)g); break;
		case GlobalEnums.CaseType.Princess: Factory.Instance.sendPrincessToPool((Princess)g); break;
		case GlobalEnums.CaseType.Chest: Factory.Instance.sendToPool((Chest)g); break;
		case GlobalEnums.CaseType.Key: Factory.Instance.sendToPool((Key)g); break;
		case GlobalEnums.CaseType.Thief: Factory.Instance.sendToPool((Thief)g); break;
		default: Factory.Instance.sendToPool(g); break;
		}
	}

	/// <summary>
	/// Takes the piece off the board; the jelly under it loses a level.
	/// </summary>
	public void RemoveGemme(int i, int j) {
		Gemme g = board[i, j];
		board[i, j] = null;
		if (g.getCaseType() == GlobalEnums.CaseType.Gemme) {
			totalCollect++;
		}
		Jelly jelly = jellyBoard[i, j];
		if (jelly != null) {
			if (jelly.Explode()) {
				jellyBoard[i, j] = null;
				jelly.gameObject.SetActive(false);
				Factory.Instance.sendJellyToPool(jelly);
			}
			JellyCondition hasJelly = GameManager.Instance.GetLevelAct().HasJellyCondition();
			if (hasJelly != null) {
				GameObject.Find("IceBar").GetComponent<MissionBar>().BumpIt();
				hasJelly.UpdateHud(jellyBoard);
			}
		}
		Release(g);
	}

	// A bomb that reaches the bottom row drops off the board.
	public void RemoveBomb(int i, int j) {
		hiding.Add(board[i, j]);
		board[i, j].Explode();
		board[i, j] = null;
		if (shouldStopPlayingTicTac()) {
			SoundBank.Instance.StopTicTac();
		}
	}

	// A princess that reaches the bottom row is saved.
	public void RemovePrincess(int i, int j) {
		hiding.Add(board[i, j]);
		board[i, j].Explode();
		board[i, j] = null;
		GameManager.Instance.SavePrincess();
	}

	/// <summary>
	/// Smoke where a gem goes off; with burst the gem also bursts in its colour (Gemme.Explose), for
	/// gems taken without exploding.
	/// </summary>
	public void GoSmokeGemme(int i, int j, GlobalEnums.GemColors color, Vector3 position, bool burst) {
		if (burst) {
			board[i, j].Explose();
		} else {
			Smoke(position);
		}
	}

	public void GoSmokePrincess(int i, int j, Vector3 position) {
		Smoke(position);
	}

	public void GoSmokeChest(int i, int j, Vector3 position) {
		Smoke(position);
	}

	void Smoke(Vector3 position) {
		GameObject go = (GameObject)Instantiate(smokePrefab);
		go.transform.parent = transform;
		go.transform.localPosition = position;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);
		Destroy(go, 2f);
	}

	public void ExplodeLine(int i) {
		Blast(Cells(i, i, 0, w - 1));
	}

	public void ExplodeColumn(int j) {
		Blast(Cells(0, h - 1, j, j));
	}

	public void ExplodeSquareArea(int[] center, int size) {
		Blast(Cells(center[0] - size / 2, center[0] + size / 2, center[1] - size / 2, center[1] + size / 2));
	}

	List<int[]> Cells(int i0, int i1, int j0, int j1) {
		List<int[]> cells = new List<int[]>();
		for (int i = Mathf.Max(i0, 0); i <= Mathf.Min(i1, h - 1); i++) {
			for (int j = Mathf.Max(j0, 0); j <= Mathf.Min(j1, w - 1); j++) {
				cells.Add(new int[] {i, j});
			}
		}
		return cells;
	}

	// The gems a special gem reaches are collected and scored once, then go off in turn.
	void Blast(List<int[]> cells) {
		List<int[]> hit = new List<int[]>();
		foreach (int[] c in cells) {
			Gemme g = board[c[0], c[1]];
			if (g != null && g.getCaseType() == GlobalEnums.CaseType.Gemme && !g.AlreadyExploded() && !counted[c[0], c[1]] && !Fresh(g)) {
				counted[c[0], c[1]] = true;
				hit.Add(c);
			}
		}
		GameManager.Instance.CollectGem(hit);
		GameManager.Instance.UpdateScore(new List<List<int[]>> {hit});
		foreach (int[] c in hit) {
			board[c[0], c[1]].Explode();
		}
	}

	/// <summary>
	/// The gem under a screen point, or null.
	/// </summary>
	public Gemme GetGemWithPosition(Vector3 screenPos) {
		Vector3 p = transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(screenPos));
		float half = cellSize * 0.45f;
		foreach (Gemme g in board) {
			if (g != null && Mathf.Abs(g.mPosition.x - p.x) < half && Mathf.Abs(g.mPosition.y - p.y) < half) {
				return g;
			}
		}
		return null;
	}

	/// <summary>
	/// A random cell that holds a gem.
	/// </summary>
	public Gemme GetRandomCase() {
		Gemme g = null;
		while (g == null || g.getCaseType() != GlobalEnums.CaseType.Gemme) {
			g = board[Random.Range(0, h), Random.Range(0, w)];
		}
		return g;
	}

	/// <summary>
	/// One frog more for the frog rain: a real one with the spell's jumps until it has its number
	/// of frogs, then decoys that leave the screen.
	/// </summary>
	public void AddFrog() {
		FrogRain rain = null;
		foreach (Pouvoir p in GameManager.Instance.player.pouvoirs) {
			if (p is FrogRain) {
				rain = (FrogRain)p;
			}
		}
		if (!OnFrogRain) {
			frogs.Clear();
			realFrogs = 0;
		}
		OnFrogRain = true;
		GameObject go = (GameObject)Instantiate(frogPrefab);
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);
		Frog frog = go.GetComponent<Frog>();
		frog.Init(rain.GetjumpNumber(), realFrogs < rain.GetFrogNumber());
		if (frog.realFrog) {
			realFrogs++;
		}
		frogs.Add(frog);
	}

	public void AddBombTime(int time) {
		AddTimeToAllBomb(time);
	}

	public void AddTimeToAllBomb(int time) {
		foreach (Bomb b in Bombs()) {
			b.AddTimer(time);
		}
	}

	// The tic-tac plays while a bomb is one turn from going off.
	public bool shouldStopPlayingTicTac() {
		foreach (Bomb b in Bombs()) {
			if (b.GetTimer() <= 1) {
				return false;
			}
		}
		return true;
	}

	public void shake(float seconds) {
		if (!isShaking) {
			rest = transform.localPosition;
		}
		isShaking = true;
		shakeEnd = Time.time + seconds;
	}

	public void stopShaking() {
		if (isShaking) {
			transform.localPosition = rest;
		}
		isShaking = false;
	}

	public bool CanPopLock() {
		return !popedlock;
	}
}
