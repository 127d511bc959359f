/*
 * Tracks a chest-opening goal. Init sets the target and zeroes the count, and UpdateChestOpened
 * counts each opened chest and refreshes both the in-game bar and the game-over recap label.
 * IsValidated reports success once the count reaches the target, and the condition never reports a
 * loss. SetupHud and SetupPreGame write the starting figures into the mission widgets.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChestCondition : WinCondition
{
	private int ChestsToOpen;
    private int ChestsOpened;
	public ChestCondition() : base()
	{
	}
	public void Init (int _ChestsToOpen)
	{
        ChestsToOpen = _ChestsToOpen;
        ChestsOpened = 0;
		type = GlobalEnums.WinConditions.Chest;
	}
	
	public override bool IsValidated() 
	{
        // With a target of 5, three opened chests give false and the fifth gives true; a target of
        // 0 is met before any chest opens.
        return ChestsOpened >= ChestsToOpen;
	}
	
	public override bool IsLost() 
	{
		return false;
	}
    
    public void UpdateChestOpened()
    {
        this.ChestsOpened++;
        // Expects a scene object named ChestBar carrying a MissionBar.
        GameObject.Find("ChestBar").GetComponent<MissionBar>().BumpIt();
        UpdateHud();
    }

	public override string GetUIString() 
	{
		return "Opened "+ChestsOpened+" / "+ChestsToOpen+" Chests";
	}

    public void SetupHud()
    {
        // Each pass sets up MissionBar0i if it exists, then the return below ends the whole method
        // at the first i whose Mission0i recap is found.
        for (int i = 1; i <= 6; i++)
        {
            string name = "MissionBar0" + i;
            GameObject o = GameObject.Find(name);
            if (o != null)
            {
                MissionBar m = GameObject.Find(name).GetComponent<MissionBar>();
                m.label.text = ChestsOpened + "/" + ChestsToOpen;
                m.gameObject.SetActive(true);
				m.InitChest(ChestsToOpen);
            }
            
            name = "Mission0" + i;
            foreach (MissionRecap m in GameManager.Instance.missionGameOver)
            {
                if (m.name == name)
                {
					m.InitChest();
                    m.transform.FindChild("missionLabel").GetComponent<UILabel>().text = ChestsOpened + "/" + ChestsToOpen;
                    return;
                }
            }
        }
    }

    public void SetupPreGame(List<MissionRecap> missions)
    {
        for (int i = 1; i <= 6; i++)
        {
            string name = "Mission0" + i;
            foreach (MissionRecap m in missions)
            {
                if (m.name == name)
                {
					m.InitChest();
                    // Before play the label shows only the target, not a count.
                    m.transform.FindChild("missionLabel").GetComponent<UILabel>().text = "" + ChestsToOpen;
                    return;
                }
            }
        }
    }


    public void UpdateHud()
    {
        foreach (MissionRecap m in GameManager.Instance.missionGameOver)
        {
            if (m.name == "ChestBarRecap")
            {
                m.transform.FindChild("missionLabel").GetComponent<UILabel>().text = ChestsOpened + "/" + ChestsToOpen;
            }
        }
    }
}
