/*
 * Tracks a goal of imprisoning every thief on the grid by scanning the board on each check rather
 * than keeping a count. IsValidated passes when no thief cell lacks the Prison enhancement.
 * UpdateHud shows imprisoned over total on the ThiefBar bar, along with a fill fraction. The
 * condition never reports a loss.
 */
using UnityEngine;

public class ThiefCondition : WinCondition
{
	private GameManager gm;
	public ThiefCondition() : base()
	{
	}
	
	public void Init()
	{
		type = GlobalEnums.WinConditions.Thief;
	}
	
	public override bool IsValidated() 
	{
		// The GameManager is looked up on first use and cached for later checks.
		if(gm == null)
		{
			gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		}

		// A board with no thieves passes.
		bool isTrue = true;
		
		for(int l = 0; l < gm.grid.h; l++)
		{
			for(int c = 0; c < gm.grid.w; c++)
			{
				if(gm.grid.board[l, c] != null && gm.grid.board[l, c].getCaseType() == GlobalEnums.CaseType.Thief&& gm.grid.board[l, c].GetEnhancedType() != GlobalEnums.EnhancedType.Prison)
				{
					isTrue = false;
				}
			}
		}
		return isTrue;
	}
	
	public override bool IsLost() 
	{
		return false;
	}
	
	public override string GetUIString() 
	{
		return "Emprison all Thiefs";
	}
	
	
	public int CountAllThief()
	{
		int countThief = 0;
		for(int l = 0; l < GameManager.Instance.grid.h; l++)
		{
			for(int c = 0; c < GameManager.Instance.grid.w; c++)
			{
				if(GameManager.Instance.grid.board[l, c] != null && GameManager.Instance.grid.board[l, c].getCaseType() == GlobalEnums.CaseType.Thief)
				{
					countThief++;
				}
			}
		}
		return countThief;
	}
	
	
	public int CountEmprisonedThief()
	{
		int cpt = 0;
		for(int l = 0; l < GameManager.Instance.grid.h; l++)
		{
			for(int c = 0; c < GameManager.Instance.grid.w; c++)
			{
				
				if(GameManager.Instance.grid.board[l, c] != null && GameManager.Instance.grid.board[l, c].getCaseType() == GlobalEnums.CaseType.Thief && GameManager.Instance.grid.board[l, c].GetEnhancedType() == GlobalEnums.EnhancedType.Prison)
				{
					cpt++;
				}
			}
		}
		return cpt;	
	}
	
    public void SetupHud()
	{
        // Unlike the other conditions, this sets up only the first existing MissionBar0i and then
        // returns.
        for (int i = 1; i <= 6; i++)
        {
            string name = "MissionBar0" + i;
            GameObject o = GameObject.Find(name);
            if (o != null)
            {
                MissionBar m = GameObject.Find(name).GetComponent<MissionBar>();
                m.label.text = 0 + "/" + CountAllThief();
                m.gameObject.SetActive(true);
				m.InitThief();
                return;
            }
        }
	}
	public void UpdateHud() 
	{
		MissionBar m = null;
		
		// Expects a scene object named ThiefBar carrying a MissionBar.
		m = GameObject.Find("ThiefBar").GetComponent<MissionBar>();

		int n =CountEmprisonedThief();
		int t =CountAllThief();
		m.label.text =  n + "/" + t;

		// With no thieves the result is 0/0, NaN, which the first clamp takes to 0; the clamps
		// hold every value to 0..1.
		float pourcent =(float)n/(float)t;

		if(!(pourcent>=0)) pourcent=0f;
		if(pourcent>1) pourcent=1f;

		// Example: with 2 of 4 thieves imprisoned, the label reads 2/4 and the fill is 0.5.
		m.setPourcent(pourcent);
	}
}
