/*
 * Tracks gem-collection goals in ten counters: five plain gem colors and their transformed
 * variants, each comparing collected against required. Init sizes and fills the required array,
 * and UpdateCollected increments the matching slot and refreshes the HUD. IsValidated passes when
 * every slot meets its requirement, and the condition never reports a loss. SetupHud and
 * SetupPreGame list only the goals whose requirement is above zero, mapping a widget position to a
 * slot through a shared scan.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectCondition : WinCondition
{
	private const int BLUE_GEM = 0;
	private const int ORANGE_GEM = 1;
	private const int GREEN_GEM = 2;
	private const int PINK_GEM = 3;
	private const int CYAN_GEM = 4;

	/// <summary>
	/// A transformed slot is always its plain color's slot plus 5, which getColor relies on when it
	/// takes i % 5.
	/// </summary>
	private const int BLUE_TRASNFORMED_GEM = 5;
	private const int ORANGE_TRASNFORMED_GEM = 6;
	private const int GREEN_TRASNFORMED_GEM = 7;
	private const int PINK_TRASNFORMED_GEM = 8;
	private const int CYAN_TRASNFORMED_GEM = 9;
	
	private int[] gemsRequired;
	private int[] gemsCollected;
	private int length;
	/// <summary>
	/// Side output of getColor, read by the caller right after each call.
	/// </summary>
	private bool lastIsTransformed;
	
	public CollectCondition() : base()
	{
	}
	
	public void Init(int nbBlue, int nbOrange, int nbGreen, int nbPink, int nbCyan,
                        int nbBlueTransformed = 0, int nbOrangeTransformed = 0, int nbGreenTransformed = 0, int nbPinkTransformed = 0, int nbCyanTransformed = 0)
	{
		// This is twice the number of GemColors names; because the constants index up to 9, Init
		// needs at least five names.
		length = System.Enum.GetNames( typeof(GlobalEnums.GemColors) ).Length;
		length *= 2;
		gemsRequired = new int[length];
		gemsCollected = new int[length];

		for (int i = 0; i < length; i++)
		{
			gemsCollected[i] = 0;
		}

		gemsRequired[BLUE_GEM] = nbBlue;
		gemsRequired[ORANGE_GEM] = nbOrange;
		gemsRequired[GREEN_GEM] = nbGreen;
		gemsRequired[PINK_GEM] = nbPink;
		gemsRequired[CYAN_GEM] = nbCyan;

		gemsRequired[BLUE_TRASNFORMED_GEM] = nbBlueTransformed;
		gemsRequired[ORANGE_TRASNFORMED_GEM] = nbOrangeTransformed;
		gemsRequired[GREEN_TRASNFORMED_GEM] = nbGreenTransformed;
		gemsRequired[PINK_TRASNFORMED_GEM] = nbPinkTransformed;
		gemsRequired[CYAN_TRASNFORMED_GEM] = nbCyanTransformed;
		type = GlobalEnums.WinConditions.CollectGems;
	}
	
	public override bool IsValidated() 
	{
		for (int i = 0; i < length; i++)
		{
			// Slots whose requirement is 0 always pass, so unset transformed goals never block a
			// win.
			if (gemsCollected[i] < gemsRequired[i])
			{
				return false;
			}
		}
		return true;
	}
	
	public override bool IsLost() 
	{
		return false;
	}
	
	public void UpdateCollected(GlobalEnums.GemColors g, bool transformed)
	{
		switch(g)
		{
		case GlobalEnums.GemColors.Blue:
			if(transformed){
				gemsCollected[BLUE_TRASNFORMED_GEM]++;
			}else{
				gemsCollected[BLUE_GEM]++;
			}
			break;
		case GlobalEnums.GemColors.Orange:
			if(transformed){
				gemsCollected[ORANGE_TRASNFORMED_GEM]++;
			}else{
				gemsCollected[ORANGE_GEM]++;
			}
			break;
		case GlobalEnums.GemColors.Green:
			if(transformed){
				gemsCollected[GREEN_TRASNFORMED_GEM]++;
			}else{
				gemsCollected[GREEN_GEM]++;
			}
			break;
		case GlobalEnums.GemColors.Pink:
			if(transformed){
				gemsCollected[PINK_TRASNFORMED_GEM]++;
			}else{
				gemsCollected[PINK_GEM]++;
			}
			break;
		case GlobalEnums.GemColors.Cyan:
			if(transformed){
				gemsCollected[CYAN_TRASNFORMED_GEM]++;
			}else{
				gemsCollected[CYAN_GEM]++;
			}
			break;
		}
		// The object name joins the enum's name with an optional suffix, for example
		// CollectBlueTrans for a transformed blue gem; a missing bar skips the bump, but the recap
		// still refreshes.
		GameObject bar = GameObject.Find("Collect" + g + (transformed ? "Trans" : ""));
		if (bar != null) bar.GetComponent<MissionBar>().BumpIt();
		UpdateHud();
	}

	public override string GetUIString() 
	{
		string stats = "";
		return stats;
	}

	public int GetNumberOfMission()
	{
		int count = 0;
		for(int i=0; i < gemsRequired.Length; i++)
		{
			if(gemsRequired[i] > 0)
			{
				count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Returns the color of the index-th slot whose requirement is above zero, or Orange when there
	/// is none. Example: requirements of blue 10, green 5 and transformed orange 3 fill slots 0, 2
	/// and 6; index 2 reaches slot 6, giving Orange with lastIsTransformed true. The cast holds
	/// only while the enum's values follow the constants' order.
	/// </summary>
	private GlobalEnums.GemColors getColor(int index)
	{
		lastIsTransformed = false;
		int cpt = 0;
		for(int i=0; i < gemsRequired.Length; i++)
		{
			if(gemsRequired[i] > 0)
			{
				if(cpt == index)
				{
					if(i > 4) lastIsTransformed = true;
					return (GlobalEnums.GemColors)(i%5);
				}
				cpt++;
			}
		}
		return GlobalEnums.GemColors.Orange;
	}

	/// <summary>
	/// Uses the same scan as getColor, so the same index names the same slot here and in
	/// getNbRequired.
	/// </summary>
	private int getNbAct(int index)
	{
		int cpt = 0;
		for(int i=0; i < gemsRequired.Length; i++)
		{
			if(gemsRequired[i] > 0)
			{
				if(cpt == index)
				{
					return gemsCollected[i];
				}
				cpt++;
			}
		}
		return 0;
	}

	private int getNbRequired(int index)
	{
		int cpt = 0;
		for(int i=0; i < gemsRequired.Length; i++)
		{
			if(gemsRequired[i] > 0)
			{
				if(cpt == index)
				{
					return gemsRequired[i];
				}
				cpt++;
			}
		}
		return 0;
	}

	public void SetupHud()
	{
		int nbMission = GetNumberOfMission();
		
		// Widget position i pairs with MissionBar0(i+1) and missionGameOver[i]; getColor must run
		// first because both Init calls read the lastIsTransformed it sets.
		for(int i = 0; i < nbMission; i++)
		{
			GlobalEnums.GemColors gemColor = getColor(i);
			string name = "MissionBar0" + (i+1);
			MissionBar m = GameObject.Find(name).GetComponent<MissionBar>();
			m.label.text = "" + getNbAct(i)+ "/" + getNbRequired(i);
			m.gameObject.SetActive(true);
			m.Init(gemColor, lastIsTransformed, getNbRequired(i));

			MissionRecap mr = GameManager.Instance.missionGameOver[i];
			mr.Init(gemColor, lastIsTransformed);
			mr.transform.FindChild("missionLabel").GetComponent<UILabel>().text = getNbAct(i)+ "/" + getNbRequired(i);
		}
	}

	public void SetupPreGame(List<MissionRecap> missions)
	{
		int nbMission = GetNumberOfMission();
		Debug.Log("NB="+nbMission+"  mCount="+missions.Count);
		for(int i = 0; i < nbMission; i++)
		{
			GlobalEnums.GemColors gemColor = getColor(i);
			MissionRecap mr = missions[i];
			mr.Init(gemColor, lastIsTransformed);
			mr.transform.FindChild("missionLabel").GetComponent<UILabel>().text = "" + getNbRequired(i);
		}
	}
	
	public void UpdateHud()
	{
		for(int i = 0; i < gemsRequired.Length; i++)
		{
			string name = "";
			if(gemsRequired[i] > 0)
			{
				// Maps each required slot to its recap object's name; the label then shows
				// collected over required.
				switch(i)
				{
					case BLUE_GEM:
					name = "CollectBlueRecap";
					break;
					case BLUE_TRASNFORMED_GEM:
					name = "CollectBlueTransRecap";
					break;
					case ORANGE_GEM:
					name = "CollectOrangeRecap";
					break;
					case ORANGE_TRASNFORMED_GEM:
					name = "CollectOrangeTransRecap";
					break;
					case GREEN_GEM:
					name = "CollectGreenRecap";
					break;
					case GREEN_TRASNFORMED_GEM:
					name = "CollectGreenTransRecap";
					break;
					case PINK_GEM:
					name = "CollectPinkRecap";
					break;
					case PINK_TRASNFORMED_GEM:
					name = "CollectPinkTransRecap";
					break;
					case CYAN_GEM:
					name = "CollectCyanRecap";
					break;
					case CYAN_TRASNFORMED_GEM:
					name = "CollectCyanTransRecap";
					break;
				}
				foreach(MissionRecap m in GameManager.Instance.missionGameOver)
				{
					if(m.name == name)
					{
						m.transform.FindChild("missionLabel").GetComponent<UILabel>().text = gemsCollected[i]+ "/" + gemsRequired[i];
					}
				}
			}
		}
	}
}
