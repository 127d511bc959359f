// The level editor scene ("LevelEditor", started with the start's argument "editor"): LevelCreator with its tool buttons,
// a 7x7 grid of GemmeGenerator cells (Cell_I_J, row I from the top) and the Generate button that writes the level string.
using UnityEngine;
using static SceneKit;

public static class EditorScene
{
	public static void Build()
	{
		Show.Panels.Clear();
		Transform ui = MenuScenes.UIRoot();
		LevelCreator lc = Add<LevelCreator>("LevelCreator", ui);
		Transform tools = Obj("Tools", ui).transform;
		Show.Panels.Add(tools.gameObject);
		Button("btn_Wall", tools, lc.SelectWall);
		Button("btn_Bomb", tools, lc.SelectBomb);
		Button("btn_Princess", tools, lc.SelectPrincess);
		Button("btn_Thief", tools, lc.SelectThief);
		Button("btn_Jelly1", tools, lc.SelectJelly1);
		Button("btn_Jelly2", tools, lc.SelectJelly2);
		Button("btn_Jelly3", tools, lc.SelectJelly3);
		Button("btn_Chest", tools, lc.SelectChest);
		Button("btn_Lock", tools, lc.SelectLock);
		Button("btn_MagicArea", tools, lc.SelectMagicArea);
		Button("btn_Generate", tools, lc.GenerateLevel);
		lc.levelLabel = Label("lbl_Level", tools);
		Transform grid = Obj("Cells", ui).transform;
		int[,] size = Values.getEmptyLevel();
		for (int i = 0; i < size.GetLength(0); i++)
			for (int j = 0; j < size.GetLength(1); j++)
			{
				GameObject cell = Obj("Cell_" + i + "_" + j, grid);
				cell.transform.localPosition = new Vector3(j * 90f, -i * 90f, 0f);
				cell.AddComponent<UISprite>().spriteName = "gemNone";
				cell.AddComponent<BoxCollider>();
				Label("BombLabel", cell.transform).gameObject.SetActive(false);
				Add<UISprite>("EnhanceSprite", cell.transform, false);
				GemmeGenerator g = cell.AddComponent<GemmeGenerator>();
				g.mI = i;
				g.mJ = j;
			}
	}
}
