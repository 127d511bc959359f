// What `show` prints: the loaded scene, each open stage or popup with the texts of its active labels and its buttons,
// the level map in short (stars, current level, locked run, avatar, friends), and labels outside any stage.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Show
{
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
			if (go.GetComponent<TestSpline>() != null) spline = go.GetComponent<TestSpline>();
			LevelButton lb = go.GetComponent<LevelButton>();
			if (lb != null) { if (levels.Count == 0) order.Add("[map]"); levels.Add(lb); continue; }
			if (Under<LevelButton>(go.transform) || Under<PlayerLevel>(go.transform)) continue;
			Stage st = Owner(go.transform);
			string key = st != null ? "[" + st.name + "]" : "[hud]";
			if (!texts.ContainsKey(key)) { order.Add(key); texts[key] = new StringBuilder(); buttons[key] = new StringBuilder(); }
			UILabel l = go.GetComponent<UILabel>();
			if (l != null && !string.IsNullOrEmpty(l.text))
			{
				Transform p = go.transform.parent;
				string name = p == null || p.GetComponent<Stage>() != null || p.GetComponent<UIRoot>() != null ? go.name : p.name + "/" + go.name;
				texts[key].Append(" " + name + "=\"" + l.text.Replace("\n", " / ") + "\"");
			}
			UIButton b = go.GetComponent<UIButton>();
			bool clickable = Clickable(go);
			UISprite sp = go.GetComponent<UISprite>();
			bool grey = sp != null && sp.color.r < 1f && sp.color.r == sp.color.g && sp.color.g == sp.color.b;
			if (clickable) buttons[key].Append(" " + go.name + (b == null || b.enabled ? "" : "(off)") + (grey ? "(dim)" : ""));
		}
		order.Remove("[hud]");
		order.Add("[hud]");
		foreach (string key in order)
		{
			if (key == "[map]") o.WriteLine("[map] " + Levels(levels, spline));
			if (!texts.ContainsKey(key) || key == "[hud]" && texts[key].Length == 0 && buttons[key].Length == 0) continue;
			o.WriteLine(key + texts[key]);
			if (buttons[key].Length > 0) o.WriteLine("  buttons:" + buttons[key]);
		}
	}

	/// <summary>A touch reaches the object: one of its scripts answers OnClick.</summary>
	static bool Clickable(GameObject go)
	{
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

	static Stage Owner(Transform t)
	{
		for (; t != null; t = t.parent)
			if (t.GetComponent<Stage>() != null) return t.GetComponent<Stage>();
		return null;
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
				int j = i;
				while (j + 1 < levels.Count && levels[j + 1].LabelLvl.color == Color.white && !levels[j + 1].Icon2.gameObject.activeSelf) j++;
				sb.Append(lb.LevelNumber + (j > i ? "-" + levels[j].LevelNumber : "") + " locked ");
				i = j;
			}
			else sb.Append(lb.LevelNumber + new string('*', (lb.Star1.gameObject.activeSelf ? 1 : 0) + (lb.Star2.gameObject.activeSelf ? 1 : 0) + (lb.Star3.gameObject.activeSelf ? 1 : 0)) + " ");
		}
		if (spline != null) sb.Append("| avatar at " + Nearest(levels, spline.prefabPerso));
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
