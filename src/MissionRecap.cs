/*
 * Sets up one row of a mission summary: picks the sprite for a goal, either a gem color (plain or
 * transformed) or a princess, ice, thief or chest goal, and renames the GameObject to match.
 */
using UnityEngine;

public class MissionRecap : MonoBehaviour {

	public UILabel label;
	public UISprite gemSprite;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Init(GlobalEnums.GemColors color, bool transformed)
	{
		// Each of the five colors has a plain and a transformed sprite and object name; a color
		// outside these cases sets an empty sprite name and keeps the current object name.
		string sprite = string.Empty;
		
		switch(color)
		{
		case GlobalEnums.GemColors.Blue :
			if(transformed)
			{
				sprite = "gemBlueTrans";
				name = "CollectBlueTransRecap";
			}
			else
			{
				sprite = "gemBlue";	
				name = "CollectBlueRecap";
			}
			break;
			
		case GlobalEnums.GemColors.Cyan :
			if(transformed)
			{
				sprite = "gemCyanTrans";	
				name = "CollectCyanTransRecap";
			}
			else
			{
				sprite = "gemCyan";	
				name = "CollectCyanRecap";
			}
			break;
			
		case GlobalEnums.GemColors.Green :
			if(transformed)
			{
				sprite = "gemGreenTrans";
				name = "CollectGreenTransRecap";
			}
			else
			{
				sprite = "gemGreen";	
				name = "CollectGreenRecap";
			}
			break;
			
		case GlobalEnums.GemColors.Orange :
			if(transformed)
			{
				sprite = "gemOrangeTrans";	
				name = "CollectOrangeTransRecap";
			}
			else
			{
				sprite = "gemOrange";
				name = "CollectOrangeRecap";
			}
			break;
			
		case GlobalEnums.GemColors.Pink :
			if(transformed)
			{
				sprite = "gemPinkTrans";	
				name = "CollectPinkTransRecap";
			}
			else
			{
				sprite = "gemPink";	
				name = "CollectPinkRecap";
			}
			break;
		}
		gemSprite.spriteName = sprite;
	}
	
	public void InitPrincess(int nbPrincess)
	{
		gemSprite.spriteName = "Princess";
		name = "PrincessBarRecap";
	}
	public void InitJelly()
	{
		gemSprite.spriteName = "Ice";
		name = "IceBarRecap";
	}
	public void InitThief()
	{
		gemSprite.spriteName = "thief";
		name = "ThiefBarRecap";
	}
	
	public void InitChest()
	{
		gemSprite.spriteName = "Chest";
		name = "ChestBarRecap";
	}
}
