/*
 * Tracks the move budget: the condition is lost once moves used reach moves available, and it
 * never blocks a win.
 */
using UnityEngine;

public class MoveCondition : WinCondition
{
	private int movesAvailable;
	private int movesUsed;
	private int movesInit;
	
	public MoveCondition() : base()
	{
	}
	
	public void Init (int _movesAvailable)
	{
		movesAvailable = _movesAvailable;
		movesInit = movesAvailable;
		movesUsed = 0;
		type = GlobalEnums.WinConditions.Moves;
	}

	public int GetMovesTotal()
	{
		return movesInit;
	}

	public int GetmovedUsed()
	{
		return movesUsed;
	}
	
	public override bool IsValidated() 
	{
		return true;
	}
	
	public override bool IsLost() 
	{
		return movesUsed >= movesAvailable;
	}
	
	/// <summary>
	/// Shifts the budget up or down; GetMovesTotal still returns the value given to Init.
	/// </summary>
	public void UpdateMovesAvailable(int diff)
	{
		movesAvailable += diff;
	}
	
	public void UpdateMovesUsed(int _movesUsed)
	{
		movesUsed = _movesUsed;
	}
	
	public void AddMove()
	{
		movesUsed += 1;
	}
	
	public override string GetUIString() 
	{
		int remaining = movesAvailable - movesUsed;
		// Zero and negative remainders use the singular Move text.
		if (remaining > 1)
			return TextManager.translate["Moves"].Replace("%1s", remaining + " ");
		else
			return TextManager.translate["Move"].Replace("%1s", remaining + " ");
	}
}
