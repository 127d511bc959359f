// What `show` prints: the loaded scene, each open stage or popup with the texts of its active labels and its buttons,
// the level map in short (stars, current level, locked run, avatar and the player's name, friends), labels outside any stage, and in the game the board.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Show
{
	/// <summary>Objects of the loaded scene shown as a group like a stage (the game's panels and popups).</summary>
	public static readonly HashSet<GameObject> Panels = new HashSet<GameObject>();

	/// <summary>
	/// Walks the active objects once and sorts each into a group key: the owning stage or panel,
	/// "[hud]" for none, and "[map]" at the spot where the first level button is met; order keeps
	/// the keys in first-seen order.
	/// </summary>
	public static void Print(TextWriter o)
	{
		o.WriteLine("scene: " + Application.loadedLevelName);
		var order = new List<string>();
		var texts = new Dictionary<string, StringBuilder>();
		var buttons = new Dictionary<string, StringBuilder>();
		var levels = new List<LevelButton>();
		TestSpline spline = null;
		foreach (GameObject go in Engine.AllObjects())
		{
			if (!go.activeInHierarchy) continue;
			// The last active TestSpline met is the one Levels uses for the avatar.
			if (go.GetComponent<TestSpline>() != null) spline = go.GetComponent<TestSpline>();
			LevelButton lb = go.GetComponent<LevelButton>();
			// Level buttons feed only the map line and are not listed as labels or buttons.
			if (lb != null) { if (levels.Count == 0) order.Add("[map]"); levels.Add(lb); continue; }
			// Anything under a level button, a player avatar, the board or an editor cell is
			// skipped, because Levels, Board and Editor print those.
			if (Under<LevelButton>(go.transform) || Under<PlayerLevel>(go.transform) || Under<Grid>(go.transform) || Under<GemmeGenerator>(go.transform)) continue;
			Transform st = Owner(go.transform);
			string key = st != null ? "[" + st.name + "]" : "[hud]";
			if (!texts.ContainsKey(key)) { order.Add(key); texts[key] = new StringBuilder(); buttons[key] = new StringBuilder(); }
			UILabel l = go.GetComponent<UILabel>();
			if (l != null && !string.IsNullOrEmpty(l.text))
			{
				Transform p = go.transform.parent;
				// A label sitting directly under a stage, a UIRoot, a panel or the scene root is
				// named alone; deeper labels get their parent's name, so "count" under "LifeBox"
				// prints as LifeBox/count.
				string name = p == null || p.GetComponent<Stage>() != null || p.GetComponent<UIRoot>() != null || Panels.Contains(p.gameObject) ? go.name : p.name + "/" + go.name;
				// Line breaks become " / " so each group stays on a single output line.
				texts[key].Append(" " + name + "=\"" + l.text.TrimEnd().Replace("\n", " / ") + "\"");
			}
			UIButton b = go.GetComponent<UIButton>();
			bool clickable = Clickable(go);
			UISprite sp = go.GetComponent<UISprite>();
			// Dim means a grey tint, all three channels equal and below 1: (0.5, 0.5, 0.5) is dim,
			// white is not.
			bool grey = sp != null && sp.color.r < 1f && sp.color.r == sp.color.g && sp.color.g == sp.color.b;
			if (clickable) buttons[key].Append(" " + go.name + (sp == null || string.IsNullOrEmpty(sp.spriteName) ? "" : "[" + sp.spriteName + "]") + (b == null || b.enabled ? "" : "(off)") + (grey ? "(dim)" : ""));
		}
		// "[hud]" is moved to the end so that ungrouped labels print after every stage.
		order.Remove("[hud]");
		order.Add("[hud]");
		foreach (string key in order)
		{
			if (key == "[map]") o.WriteLine("[map] " + Levels(levels, spline));
			// "[map]" has no text entry and is skipped after its own line; an empty hud prints
			// nothing, while an empty stage still prints its key.
			if (!texts.ContainsKey(key) || key == "[hud]" && texts[key].Length == 0 && buttons[key].Length == 0) continue;
			o.WriteLine(key + texts[key]);
			if (buttons[key].Length > 0) o.WriteLine("  buttons:" + buttons[key]);
		}
		Board(o);
		Editor(o);
	}

	/// <summary>A touch reaches the object: one of its scripts answers OnClick.</summary>
	static bool Clickable(GameObject go)
	{
		// Any MonoBehaviour whose type has an instance method named OnClick counts, whether or not
		// that component is enabled.
		foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
			if (m.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) return true;
		return false;
	}

	static bool Under<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
			if (t.GetComponent<T>() != null) return true;
		return false;
	}

	static Transform Owner(Transform t)
	{
		// The nearest of t and its ancestors that has a Stage or is listed in Panels; null puts
		// the object in the hud.
		for (; t != null; t = t.parent)
			if (t.GetComponent<Stage>() != null || Panels.Contains(t.gameObject)) return t;
		return null;
	}

	/// <summary>
	/// Indexed by GemColors, so Blue, Orange, Green, Pink and Cyan map to B, O, G, P and C.
	/// </summary>
	const string Colors = "BOGPC";

	/// <summary>The game board as rows of cells, the stars once the level is won.</summary>
	static void Board(TextWriter o)
	{
		Grid g = Object.FindObjectOfType<Grid>();
		if (g == null || g.board == null) return;
		GameManager gm = GameManager.Instance;
		o.WriteLine("[board] level " + Values.LevelSelected + ", row 0 on top: B O G P C gems, W wall, X bomb+turns, Q princess, H chest, K key, T thief;"
			+ " specials - | + # line column cross square, ~ chameleon, ^v<> moving, L lock, $ prison; *N jelly, @ transformer; . empty");
		for (int i = 0; i < g.h; i++)
		{
			var sb = new StringBuilder("  " + i + ":");
			// Cells are padded to three characters so that the columns line up.
			for (int j = 0; j < g.w; j++) sb.Append(" " + Cell(g, i, j).PadRight(3));
			o.WriteLine(sb.ToString().TrimEnd());
		}
		TutoManager tm = TutoManager.Instance;
		if (tm != null && tm.tutoHand.gameObject.activeInHierarchy)
		{
			Gemme at = null;
			// The hand is reported on the board piece closest to it in world space.
			foreach (Gemme p in g.board)
				if (p != null && (at == null || Vector3.Distance(p.transform.position, tm.tutoHand.transform.position) < Vector3.Distance(at.transform.position, tm.tutoHand.transform.position))) at = p;
			o.WriteLine("[hand] on " + at.mI + " " + at.mJ);
		}
		// Stars are printed only while the good-job panel is shown.
		if (gm != null && gm.goodJobPanel.activeInHierarchy)
			o.WriteLine("[stars] " + gm.star1.spriteName + " " + gm.star2.spriteName + " " + gm.star3.spriteName);
	}

	static string Cell(Grid g, int i, int j)
	{
		Gemme p = g.board[i, j];
		string s = ".";
		if (p != null)
		{
			switch (p.getCaseType())
			{
				case GlobalEnums.CaseType.Gemme: s = Colors[(int)p.GetColor()].ToString(); break;
				case GlobalEnums.CaseType.Mur: s = "W"; break;
				// A bomb shows its remaining turns, so a bomb with three left reads "X3".
				case GlobalEnums.CaseType.Bomb: s = "X" + ((Bomb)p).GetTimer(); break;
				case GlobalEnums.CaseType.Princess: s = "Q"; break;
				case GlobalEnums.CaseType.Chest: s = "H"; break;
				case GlobalEnums.CaseType.Key: s = "K"; break;
				// A thief adds its colour in lower case, so an orange thief reads "To".
				case GlobalEnums.CaseType.Thief: s = "T" + char.ToLower(Colors[(int)p.GetColor()]); break;
			}
			// Index 0 is a space that Trim removes, so pieces with no special get no sign; a blue
			// line gem on jelly level 2 reads "B-*2".
			s += " -|#+~^v<>L$"[(int)p.GetEnhancedType()].ToString().Trim();
		}
		if (g.jellyBoard[i, j] != null) s += "*" + g.jellyBoard[i, j].jellyLevel;
		if (g.transformerBoard[i, j] != null) s += "@";
		return s;
	}

	/// <summary>The level editor's cells: the item of each (as GemmeGenerator shows it) and its lock or start tile.</summary>
	static void Editor(TextWriter o)
	{
		var cells = new List<GemmeGenerator>(Object.FindObjectsOfType<GemmeGenerator>());
		if (cells.Count == 0) return;
		// Sorting by row and then column lets a cell at column 0 begin a new output row.
		cells.Sort((a, b) => a.mI != b.mI ? a.mI.CompareTo(b.mI) : a.mJ.CompareTo(b.mJ));
		o.WriteLine("[cells] row 0 on top: . empty, W wall, X bomb+count, Q princess, T thief, J jelly+level, H chest, K key, b o g p c gem; L lock, @ start tile");
		StringBuilder sb = null;
		foreach (GemmeGenerator c in cells)
		{
			// Each row is written when the next row's first cell arrives; the last row is written
			// after the loop.
			if (c.mJ == 0) { if (sb != null) o.WriteLine(sb.ToString().TrimEnd()); sb = new StringBuilder("  " + c.mI + ":"); }
			string sp = c.getSprite(), s;
			switch (sp)
			{
				case "Wall": s = "W"; break;
				case "Bomb": s = "X" + c.Value; break;
				case "Princess": s = "Q"; break;
				case "thief": s = "T"; break;
				case "Chest": s = "H"; break;
				case "Key": s = "K"; break;
				// "Jelly3" gives "J3"; any other name starting with "gem", apart from "gemNone",
				// gives its fourth character in lower case; everything else reads as empty.
				default: s = sp.StartsWith("Jelly") ? "J" + sp.Substring(5) : sp.StartsWith("gem") && sp != "gemNone" ? sp.Substring(3, 1).ToLower() : "."; break;
			}
			Transform e = c.transform.FindChild("EnhanceSprite");
			// An active EnhanceSprite adds "L" when its sprite is "Lock" and "@" otherwise.
			if (e.gameObject.activeSelf) s += e.GetComponent<UISprite>().spriteName == "Lock" ? "L" : "@";
			sb.Append(" " + s.PadRight(3));
		}
		o.WriteLine(sb.ToString().TrimEnd());
	}

	/// <summary>Each level as shown: "N***" done with its stars, "[N]" current, a run "N-M locked"; then where the avatar and friends stand.</summary>
	static string Levels(List<LevelButton> levels, TestSpline spline)
	{
		levels.Sort((a, b) => a.LevelNumber.CompareTo(b.LevelNumber));
		var sb = new StringBuilder();
		for (int i = 0; i < levels.Count; i++)
		{
			LevelButton lb = levels[i];
			if (lb.Icon2.gameObject.activeSelf) sb.Append("[" + lb.LevelNumber + "] ");
			else if (lb.LabelLvl.color == Color.white)
			{
				// A white label starts a locked run that takes in each following white,
				// non-current level, and i then skips past the run; levels 5 to 7 print "5-7
				// locked".
				int j = i;
				while (j + 1 < levels.Count && levels[j + 1].LabelLvl.color == Color.white && !levels[j + 1].Icon2.gameObject.activeSelf) j++;
				sb.Append(lb.LevelNumber + (j > i ? "-" + levels[j].LevelNumber : "") + " locked ");
				i = j;
			}
			else sb.Append(lb.LevelNumber + new string('*', (lb.Star1.gameObject.activeSelf ? 1 : 0) + (lb.Star2.gameObject.activeSelf ? 1 : 0) + (lb.Star3.gameObject.activeSelf ? 1 : 0)) + " ");
		}
		// Positions are compared with 2D distance only, so depth is ignored; with no level buttons
		// Nearest returns 0.
		if (spline != null) sb.Append("| avatar at " + Nearest(levels, spline.prefabPerso));
		PlayerLevel me = spline == null ? null : spline.prefabPerso.GetComponent<PlayerLevel>();
		if (me != null && me.lblName.gameObject.activeInHierarchy && !string.IsNullOrEmpty(me.lblName.text)) sb.Append(" (" + me.lblName.text + ")");
		// Every other active PlayerLevel is listed as a friend with its user name, and only when a
		// spline was found.
		foreach (PlayerLevel f in Object.FindObjectsOfType<PlayerLevel>())
			if (spline != null && f.gameObject != spline.prefabPerso && f.gameObject.activeInHierarchy)
				sb.Append(" | " + f.userName + " at " + Nearest(levels, f.gameObject));
		return sb.ToString();
	}

	static int Nearest(List<LevelButton> levels, GameObject who)
	{
		int best = 0;
		float d = float.MaxValue;
		foreach (LevelButton lb in levels)
		{
			float x = Vector2.Distance(lb.transform.position, who.transform.position);
			if (x < d) { d = x; best = lb.LevelNumber; }
		}
		return best;
	}
}
