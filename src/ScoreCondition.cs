/*
 * Tracks a score goal, met once the accumulated score reaches the required score; it never reports
 * a loss.
 */
using UnityEngine;

public class ScoreCondition : WinCondition
{
	private int scoreRequired;
	private int scoreAct;
	
	public ScoreCondition() : base()
	{
	}
	
	public void Init (int _scoreRequired)
	{
		scoreRequired = _scoreRequired;
		scoreAct = 0;
		type = GlobalEnums.WinConditions.Score;
	}

	public int GetScoreAct()
	{
		return scoreAct;
	}

	public int GetScoreRequired()
	{
		return scoreRequired;
	}
	
	public override bool IsValidated() 
	{
		return scoreAct >= scoreRequired;
	}
	
	public override bool IsLost() 
	{
		return false;
	}
	
	/// <summary>
	/// Adds the argument to the running total: 200 followed by 150 gives 350.
	/// </summary>
	public void UpdateScore(int _scoreAct)
	{
		scoreAct += _scoreAct;
	}
	
	public override string GetUIString() 
	{
		return TextManager.translate["Score"].Replace("%1s", scoreAct + " / " + scoreRequired);
	}
}
