/*
 * Tracks a princess-rescue goal. Init sets the target, and UpdatePrincessSaved counts each rescue
 * and refreshes the PrincessBar bar and its recap label. IsValidated succeeds once the count
 * reaches the target, and the condition never reports a loss. SetupHud and SetupPreGame write the
 * starting figures into the mission widgets.
 */
using UnityEngine;
using System.Collections.Generic;

public class SavePrincess : WinCondition
{
	private int princessToSave;
	private int princessSaved;
	public SavePrincess() : base()
	{
	}
	public void Init (int _princessToSave)
	{
		princessToSave = _princessToSave;
		princessSaved = 0;
		type = GlobalEnums.WinConditions.Princess;
	}
	
	public override bool IsValidated() 
	{
		// With a target of 2, one rescue gives false and the second gives true; a target of 0 is
		// met at once.
		return princessSaved >= princessToSave;
	}
	
	public override bool IsLost() 
	{
		return false;
	}
	
	public void UpdatePrincessSaved()
	{
		this.princessSaved++;
		// Expects a scene object named PrincessBar carrying a MissionBar.
		GameObject.Find("PrincessBar").GetComponent<MissionBar>().BumpIt();
		UpdateHud();
	}
	
	public override string GetUIString() 
	{
		return "Saved "+princessSaved+" / "+princessToSave+" princess";
	}
	
    public void SetupHud()
    {
        // The return below ends the whole method at the first Mission0i recap found, so bars after
        // that index are left untouched.
        for (int i = 1; i <= 6; i++)
        {
            string name = "MissionBar0" + i;
            GameObject o = GameObject.Find(name);
            if (o != null)
            {
                MissionBar m = GameObject.Find(name).GetComponent<MissionBar>();
                m.label.text = princessSaved + "/" + princessToSave;
                m.gameObject.SetActive(true);
				m.InitPrincess(princessToSave, princessToSave);
            }
            
            name = "Mission0" + i;
            foreach (MissionRecap m in GameManager.Instance.missionGameOver)
            {
                if (m.name == name)
                {
					m.InitPrincess(princessToSave);
                    m.transform.FindChild("missionLabel").GetComponent<UILabel>().text = princessSaved + "/" + princessToSave;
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
					m.InitPrincess(princessToSave);
					// Before play the label shows only the target, not a count.
					m.transform.FindChild("missionLabel").GetComponent<UILabel>().text = "" + princessToSave;
					return;
				}
			}
		}
	}
	
	public void UpdateHud() 
	{
		foreach(MissionRecap m in GameManager.Instance.missionGameOver)
		{
			if(m.name == "PrincessBarRecap")
			{
				m.transform.FindChild("missionLabel").GetComponent<UILabel>().text = (princessSaved)+ "/" + princessToSave;
			}
		}
	}
}
