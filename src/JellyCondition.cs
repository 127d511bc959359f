/*
 * Tracks a clear-all-jelly goal over a board of Jelly objects. Init keeps the level's list of
 * jelly cells, and SetJellyBoard counts the starting jelly and stores the live board. SetupHud
 * needs that board and recounts from it. UpdateHud then shows how many jelly levels have been
 * removed since that count, and the condition never reports a loss.
 */
using UnityEngine;
using System.Collections.Generic;
public class JellyCondition : WinCondition
{
	private List<int[]> allJelly;
	private Jelly[,] jellyOnBoard;
	private int jellyCountInit;
	
	public JellyCondition() : base()
	{
	}
	
	public void Init(List<int[]> jellyTab)
	{
		type = GlobalEnums.WinConditions.Jelly;
		allJelly = jellyTab;
	}

	public void SetJellyBoard(Jelly[,] jellyBoard)
	{
			jellyCountInit = countjelly(GameManager.Instance.GetLevelAct().wallList);
		jellyOnBoard = jellyBoard;
	}
	
	/// <summary>
	/// Takes the board as an argument rather than overriding the parameterless IsValidated; it is
	/// true only when no cell in the first h rows and w columns holds a Jelly.
	/// </summary>
	public bool IsValidated(Jelly[,] jellyBoard, int h, int w) 
	{
		for(int i = 0; i < h; i++)
		{
			for(int j = 0; j < w; j++)
			{
				if(jellyBoard[i, j] != null)
				{
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Sums jellyLevel over the grid's dimensions, so a cell with level 2 counts twice; the board
	/// must be at least grid.h by grid.w.
	/// </summary>
	public int CountJelly(Jelly[,] jellyBoard) 
	{
		int tmp = 0;
		
		for(int l = 0; l < GameManager.Instance.grid.h; l++)
		{
			for(int c = 0; c < GameManager.Instance.grid.w; c++)
			{
				if(jellyBoard[l, c] !=null)
				{
					tmp+=jellyBoard[l, c].jellyLevel;
				}
			}
		}
		return tmp;
	}
	
	
	/// <summary>
	/// Each entry holds a row, a column and a jelly amount, and entries whose cell matches a wall
	/// are skipped. Example: {2,3,1} and {4,4,2} with a wall at {4,4} give 1.
	/// </summary>
	public int countjelly(List<int[]> wallList)
	{
		int countJelly = 0;
		foreach(int[] tmp in allJelly)
		{
			int[] newtmp = new int[] {tmp[0],tmp[1]};
			bool special = false;
			for(int i =0 ; i < wallList.Count ; i++)
			{
				if(wallList[i][0] == newtmp[0] && wallList[i][1] == newtmp[1])
				{
					special = true;
				}
				
			}
			
			if(special)
				continue;
			
			countJelly+=tmp[2];
			
		}
		return countJelly;
	}
	
	public override bool IsLost() 
	{
		return false;
	}
	
	public override string GetUIString() 
	{
		return "Remove All jelly";
	}
	
    public void SetupHud()
	{
		jellyCountInit = CountJelly(jellyOnBoard);
        for (int i = 1; i <= 6; i++)
        {
            string name = "MissionBar0" + i;
            GameObject o = GameObject.Find(name);
            if (o != null)
            {
                MissionBar m = GameObject.Find(name).GetComponent<MissionBar>();
                m.label.text = 0 + "/" + CountJelly(jellyOnBoard);
                m.gameObject.SetActive(true);
                m.InitJelly(jellyCountInit);
            }

            name = "Mission0" + i;
            foreach (MissionRecap m in GameManager.Instance.missionGameOver)
            {
                if (m.name == name)
                {
					m.InitJelly();
                    m.transform.FindChild("missionLabel").GetComponent<UILabel>().text = 0+ "/" + CountJelly(jellyOnBoard);
                    return;
                }
            }
        }
	}

	public void SetupPreGame(List<MissionRecap> missions, List<int[]> wallList)
	{
		for (int i = 1; i <= 6; i++)
		{
			string name = "Mission0" + i;
			foreach (MissionRecap m in missions)
			{
				if (m.name == name)
				{
					m.InitJelly();
					m.transform.FindChild("missionLabel").GetComponent<UILabel>().text = "" + countjelly(wallList);
					return;
				}
			}
		}
	}
	
	public void UpdateHud(Jelly[,] jellyBoard) 
	{
		int count = 0;
		foreach(MissionRecap m in GameManager.Instance.missionGameOver)
		{
			if(m.name == "IceBarRecap")
			{
				// Shows removed so far over the starting count: with 10 at start and 4 left, the
				// label reads 6/10.
				count = jellyCountInit - CountJelly(jellyOnBoard);
				m.transform.FindChild("missionLabel").GetComponent<UILabel>().text = count+ "/" + jellyCountInit;
			}
		}
	}

}
