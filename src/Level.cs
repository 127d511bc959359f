/*
 * Builds a level's starting grid and its list of win conditions from a '#'-separated string, then
 * answers win, loss and spawn-limit questions during play. Init(string) parses thirteen fields
 * into local values, stamps fixed cell codes onto an empty grid from Values.getEmptyLevel, and
 * adds one WinCondition per configured goal. getInitLevelGrid later hands out that grid unless the
 * tutorial manager has its own for the selected level. Gameplay events (moves, score, collected
 * gems, princesses, chests) are forwarded to every matching condition, and IsWon, IsWonExceptTime
 * and IsLost poll the whole list. Spawn counters for bombs, chests, keys and princesses are set by
 * Init and compared against the maxima it read.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level{

	// constructor
	//*************
	public Level()
	{
		// The list is created only here; every Add*Condition call and each Init(string) run
		// appends to it, so calling Init twice on one instance keeps the earlier conditions.
		winConditions = new List<WinCondition>();
	}

	// Level init func
	//*************

	public int[,] getInitLevelGrid()
	{
		// A tutorial grid for the selected level takes precedence; otherwise the grid stored by
		// the last Init(string) is returned, which stays null until Init(string) has run.
		if (TutoManager.Instance.LevelHasTuto(Values.LevelSelected))
		{
			return TutoManager.Instance.GetTutoLevel(Values.LevelSelected);
		} else
		{
			return initLevelGrid;
		}

	}
	
	// Create a level
	public void Init(int[,] _levelInitGrid)
	{

		// A negative selection loads the built-in level string; levels 1, 2 and 3 each map to a
		// fixed string, and both branches end in Init(string).
		if (Values.LevelSelected < 0) {
			string level = "100000#12#600#13||16|||14|15|||#0,6,3|5,2,2|2,1,3|4,2,1|#2#5,4|1,0|#3##2,3|2,2|5,6|##4,5,-1|3,1,2|5,3,4|#1,2|5,0|4,4|2,6|";
			Init(level);
		} else
		{
			
			string levelString = string.Empty;
			if (Values.LevelSelected == 1)
			{
				levelString = "9999999#50###########";
			}
			if (Values.LevelSelected == 2)
			{

				// timer
				levelString = "9999999##300##########";
			}
			if (Values.LevelSelected == 3)
			{
				levelString = "####2,3,3|4,4,3|3,3,3|3,2,3|2,2,3|4,3,3|3,4,3|4,2,3|2,4,3|########";
			}
			Debug.Log (Values.LevelSelected + "   " + levelString);
			Init (levelString);
		}

	}

	public void Init(string level)
	{
		char levelDel = '#';
		char tokenDel = '|';
		char coupleDel = ',';
		
		// Fields by index: 0 score, 1 moves, 2 time, 3 collect counts, 4 jelly tiles, 5 chest
		// count, 6 princess positions, 7 princess count, 8 thief positions, 9 walls, 10 bomb
		// count, 11 locks, 12 start tiles. All thirteen are read, so the string needs at least
		// twelve '#' separators; inside a field items are split by '|' and numbers by ','.
		string[] levelTab = level.Split(levelDel);
		
		// conditions
		
		int score = -1;
		// -1 marks an absent goal, so an empty field skips the condition while an explicit 0 still
		// adds one.
		if(levelTab[0] != string.Empty)
		{
			score = int.Parse(levelTab[0]);
		}
		
		int nbMoves = -1;
		if(levelTab[1] != string.Empty)
		{
			nbMoves = int.Parse(levelTab[1]);
		}
		
		int nbTime = -1;
		if(levelTab[2] != string.Empty)
		{
			nbTime = int.Parse(levelTab[2]);
		}
		
		int[] collectGems = null;
		if(levelTab[3] != string.Empty)
		{
			// Exactly ten counts are read, five colors then five transformed ones in the order
			// AddCollectCondition takes them; fewer than ten '|' tokens throws, and empty tokens
			// mean 0, e.g. '||4|||||||' asks for four of the third color (green) only.
			collectGems = new int[10];
			string[] collectTab = levelTab[3].Split(tokenDel);
			
			for(int i=0; i<10; i++)
			{
				if(collectTab[i] != string.Empty)
				{
					collectGems[i] = int.Parse(collectTab[i]);
				}
				else
				{
					collectGems[i] = 0;
				}
			}
		}
		
		List<int[]> jellyTab = new List<int[]>();
		if(levelTab[4] != string.Empty)
		{
			// Each non-empty jelly token is a triple of integers; the list is kept in jellyList
			// and also handed to the jelly condition.
			string[] tileToCover = levelTab[4].Split(tokenDel);
			for(int t=0; t<tileToCover.Length; t++)
			{
				if(tileToCover[t] != string.Empty)
				{
					string[] tileTab = tileToCover[t].Split(coupleDel);
					int[] tile = new int[]{int.Parse(tileTab[0]),int.Parse(tileTab[1]),int.Parse(tileTab[2])};
					
					jellyTab.Add(tile);
				}
			}
		}
        jellyList = jellyTab;
		
		int nbChest = 0;
		// The chest cap and the chest and key spawn counters are only reset when this field is
		// present; otherwise earlier values on this instance remain.
		if(levelTab[5] != string.Empty)
		{
			nbChest = int.Parse(levelTab[5]);
			MaxNumberOfChest = nbChest;
			ChestSpawned = 0;
			KeySpawned = 0;
		}
		
		List<int[]> princesses = new List<int[]>();
        // Princess positions are x,y pairs; the count used for the goal and the spawn cap comes
        // separately from field 7.
        if (levelTab [6] != string.Empty) {
			foreach (string p in levelTab[6].Split(tokenDel))
				if (p != string.Empty)
					princesses.Add(new int[]{int.Parse(p.Split(coupleDel)[0]),int.Parse(p.Split(coupleDel)[1])});
		}
		
		// pour UI
		int nbPrincess = 0;
		if(levelTab[7] != string.Empty)
		{
			nbPrincess = int.Parse(levelTab[7]);
			MaxNumberOfPrincess = nbPrincess;
			PrincessSpawned = 0;
		}
		
		List<int[]> thief = new List<int[]>();
		if(levelTab[8] != string.Empty)
		{
			string[] thiefs = levelTab[8].Split(tokenDel);
			for(int j=0; j<thiefs.Length;j++){
				if (thiefs[j] != string.Empty)
				{
					string[] thiefTab = thiefs[j].Split(coupleDel);
					int[] t = new int[]{int.Parse(thiefTab[0]),int.Parse(thiefTab[1])};
					thief.Add(t);
				}
			}
		}

		List<int[]> walls = new List<int[]>();
		// Wall tokens are x,y pairs like the princess and thief ones.
		if (levelTab [9] != string.Empty) {
			string[] wallsStr = levelTab [9].Split (tokenDel);
			for(int i = 0; i < wallsStr.Length; i++) {
				if(wallsStr[i] != string.Empty) {
					string[] wallStr = wallsStr[i].Split(coupleDel);
					int[] wall = new int[]{int.Parse (wallStr[0]), int.Parse (wallStr[1])};
					walls.Add(wall);
				}
			}
		}
		// conditions wall
		// 6,2|4,4 x-y
		// [x-y]x|[x-y]x
		wallList = walls;
		
		int nbBomb = 0;
		List<int[]> bombs = new List<int[]>();
		// A non-empty bomb field turns bomb spawning on with its count as the cap; an empty one
		// turns it off for canSpawnBombs.
		if(levelTab[10] != string.Empty)
		{
			bombAvailable = true;
			nbBomb = int.Parse(levelTab[10]);
			MaxNumberOfBomb = nbBomb;
			BombSpawned = 0;
		} else {
			bombAvailable = false;
		}
		bombList = bombs;
		
		
		List<int[]> locks = new List<int[]>();
		// Lock tokens are x,y,value triples; the value itself is written as the cell code further
		// down.
		if(levelTab[11] != string.Empty)
		{
			string[] locksPos = levelTab[11].Split(tokenDel);
			
			for(int t=0; t<locksPos.Length;t++){
				if (locksPos[t] != string.Empty)
				{
					string[] lockStartTab = locksPos[t].Split(coupleDel);
					int[] lock1 = new int[]{int.Parse(lockStartTab[0]),int.Parse(lockStartTab[1]),int.Parse(lockStartTab[2])};
					locks.Add(lock1);
				}
			}
		}
		lockList = locks;
		
		//Start tile
		List<int[]> startTiles = new List<int[]>();
		if(levelTab[12] != string.Empty)
		{
			string[] startTilePos = levelTab[12].Split(tokenDel);
			
			for(int t=0; t<startTilePos.Length;t++){
				if (startTilePos[t] != string.Empty)
				{
					string[] startTileStartTab = startTilePos[t].Split(coupleDel);
					int[] startTile = new int[]{int.Parse(startTileStartTab[0]),int.Parse(startTileStartTab[1])};
					startTiles.Add(startTile);
				}
			}
		}
		
		// Init
		
		int[,] initGrid = Values.getEmptyLevel();
		
		// Conditions are added in a fixed order (score, moves, time, collect, jelly, chest,
		// princess, thief), which is also the line order of GetConditionsString.
		if(score != -1)
		{
			AddScoreCondition(score);
		}
		if(nbMoves != -1)
		{
			AddMoveCondition(nbMoves);
		}
		if(nbTime != -1)
		{
			AddTimeCondition(nbTime);
		}
		if(collectGems != null)
		{
			AddCollectCondition(collectGems);
		}
		if(jellyTab.Count > 0)
		{
			AddJellyCondition(jellyTab);
		}
		if(nbChest > 0)
		{
			AddChestCondition(nbChest);
		}
		
		if(princesses.Count > 0)
		{
			for(int i=0; i<princesses.Count; i++){
				// Coordinates are stored x,y but the grid is indexed [y, x], so the pair 5,0
				// writes initGrid[0,5].
				initGrid[princesses[i][1],princesses[i][0]] = 12;
			}
		}
		
		if(nbPrincess > 0)
		{	
			AddPrincessCondition(nbPrincess);
		}
		
		if(thief.Count > 0)
		{	
			// Any thief position both adds a single thief condition and marks its cell.
			AddThiefCondition();
			
			for(int i=0; i<thief.Count; i++){
				initGrid[thief[i][1],thief[i][0]] = 14;
			}
		}

		if(walls.Count > 0) {
			for(int i = 0; i < walls.Count; i ++) {
				Debug.Log("HAHHAHAHA");
				initGrid[walls[i][1],walls[i][0]] = 8;
			}
		}
		if(bombs.Count > 0)
		{
			for(int i=0; i<bombs.Count; i++){
				initGrid[bombs[i][1],bombs[i][0]] = 10;
			}
		}
		
		// Put locks
		if(locks.Count > 0)
		{
			
			for(int i=0; i<locks.Count; i++)
			{
				// Lock values below 1 leave the cell as it was.
				if (locks[i][2] >= 1)
				{
					initGrid[locks[i][1],locks[i][0]] = locks[i][2];	
				}
			}
		}
		
		// Put appears
		if(startTiles.Count > 0)
		{
			// Start tiles are stamped last, so they overwrite any code written earlier at the same
			// cell; likewise locks overwrite princess, thief, wall and bomb cells.
			for(int i=0; i<startTiles.Count; i++)
			{
				initGrid[startTiles[i][1],startTiles[i][0]] = 13;
			}
		}
		
		initLevelGrid = initGrid;
	}
	private bool bombAvailable;
	
	// Is Won
	//*************

    //jelly specifique board avec les jelly instanciés
    //width et height du board
	public bool IsWon(Jelly[,] jellyBoard,int h, int w)
	{
		// Every condition is checked with no early exit; the jelly one needs the live board and
		// its h by w size, the rest validate themselves. With no conditions the level counts as
		// won.
		bool isWon = true;
		foreach(WinCondition win in winConditions)
		{
			if(win.GetWinType() == GlobalEnums.WinConditions.Jelly)
			{
				if (!((JellyCondition)win).IsValidated(jellyBoard,h,w))
				{
					isWon = false;
				}
			} else
			{
				
				if(!win.IsValidated())
				{
					isWon = false;	
				}
			}
		}
		return isWon;
		
	}

	public bool IsWonExceptTime(Jelly[,] jellyBoard,int h, int w)
	{
		// Same checks as IsWon except that timer conditions are left out of the result.
		bool isWon = true;
		foreach(WinCondition win in winConditions)
		{
			if(win.GetWinType() == GlobalEnums.WinConditions.Jelly)
			{
				if (!((JellyCondition)win).IsValidated(jellyBoard,h,w))
				{
					isWon = false;
				}
			} else if (win.GetWinType()!=GlobalEnums.WinConditions.Timer)
			{
				
				if(!win.IsValidated())
				{
					isWon = false;	
				}
			}			   
		}
        return isWon;

    }

	
	// Is Lost
	//*************
	
	public bool IsLost()
	{
		// Returns at the first condition reporting a loss; the loss is tracked once per game
		// through GameManager's alreadyLoggedLost flag, with the level and the failing condition
		// type in the event name.
		foreach(WinCondition win in winConditions)
		{
			if(win.IsLost())
			{
				if(!GameManager.Instance.alreadyLoggedLost){
					GameManager.Instance.alreadyLoggedLost = true;
					PluginScript.Instance.track("LevelLost/"+
					                            GameManager.Instance.intToTrackerString(Values.LevelSelected)
					                            +"/"+win.GetWinType());
				}
				return true;
			}
		}
		return false;
	}
	
	
	// Add WinCondition
	//*************
	
	// Score
	public void AddScoreCondition(int scoreRequired)
	{
		ScoreCondition score = new ScoreCondition();
		score.Init(scoreRequired);
		
		winConditions.Add(score);
	}
	
	// Moves
	public void AddMoveCondition(int movesAvailable)
	{
		MoveCondition move = new MoveCondition();
		move.Init(movesAvailable);
		
		winConditions.Add(move);
	}


	//Collect
	public void AddCollectCondition(int[] gemsToCollect)
	{
		// Expects at least ten entries: five plain color counts followed by five transformed
		// counts.
		AddCollectCondition(gemsToCollect[0],gemsToCollect[1],gemsToCollect[2],gemsToCollect[3],gemsToCollect[4],gemsToCollect[5],gemsToCollect[6],gemsToCollect[7],gemsToCollect[8],gemsToCollect[9]);
	}
	
	public void AddCollectCondition(int nbBlue,int nbOrange, int nbGreen, int nbPink, int nbCyan,
	                                int nbBlueTransformed = 0,int nbOrangeTransformed = 0, int nbGreenTransformed = 0, int nbPinkTransformed = 0, int nbCyanTransformed = 0)
	{
		CollectCondition collect = new CollectCondition();
		collect.Init(nbBlue,nbOrange,nbGreen,nbPink,nbCyan,nbBlueTransformed,nbOrangeTransformed,nbGreenTransformed,nbPinkTransformed,nbCyanTransformed);
		
		winConditions.Add(collect);
	}
	
	// Princess
	public void AddPrincessCondition(int nbPrincess)
	{
		SavePrincess princesses = new SavePrincess();
		princesses.Init(nbPrincess);
		
		winConditions.Add(princesses);
	}
	
	//Chest
	public void AddChestCondition(int nbChest)
	{
		ChestCondition chests = new ChestCondition();
		chests.Init(nbChest);
		
		winConditions.Add(chests);
	}
	
	// Jelly
	public void AddJellyCondition(List<int[]> jellyTab)
	{
		JellyCondition jelly = new JellyCondition();
		jelly.Init(jellyTab);
		
		winConditions.Add(jelly);
	}
	
	// Thief
	public void AddThiefCondition()
	{
		ThiefCondition thief = new ThiefCondition();
		thief.Init();
		
		winConditions.Add(thief);
	}
	
	
	// Time
	public void AddTimeCondition(int seconds)
	{
		TimeCondition time = new TimeCondition();
		time.Init(seconds);
		
		winConditions.Add(time);
	}
	
	
	// Get WinCondition String
	//*************
	
	public string GetScoreAct()
	{
		// Only score conditions contribute, each followed by a newline; the result is empty when
		// there is none.
		string scoreString = string.Empty;
		foreach(WinCondition win in winConditions)
		{
			if(win.GetWinType() == GlobalEnums.WinConditions.Score)
			{
				scoreString+=win.GetUIString();	
				scoreString+= "\n";
			}
		}
		return scoreString;
		
	}
	
	
	public string GetConditionsString()
	{
		// One line per condition, in the order they were added.
		string conditions = string.Empty;
		foreach(WinCondition win in winConditions)
		{
			conditions+=win.GetUIString();	
			conditions+= "\n";
		}
		return conditions;
	}
	
	
	// Methods
	//*************
	
	// Called when move
	public void MovedGem()
	{
		// The event reaches every move condition, not only the first; the score, gem, princess and
		// chest updates below follow the same pattern.
		foreach(WinCondition win in winConditions)
		{
			if(win.GetWinType() == GlobalEnums.WinConditions.Moves)
			{
				MoveCondition move = (MoveCondition)win;
				move.AddMove();
			}
		}
	}
	
	
	// Called when score updated
	public void UpdateScore(int score)
	{
		foreach(WinCondition win in winConditions)
		{
			if(win.GetWinType() == GlobalEnums.WinConditions.Score)
			{
				ScoreCondition scoreCo = (ScoreCondition)win;
				scoreCo.UpdateScore(score);
			}
		}
	}
	
	// Called when gem collected
	public void  CollectGem(GlobalEnums.GemColors gem, bool transformed)
	{
		foreach(WinCondition win in winConditions)
		{
			if(win.GetWinType() == GlobalEnums.WinConditions.CollectGems)
			{
				CollectCondition collect = (CollectCondition)win;
				collect.UpdateCollected(gem,transformed);
			}
		}
	}

	
	// Called when princess collected
	public void UpdatePrincess()
	{
		foreach(WinCondition win in winConditions)
		{
			if(win.GetWinType() == GlobalEnums.WinConditions.Princess)
			{
				SavePrincess collect = (SavePrincess)win;
				collect.UpdatePrincessSaved();
			}
		}
	}

    public void UpdateChests()
    {
        foreach (WinCondition win in winConditions)
        {
            if (win.GetWinType() == GlobalEnums.WinConditions.Chest)
            {
                ChestCondition collect = (ChestCondition)win;
                collect.UpdateChestOpened();
            }
        }
    }

    
	//Recup condition Score
	public ScoreCondition HasScoreCondition()
	{
		// Returns the first score condition or null; the Has* lookups below work the same way for
		// their own condition types.
		foreach(WinCondition win in winConditions)
		{
			if(win.GetWinType() == GlobalEnums.WinConditions.Score)
			{
				ScoreCondition score = (ScoreCondition)win;
				return score;
			}
		}
		return null;
	}
	
	// Recup condition Move
	public MoveCondition HasMoveCondition()
	{
		foreach(WinCondition win in winConditions)
		{
			if(win.GetWinType() == GlobalEnums.WinConditions.Moves)
			{
				MoveCondition move = (MoveCondition)win;
				return move;
			}
		}
		return null;
	}
	
	// Recup condition Time
	public TimeCondition HasTimeCondition()
	{
		foreach(WinCondition win in winConditions)
		{
			if(win.GetWinType() == GlobalEnums.WinConditions.Timer)
			{
				TimeCondition time = (TimeCondition)win;
				return time;
			}
		}
		return null;
	}
	
	
	public CollectCondition HasCollectCondition()
	{
		foreach(WinCondition win in winConditions)
		{
			if(win.GetWinType() == GlobalEnums.WinConditions.CollectGems)
			{
				CollectCondition collect = (CollectCondition)win;
				return collect;
			}
		}
		return null;
	}
	

	public SavePrincess HasPrincessCondition()
	{
		foreach(WinCondition win in winConditions)
		{
			if(win.GetWinType() == GlobalEnums.WinConditions.Princess)
			{
				SavePrincess princess = (SavePrincess)win;
				return princess;
			}
		}
		return null;
	}
	
	public JellyCondition HasJellyCondition()
	{
		foreach(WinCondition win in winConditions)
		{
			if(win.GetWinType() == GlobalEnums.WinConditions.Jelly)
			{
				JellyCondition jelly = (JellyCondition)win;
				return jelly;
			}
		}
		return null;
	}
	
	public ThiefCondition HasThiefCondition()
	{
		foreach(WinCondition win in winConditions)
		{
			if(win.GetWinType() == GlobalEnums.WinConditions.Thief)
			{
				ThiefCondition thief = (ThiefCondition)win;
				return thief;
			}
		}
		return null;
	}

    public ChestCondition hasChestCondition()
    {
        foreach (WinCondition win in winConditions)
        {
            if (win.GetWinType() == GlobalEnums.WinConditions.Chest)
            {
                ChestCondition chest = (ChestCondition)win;
                return chest;
            }
        }
        return null;
    }

    public bool canSpawnBombs()
	{
		if(bombAvailable)
		{
			// With a max of 2, spawns 0 and 1 pass.
			if (BombSpawned < MaxNumberOfBomb)
			{
				return true;
			} else
			{
				return false;
			}
		} else
		{
			return false;
		}
	}
	public void SpawnABomb(){
		// Nothing is checked here; calling canSpawnBombs first keeps the count within the cap.
		BombSpawned ++;
	}

    //qui fonctionne qu'avec un level qui soit a la fois un chest et un level key
    public bool CanSpawnChest()
    {
        // Chests can spawn only when a chest condition exists, which Init adds only for a positive
        // chest count.
        if (hasChestCondition() != null)
        {
            if (ChestSpawned < MaxNumberOfChest)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
    public void SpawnChest()
    {
            ChestSpawned++;
    }

    public bool CanSpawnKey()
    {
        if (hasChestCondition() != null)
        {
            // Keys share the chest cap, so with a cap of 2 both chests and keys may each spawn
            // twice.
            if (KeySpawned < MaxNumberOfChest)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
    public void SpawnKey()
    {
        KeySpawned++;
    }

    public bool CanSpanwPrincess(){
		// Princess spawning needs a princess condition and stops once PrincessSpawned reaches the
		// count from field 7.
		if(HasPrincessCondition() != null){
			if(PrincessSpawned < MaxNumberOfPrincess){
				return true;
			}else{
				return false;
			}
		}else{
			return false;
		}
	}
	public void SpawnPrincess(){
		PrincessSpawned ++;
	}
	
	
	// Attribute
	//*************
	private List<WinCondition> winConditions;
	/// <summary>
	/// Grid from the last Init(string), indexed [y, x].
	/// </summary>
	private int[,] initLevelGrid;

    /// <summary>
    /// Jelly triples, lock triples and wall pairs parsed by the last Init(string); bombList is also
    /// replaced there.
    /// </summary>
    public List<int[]> jellyList;
    public List<int[]> lockList;
    public List<int[]> bombList;
    public List<int[]> wallList;
    
    /// <summary>
    /// Caps read by Init and counters raised by the Spawn methods; each Can* method compares a
    /// counter with its cap.
    /// </summary>
    private int MaxNumberOfBomb;
	private int BombSpawned;
    private int MaxNumberOfChest;
    private int ChestSpawned;
    private int KeySpawned;
    private int MaxNumberOfPrincess;
	private int PrincessSpawned;
}
