// The scenes of the start: registers the menu, loading and game scenes, prints them and drags gems.
using System.IO;

public static class Scenes
{
	public static void Register() { MenuScenes.Register(); }
	public static void Show(TextWriter output) { global::Show.Print(output); }
	public static void Drag(int i, int j, string dirs, TextWriter output) { output.WriteLine("no board"); }
}
