using UnityEngine;

/// <summary>
/// Gives each level's string from Resources/Levels.txt (one a line, level 1 first), and is the
/// level editor: the tool buttons set ItemToPlace, the GemmeGenerator cells apply it on a click,
/// and GenerateLevel turns the cells back into a string of the form Level.Init reads.
/// </summary>
public class LevelCreator : MonoBehaviour {

	public static string ItemToPlace = "Wall";

	// Goals the cells cannot hold; -1 leaves the field empty.
	public int score = -1;
	public int moves = 20;
	public int time = -1;
	public UILabel levelLabel;
	public string levelString = string.Empty;

	public string getLevel(int level) {
		TextAsset txt = (TextAsset)Resources.Load("Levels", typeof(TextAsset));
		return txt.text.Split('\n')[level - 1].Trim();
	}

	// Tool buttons
	public void SelectPrincess() { ItemToPlace = "Princess"; }
	public void SelectThief() { ItemToPlace = "thief"; }
	public void SelectWall() { ItemToPlace = "Wall"; }
	public void SelectBomb() { ItemToPlace = "Bomb"; }
	public void SelectJelly1() { ItemToPlace = "Jelly1"; }
	public void SelectJelly2() { ItemToPlace = "Jelly2"; }
	public void SelectJelly3() { ItemToPlace = "Jelly3"; }
	public void SelectChest() { ItemToPlace = "Chest"; }
	public void SelectLock() { ItemToPlace = "Lock"; }
	public void SelectMagicArea() { ItemToPlace = "Magic_Area"; }

	/// <summary>
	/// Cells give their tokens as x,y (column, row): jelly with the level of its sprite, princesses
	/// (and their count), thieves, walls, locks (level 1), magic areas as start tiles; bombs add
	/// their Value to the bomb count; the chest count is that of the chests or, if more, of the keys.
	/// </summary>
	public void GenerateLevel() {
		string[] f = new string[13];
		for (int i = 0; i < 13; i++) {
			f[i] = string.Empty;
		}
		int chests = 0, keys = 0, princesses = 0, bombs = 0;
		foreach (GemmeGenerator g in FindObjectsOfType<GemmeGenerator>()) {
			string s = g.getSprite();
			string xy = g.mJ + "," + g.mI + "|";
			Transform e = g.transform.FindChild("EnhanceSprite");
			string enhance = e.gameObject.activeSelf ? e.GetComponent<UISprite>().spriteName : string.Empty;
			if (s.StartsWith("Jelly")) f[4] += xy.Replace("|", "," + s.Substring(5) + "|");
			if (s == "Chest") chests++;
			if (s == "Key") keys++;
			if (s == "Princess") { f[6] += xy; princesses++; }
			if (s == "thief") f[8] += xy;
			if (s == "Wall") f[9] += xy;
			if (s == "Bomb") bombs += g.Value;
			if (enhance == "Lock") f[11] += xy.Replace("|", ",1|");
			if (enhance == "Magic_Area") f[12] += xy;
		}
		if (score >= 0) f[0] = string.Empty + score;
		if (moves >= 0) f[1] = string.Empty + moves;
		if (time >= 0) f[2] = string.Empty + time;
		if (Mathf.Max(chests, keys) > 0) f[5] = string.Empty + Mathf.Max(chests, keys);
		if (princesses > 0) f[7] = string.Empty + princesses;
		if (bombs > 0) f[10] = string.Empty + bombs;
		levelString = string.Join("#", f);
		levelLabel.text = levelString;
		Debug.Log(levelString);
	}
}
