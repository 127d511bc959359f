/*
 * Base for every win condition: subclasses set type in their Init and override the checks, which
 * default to not won and not lost.
 */
using UnityEngine;

public class WinCondition
{
	protected GlobalEnums.WinConditions type;
	public WinCondition() : base()
	{
	}
	
	public GlobalEnums.WinConditions GetWinType()
	{
		return type;
	}
	
	public void Init()
	{
	}
	
	public virtual bool IsValidated() 
	{
		return false;
	}
	
	public virtual bool IsLost() 
	{
		return false;
	}
	
	public virtual string GetUIString() 
	{
		return "";
	}
}
