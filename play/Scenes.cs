// The scenes of the start: registers the menu, loading and game scenes (and the level editor as the first scene when the
// start's argument names it), prints them and drags gems as NGUI delivers a touch.
using System.IO;
using UnityEngine;

public static class Scenes
{
	/// <summary>The scenes; a start argument "editor" makes the level editor the scene that boots.</summary>
	public static void Register(string first = null)
	{
		MenuScenes.Register();
		GameScene.Register();
		if (first == "editor") Engine.RegisterScene(0, "LevelEditor", EditorScene.Build);
	}

	public static void Show(TextWriter output) { global::Show.Print(output); }

	/// <summary>
	/// Holds the gem at row i, column j (OnPress(true)), then for each letter moves the touch to the next cell's place:
	/// UICamera.lastTouchPosition there and OnDrag with the move, a few frames apart; then lifts (OnPress(false)).
	/// </summary>
	public static void Drag(int i, int j, string dirs, TextWriter output)
	{
		Grid grid = GameManager.Instance != null ? GameManager.Instance.grid : null;
		if (grid == null || grid.board == null) { output.WriteLine("no board"); return; }
		if (i < 0 || i >= grid.h || j < 0 || j >= grid.w || grid.board[i, j] == null) { output.WriteLine("no piece at " + i + " " + j); return; }
		Gemme gem = grid.board[i, j];
		Vector2 touch = Screen(gem.transform.position);
		UICamera.lastTouchPosition = touch;
		gem.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Frames(3);
		foreach (char d in dirs)
		{
			int ni = i + (d == 'u' ? -1 : d == 'd' ? 1 : 0), nj = j + (d == 'l' ? -1 : d == 'r' ? 1 : 0);
			if ("lrud".IndexOf(d) < 0 || ni < 0 || ni >= grid.h || nj < 0 || nj >= grid.w || grid.board[ni, nj] == null) { output.WriteLine("drag stops at " + i + " " + j); break; }
			Vector2 next = Screen(grid.transform.TransformPoint(grid.board[ni, nj].mPosition));
			UICamera.lastTouchPosition = next;
			gem.SendMessage("OnDrag", next - touch, SendMessageOptions.DontRequireReceiver);
			touch = next;
			i = ni;
			j = nj;
			Frames(3);
		}
		gem.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}

	static Vector2 Screen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

	static void Frames(int n) { for (int k = 0; k < n; k++) Engine.Frame(); }
}
