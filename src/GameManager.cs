/*
 * Runs one level of a match-three style game as the scene's single manager. Start builds the level
 * from the LevelCreator text and fills the grid. It also fits the HUD to the level's conditions
 * (time, moves, score, collect, princess, jelly, thief, chests) and wires the player's chosen
 * powers to their HUD views by slot index. Each frame, Update sends the Escape key to the topmost
 * open layer, chosen by a fixed order of boolean flags, then refreshes labels and checks for a win
 * or a loss. Scoring, mana, power targeting, frog rain, pause, win and game-over sequences are
 * chains of coroutines that share those flags, the Level object and the static Values settings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AndroidPlugin;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour {
	
	/// <summary>
	/// The singleton reference. It is set by the first Awake and stays null until then, so Instance
	/// cannot be used from field initialisers or earlier Awake calls.
	/// </summary>
	private static GameManager instance = null;

	public UIProgressBar manabar;
	public UILabel labelMana;
	public UILabel labelScore;
	public UISprite scoreBackground;
	public UIProgressBar gemBarTimer;
	public UILabel condiionLabel;

	public Grid grid;
	public Timer timer;
	public UILabel timerLabel;
	public UILabel moveLabel;

	/// <summary>
	/// Power views by slot. Index i here must match slot i of player.pouvoirs, because
	/// UpdatePouvoirSelected wires them by index and every loop over player.pouvoirs also indexes
	/// this array.
	/// </summary>
	public PouvoirView[] pouvoirs;
	
	public MissionBar[] missionBars;
	public UISprite missionBarbg;
	
	public LevelCreator levelCreate;
	public bool HasPub = true;

	public GameObject pouvoir1HUD;
	public GameObject pouvoir2HUD;
	public GameObject pouvoir3HUD;
	
	public GameObject pouvoirBackground;

	public GameObject pauseLeft;
	public GameObject pauseRight;
	public GameObject goodjobLeft;
	public GameObject goodjobRight;

	public GameObject levelSelectedPannel;
	public GameObject selectPouvoirPannel;
	public GameObject LoadingPannel;
	public GameObject InAppPannel;
	public GameObject askRatePopup;

	public List<UILabel> scoreLabels;
	public List<UILabel> levelActLabel;
	public List<MissionRecap> missionGameOver;

	public GameObject boardGo;
	public GameObject boardBlue;
	public GameObject boardBluePart;

	public UISprite star1;
	public UISprite star2;
	public UISprite star3;

	public PopupTuto tutoPopup;
	public ContinuePopup continuPopup;
	public GoodJobVideoPopup ggVidPopup;

	public BoxCollider2D goodJobFilter;
	public BoxCollider2D GameOverFilter;

	public UILabel GoldGainLabel;
	public GameObject GoldGainIcon;

	Level lvlAct;
	public Player player;

	/// <summary>
	/// True while a power waits for the player to tap a gem. Escape in Update cancels it, and Pause
	/// refuses to open while it is set.
	/// </summary>
	public bool selectionMode = false;
	public GameObject pubSprite;
	bool loaded = false;

	public UISprite MoveBg;
	public UISprite timeBg;
	public UISprite scoreBg;

	public GameObject HorizontalExplosion;
	public GameObject VerticalExplosion;

	public Explosion testExplo;

	public bool alreadyLoggedLost = false;

	public Timer gemTimer;
	public bool gemreallymoved = false;

	public GameObject spellEnergyBall;

	/// <summary>
	/// The power that the next gemHasBeenSelected call will apply to the tapped gem.
	/// </summary>
	public GlobalEnums.pouvoirType pouvoirWaitingForSelection;

	[HideInInspector]
	public int frogJumped = 0;
	[HideInInspector]
	public int frogDone = 0;

	public GameObject pausePanel;
	public GameObject goodJobPanel;
	public GameObject gameOverPanel;
	public GameObject gamePanel;

	/// <summary>
	/// The on* flags below mark which popup or panel is open. Update checks them in a fixed order
	/// and returns early, so while any of them is set, the win/loss checks and the label refresh do
	/// not run.
	/// </summary>
	public bool onPause = false;
	public bool onGoodJob = false;
	public bool onGameOver = false;
	public bool onContinuePopup = false;
	public bool onGoodJobVideoPopup = false;

	public bool onLevelSelected = false;
	public bool onPouvoirSelector = false;

	public bool onAsk4Rate = false;

	/// <summary>
	/// Number of gem explosion steps done in the good-job sequence; the title appears at 25 and the
	/// panel follows after 49.
	/// </summary>
	int explodeAllcpt = 0;

	public GameObject star1Explain;
	public GameObject star2Explain;
	public GameObject star3Explain;

	public GameObject goodJobText;
	public GameObject goodJobPrevis;
	public GameObject decorGoodJobTop1;
	public GameObject decorGoodJobTop2;
	public GameObject decorGoodJobBot1;
	public GameObject decorGoodJobBot2;

	public UILabel starExplainLabel;
	public GameObject starExplain;

	public GameObject gameOverText;
	public GameObject gameOverspirale;
	public GameObject gameoverPrevis;

	/// <summary>
	/// Number of bombs shown so far in the game-over bomb sequence; it stops at 4.
	/// </summary>
	int cptExplode;

	public GameObject bombExplodePrefab;

	public GameObject decorGameOverTop1;
	public GameObject decorGameOverTop2;
	public GameObject decorGameOverBot1;
	public GameObject decorGameOverBot2;

	public GameObject NoMoreLifePanel;

	public bool OnNoMoreLifePanel;

	/// <summary>
	/// Set by Continue so that ShowGameOverOrContinuePopup offers a continue only once per level.
	/// </summary>
	bool continued;
	public bool canMakeAction = true;

	bool OnInApp = false;
	bool OnTutoPopup = false;

	/// <summary>
	/// Index of the current tutorial popup; HideTuto advances it and passes it to TutoManager.
	/// </summary>
	int tutostep = 0;

	public GameObject ClockEffect;

	/// <summary>
	/// Label depths saved by LaunchClockEffect and restored by RealStopClockEffect.
	/// </summary>
	int oldMoveDepth = 0;
	int oldTimeDepth = 0;

	public GameObject perso;

	/// <summary>
	/// The private constructor stops other code from calling new; the component instance comes from
	/// the scene.
	/// </summary>
	private GameManager() {

	}
	
	public static GameManager Instance {
		get { return instance; }
	}
	
	void Awake() {
		// The first instance to wake keeps the slot. A later duplicate destroys its whole
		// GameObject and returns, so a second scene copy never replaces the live manager.
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			Destroy(this);
			return;
		} else {
			instance = this;
		}
	}

	public Level GetLevelAct(){
		return this.lvlAct;
	}

	void Start () {
		// Swaps menu music for game music and asks the plugin for the banner ad before anything
		// else is set up.
		SoundBank.Instance.StopMenuMusic();
		SoundBank.Instance.PlayGameMusic();
		PluginScript.Instance.showPub(0);
		
		// The player must exist before UpdatePouvoirSelected, which stores the created powers in
		// its slots.
		this.player = new Player();
		
		// init the player
		if(Values.LAST_SCENE == Values.SCENE_MENU || Values.LAST_SCENE == Values.SCENE_MENU_SELECTOR || Values.LAST_SCENE == Values.SCENE_MENU_SHOP) {
			this.UpdatePouvoirSelected();
			
		}
		
		this.selectionMode = false;	// normal mode	
		this.lvlAct = new Level();
		// The level text for Values.LevelSelected is parsed by Level.Init, and the grid is built
		// from the initial layout it yields.
		string levelCreated = this.levelCreate.getLevel(Values.LevelSelected);
		this.lvlAct.Init(levelCreated);
		this.grid.Init(lvlAct.getInitLevelGrid());
		LoadingPannel.SetActive(false);

		TimeCondition hasTime = lvlAct.HasTimeCondition();
		if (hasTime != null) {
			if(Values.LAST_SCENE == Values.SCENE_MENU || Values.LAST_SCENE == Values.SCENE_MENU_SELECTOR || Values.LAST_SCENE == Values.SCENE_MENU_SHOP) {
				// The countdown starts at once only when arriving from a menu; otherwise it waits
				// for HideLevelSelectedPannel or HideTuto.
				hasTime.Start();
			}
		} else {
			this.timerLabel.gameObject.SetActive(false);
		}

		MoveCondition hasMoves = lvlAct.HasMoveCondition();

		if (hasMoves != null) {
			this.moveLabel.text =  hasMoves.GetUIString();
		} else {
			this.moveLabel.gameObject.SetActive(false);
		}

		//2 conditions, time && moves
		if (hasMoves != null && hasTime != null) {
			UIWidget t = this.timerLabel.GetComponent<UIWidget>();
			
			t.bottomAnchor.absolute -= 60;
			t.topAnchor.absolute -= 60;
			t.Update();
			t.bottomAnchor.target = null;
			t.topAnchor.target = null;
			t.leftAnchor.target = null;
			t.rightAnchor.target = null;
			
			UIWidget m = this.moveLabel.GetComponent<UIWidget>();
			m.bottomAnchor.target = null;
			m.topAnchor.target = null;
			m.leftAnchor.target = null;
			m.rightAnchor.target = null;
			
			UIWidget s = this.labelScore.GetComponent<UIWidget>();
			s.bottomAnchor.target = null;
			s.topAnchor.target = null;
			s.leftAnchor.target = null;
			s.rightAnchor.target = null;
			
			UIWidget sb = this.scoreBackground.GetComponent<UIWidget>();
			sb.bottomAnchor.target = null;
			sb.topAnchor.target = null;
			sb.leftAnchor.target = null;
			sb.rightAnchor.target = null;
			
			t.Update();
			sb.height = sb.height + 80;
		}
		
		
		//1 condition, Moves
		if (hasMoves != null && hasTime == null && lvlAct.HasScoreCondition() == null) {
			this.MoveBg.gameObject.SetActive(true);
			scoreBackground.enabled = false;
			this.timerLabel.gameObject.SetActive(false);
		}
		
		//1 condition, Time
		if (hasMoves == null && hasTime != null && lvlAct.HasScoreCondition() == null) {
			this.timeBg.gameObject.SetActive(true);
			scoreBackground.enabled = false;
			this.moveLabel.gameObject.SetActive(false);
		}
		
		//1 condition, Score
		if (hasMoves == null && hasTime == null && lvlAct.HasScoreCondition() != null) {
			this.scoreBg.gameObject.SetActive(true);
			scoreBackground.enabled = false;
			this.moveLabel.gameObject.SetActive(false);
			this.timerLabel.gameObject.SetActive(false);
		}
		
		// Each optional objective present in the level sets up its own HUD elements.
		CollectCondition hasCol = lvlAct.HasCollectCondition();
		
		if (hasCol != null) {
			hasCol.SetupHud();
		}
		
		SavePrincess hasPrincess = lvlAct.HasPrincessCondition();
		if (hasPrincess != null) {
			hasPrincess.SetupHud();
		}
		
		JellyCondition hasJelly = lvlAct.HasJellyCondition();
		if (hasJelly != null) {
			hasJelly.SetupHud();
		}
		
		ThiefCondition hasThief = lvlAct.HasThiefCondition();
		if (hasThief != null) {
			hasThief.SetupHud();
		}

		ChestCondition hasChests = lvlAct.hasChestCondition ();
		if (hasChests != null) {
			hasChests.SetupHud();
		}

		// Deactivates active objects named MissionBar01 to MissionBar06 and the recap entries
		// named Mission01 to Mission06. GameObject.Find only returns active objects, so bars that
		// are already inactive are skipped.
		for(int i = 0; i < 6; i++) {
			string missionBarName = "MissionBar0" + (i+1);
			GameObject GOBar = GameObject.Find(missionBarName);
			if(GOBar != null) {
				GOBar.SetActive(false);
			}
			string missionrecapName = "Mission0" + (i+1);
			foreach(MissionRecap recap in this.missionGameOver) {
				if(recap.name == missionrecapName) {
					recap.gameObject.SetActive(false);
				}
			}
		}

		// A level with no time, move or score condition shows no score background at all.
		if (hasMoves == null && hasTime == null && lvlAct.HasScoreCondition() == null) {
			this.scoreBackground.gameObject.SetActive(false);
		}

		if(lvlAct.HasScoreCondition() == null)
		{
			foreach (UILabel scoreLabel in this.scoreLabels) {
				scoreLabel.gameObject.SetActive(false);
			}
		}
		else
		{
			foreach (UILabel scoreLabel in this.scoreLabels) {
				scoreLabel.text = lvlAct.GetScoreAct();
			}
		}

		// Without ads, the ad sprite's script is disabled, its bottom anchor offset is reset to 0
		// and anchors are refreshed before the sprite is hidden, so anchored layout no longer
		// leaves room for it.
		if(!HasPub) {
			pubSprite.GetComponent<AdsSprite>().enabled = false;
			pubSprite.GetComponent<UISprite>().bottomAnchor.absolute = 0;
			pubSprite.GetComponent<UISprite>().UpdateAnchors();
			pubSprite.GetComponent<UISprite>().enabled = false;
		}

		// Update returns immediately until this flag is set, so it never runs against a half-built
		// HUD.
		loaded = true;

		// Replays and next-level loads set LAST_SCENE to the game scene, so they open the
		// level-selected panel first. A first entry from the menu shows the tutorial popup at once
		// if the level has one.
		if (Values.LAST_SCENE == Values.SCENE_GAME) {
			this.ShowLevelSelectedPannel();
		}
		else if(TutoManager.Instance.LevelHasTuto(Values.LevelSelected)) {
			ShowTuto(false);
			// The level 1 hand and arrow animations run only before the first move.
			if(Values.LevelSelected == 1 && grid.nbMoveDone < 1) {
				TutoManager.Instance.PrepareTutoLevel1();
				TutoManager.Instance.tutoHand.gameObject.SetActive(true);
				TutoManager.Instance.ShowLevel1HandAnim();
				StartCoroutine(TutoManager.Instance.ArrowAlternate());
			}
		
			TutoManager.Instance.StartTweenScale(0);
		
		}

		// Replaces the "%1s" placeholder with a space and the level number.
		foreach (UILabel ulabel in this.levelActLabel) {
			ulabel.text = TextManager.translate["Level"].Replace("%1s", " " + Values.LevelSelected);
		}

		// The mission background height follows the number of active mission bars; for example, 3
		// active bars give a height of 255. With none the background is hidden, and with more than
		// 6 the height is left unchanged.
		int cpt = 0;
		for(int i = 0; i < this.missionBars.Length; i++){
			if(this.missionBars[i].gameObject.activeSelf){
				cpt++;
			}
		}

		if(cpt == 0){
			this.missionBarbg.gameObject.SetActive(false);
		} else if(cpt == 1){
			this.missionBarbg.height = 115;
		} else if(cpt == 2){
			this.missionBarbg.height = 185;
		} else if(cpt == 3){
			this.missionBarbg.height = 255;
		} else if(cpt == 4){
			this.missionBarbg.height = 330;
		} else if(cpt == 5){
			this.missionBarbg.height = 400;
		} else if(cpt == 6){
			this.missionBarbg.height = 480;
		}

		// The level number is zero-padded to four digits, so level 7 is tracked as
		// "LevelStart/0007".
		PluginScript.Instance.track("LevelStart/" + intToTrackerString(Values.LevelSelected));

	}

	//=========================================================
	// Handle opening menu to prepare launch of the level

	public void ShowLevelSelectedPannel() {
		// Sets onLevelSelected so that Update routes Escape to the panel's LaunchLevel.
		SoundBank.Instance.PlayPopupOpen();
		this.onLevelSelected = true;
		this.levelSelectedPannel.GetComponent<PanelLevelSelected>().ShowAnim();
	}
	
	public void HideLevelSelectedPannel() {
		// When the level has a tutorial, its first popup appears after 0.75 seconds and the timer
		// is left to HideTuto. Otherwise the countdown starts here.
		SoundBank.Instance.PlayPopupClose();
		this.onLevelSelected = false;
		this.levelSelectedPannel.GetComponent<PanelLevelSelected>().HideAnim();

		if(TutoManager.Instance.LevelHasTuto(Values.LevelSelected)) {
			ShowTuto(true);

			if(Values.LevelSelected == 1 && grid.nbMoveDone < 1) {
				TutoManager.Instance.PrepareTutoLevel1();
				TutoManager.Instance.tutoHand.gameObject.SetActive(true);
				TutoManager.Instance.ShowLevel1HandAnim();
				StartCoroutine(TutoManager.Instance.ArrowAlternate());
			}
			
			TutoManager.Instance.StartTweenScale(0);
				
		} else {
			TimeCondition hasTime = lvlAct.HasTimeCondition();
			if (hasTime != null) {
				hasTime.Start();
			}
		}
	}

	public void ShowPouvoirSelectPannel() {
		SoundBank.Instance.PlayPopupOpen();
		// While onPouvoirSelector is set, Update sends Escape to the selector's Done handler.
		this.onPouvoirSelector = true;
		this.selectPouvoirPannel.GetComponent<PouvoirSelector>().ShowAnim();
	}
	
	public void HidePouvoirSelectPannel() {
		SoundBank.Instance.PlayPopupClose();
		this.onPouvoirSelector = false;
		this.selectPouvoirPannel.GetComponent<PouvoirSelector>().hideAnim();
	}

	/// <summary>
	/// For each of the three selection slots, an empty choice hides that slot's HUD. Otherwise a
	/// power is created, given its icon, linked both ways with the PouvoirView at the same index
	/// and stored in the same player slot. When all three are empty, the power background and the
	/// mana bar are hidden too.
	/// </summary>
	public void UpdatePouvoirSelected() 
	{
		// activate the pouvoirs
		if(Values.pouvoirSelected1 == GlobalEnums.pouvoirType.none){
			this.pouvoir1HUD.SetActive(false);
		}
		else{
			Pouvoir pouv = GetPouvoir(Values.pouvoirSelected1);
			this.pouvoir1HUD.transform.FindChild("icon").GetComponent<UISprite>().spriteName = Values.GetPouvoirIcon(Values.pouvoirSelected1);
			pouv.observer = this.pouvoirs[0];
			this.pouvoirs[0].observable = pouv;
			player.setPouvoir(0,pouv);
		}
		
		if(Values.pouvoirSelected2 == GlobalEnums.pouvoirType.none){
			this.pouvoir2HUD.SetActive(false);
		}
		else{
			Pouvoir pouv = GetPouvoir(Values.pouvoirSelected2);
			this.pouvoir2HUD.transform.FindChild("icon").GetComponent<UISprite>().spriteName = Values.GetPouvoirIcon(Values.pouvoirSelected2);
			pouv.observer = this.pouvoirs[1];
			this.pouvoirs[1].observable = pouv;
			player.setPouvoir(1,pouv);
		}
		
		if(Values.pouvoirSelected3 == GlobalEnums.pouvoirType.none){
			this.pouvoir3HUD.SetActive(false);
		}
		else{
			Pouvoir pouv = GetPouvoir(Values.pouvoirSelected3);
			this.pouvoir3HUD.transform.FindChild("icon").GetComponent<UISprite>().spriteName = Values.GetPouvoirIcon(Values.pouvoirSelected3);
			pouv.observer = this.pouvoirs[2];
			this.pouvoirs[2].observable = pouv;
			player.setPouvoir(2,pouv);
		}
		
		if(Values.pouvoirSelected1 == GlobalEnums.pouvoirType.none
		   && Values.pouvoirSelected2 == GlobalEnums.pouvoirType.none
		   && Values.pouvoirSelected3 == GlobalEnums.pouvoirType.none){
			this.pouvoirBackground.SetActive(false);
			this.manabar.gameObject.SetActive(false);
		}
		
	}

	/// <summary>
	/// Maps a power type to a new power object whose cost comes from Values; moreMoveGem builds a
	/// MoreMoveTime. Any type not listed, including none, returns null.
	/// </summary>
	public Pouvoir GetPouvoir(GlobalEnums.pouvoirType pType) {
		Pouvoir pouvoirTmp = null;

		switch(pType) {
		case GlobalEnums.pouvoirType.fioleExplosive:
			pouvoirTmp = new FioleExplosive(this.player, Values.FIOLE_EXPLOSIVE_COST);
			break;
		case GlobalEnums.pouvoirType.fioleTemporelle:
			pouvoirTmp = new FioleTemporelle(this.player, Values.FIOLE_TEMPORELLE_COST);
			break;
		case GlobalEnums.pouvoirType.frogRain:
			pouvoirTmp = new FrogRain(this.player, Values.FROG_RAIN_COST);
			break;
		case GlobalEnums.pouvoirType.moreMoveGem:
			pouvoirTmp = new MoreMoveTime(this.player, Values.MORE_MOVE_TIME_COST);
			break;
		case GlobalEnums.pouvoirType.poudreExplosive:
			pouvoirTmp = new PoudreExplosive(this.player, Values.POUDRE_EXPLOSIVE_COST);
			break;
		case GlobalEnums.pouvoirType.supprCouleur:
			pouvoirTmp = new SupprCouleur(this.player, Values.SUPPR_COLOR_COST);
			break;
		}
		return pouvoirTmp;
	}

	private void AddTestWinConditions() {
	}

	public void hidenoMoreLife() {
		// Only plays the panel's hide animation; the OnNoMoreLifePanel flag is not changed here.
		this.NoMoreLifePanel.GetComponent<NoMoreLifePanel>().hideAnim();
	}

	void Update () {
		// Popups are checked in priority order: good-job video, continue, tutorial, in-app,
		// no-life, level selected, power selector, pause, good job, game over. Each one that is
		// open handles Escape and ends the frame.
		if (!this.loaded) {
			return;
		}

		if(onGoodJobVideoPopup){
			if(Input.GetKeyDown(KeyCode.Escape)) {
				SoundBank.Instance.PlayMenuBack();
				this.onGoodJobVideoPopup = false;
				ggVidPopup.HideAnim();
			}
			return;
		}

		if(onContinuePopup){
			if(Input.GetKeyDown(KeyCode.Escape)) {
				SoundBank.Instance.PlayMenuBack();
				this.onContinuePopup = false;
				continuPopup.HideAnim();
				ShowGameover();
			}
			return;
		}

		if(OnTutoPopup){
			if(Input.GetKeyDown(KeyCode.Escape)) {
				SoundBank.Instance.PlayMenuBack();
				HideTuto();
			}
			return;
		}

		if(OnInApp) {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				SoundBank.Instance.PlayMenuBack();
				HideinApp();
			}
			return;
		}

		if(OnNoMoreLifePanel){
			if(Input.GetKeyDown(KeyCode.Escape)) {
				SoundBank.Instance.PlayMenuBack();
				this.NoMoreLifePanel.GetComponent<NoMoreLifePanel>().hideAnim();

			}
			return;
		}

		// The power selector can be opened on top of the level panel, so the level panel only
		// takes Escape when the selector is closed.
		if(this.onLevelSelected && !this.onPouvoirSelector)
		{
			if(Input.GetKeyDown(KeyCode.Escape)) {
				SoundBank.Instance.PlayMenuBack();
				levelSelectedPannel.GetComponent<PanelLevelSelected>().LaunchLevel();
			}
			return;
		}

		if(this.onPouvoirSelector)
		{
			if(Input.GetKeyDown(KeyCode.Escape)) {
				// Escape is ignored while any two slots hold the same value. This includes two
				// empty slots, since none equals none.
				if(Values.pouvoirSelected1 == Values.pouvoirSelected2 || Values.pouvoirSelected1 == Values.pouvoirSelected3 || Values.pouvoirSelected2 == Values.pouvoirSelected3) {
					return;
				}
				SoundBank.Instance.PlayMenuBack();
				selectPouvoirPannel.GetComponent<PouvoirSelector>().Btn_Done_Pressed();
			}
			return;
		}

		if(this.onPause)
		{
			if(Input.GetKeyDown(KeyCode.Escape)) {
				SoundBank.Instance.PlayMenuBack();
				this.UnPause();
			}
			return;
		}

		if(this.onGoodJob)
		{
			if(Input.GetKeyDown(KeyCode.Escape)) {
				SoundBank.Instance.PlayMenuBack();
				GoHome();
			}
			return;
		}

		if(this.onGameOver)
		{
			if(Input.GetKeyDown(KeyCode.Escape)) {
				SoundBank.Instance.PlayMenuBack();
				GoHome();
			}
			return;
		} 

		// With no popup open, Escape cancels a pending power selection or, if none is pending,
		// opens the pause menu. There is no return after it, so the rest of this frame still runs.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(this.selectionMode) {
				SoundBank.Instance.PlayMenuBack();
				SoundBank.Instance.StopWaitForSelection();
				this.AnimIdle();
				this.selectionMode = false;
				this.stopPouvoirTweenScale();
			}
			else {
				SoundBank.Instance.PlayMenuClick();
				Pause();
			}
		} 

		if (lvlAct.HasScoreCondition() != null) {
			foreach (UILabel scoreLabel in this.scoreLabels) {

				scoreLabel.text = lvlAct.GetScoreAct();
			}
		}

		// The move label is active only when Start found a move condition, so HasMoveCondition is
		// not null here.
		if(moveLabel.gameObject.activeSelf){
			this.moveLabel.text = lvlAct.HasMoveCondition().GetUIString();
		}

		// The win is shown only once no combo is left, the board is full and gravity has settled,
		// so cascades finish first. Level 1 also holds back the win until 6 moves are done.
		// ShowGoodJob sets onGoodJob, so later frames return early above.
		if (lvlAct.IsWonExceptTime(grid.jellyBoard, grid.h, grid.w)) {
			List<List<int[]>> combos = grid.CheckCombo(true);
			if (combos.Count == 0) {
				if (grid.isFullOfGem() && grid.isGravityDone()) {
					if(Values.LevelSelected == 1 && grid.nbMoveDone < 6){
						return;
					}
					this.ShowGoodJob();
				}
					
			}
		} else if(lvlAct.IsLost() && grid.isFullOfGem() && grid.isGravityDone() && !grid.turnEnded){
			ShowGameOverOrContinuePopup();
		}


	}	
	
	//=========================================================
	// Handle Conditions
	
	public void CollectGem(List<int[]> comboAct) {
		// Each entry is a [row, column] pair on grid.board. Empty cells and Locked gems are
		// skipped. A cell with a transformer counts as transformed and plays the break sound.
		foreach (int[] c in comboAct) {
			if(this.grid.board[c[0], c[1]] != null){
				if((grid.board[c[0], c[1]].GetEnhancedType() != GlobalEnums.EnhancedType.Locked)) {
					if(this.grid.transformerBoard[c[0], c[1]] != null) {
						this.CollectGem(this.grid.board[c[0], c[1]].GetColor(), true, grid.transformerBoard[c[0], c[1]].GetType());
						SoundBank.Instance.playTransformBroken();
					} else {
						this.CollectGem(this.grid.board[c[0], c[1]].GetColor());
					}
				}
			}

		}
	}
	
	public void CollectGem(GlobalEnums.GemColors color, bool transformed = false, GlobalEnums.TransformerType transformer = GlobalEnums.TransformerType.None) {
		// Only the colour and the transformed flag are passed on to the level; the transformer
		// parameter is not used.
		this.lvlAct.CollectGem(color, transformed);
	}
	
	public void SavePrincess() {
		// Forwards the princess event to the level's princess condition.
		lvlAct.UpdatePrincess();
	}

	public void StartGemTimer(int seconds, Gemme current) {
		// The timer runs from 0 to the given seconds and reports progress as a percentage. The bar
		// shows the remaining share; at 25 percent, for example, the value is 0.75. When the timer
		// finishes it calls the gem's StopGemMove.
		this.gemTimer.init(0, seconds);
		this.gemTimer.NotifyChangePourcent += (float p) => {
			this.gemBarTimer.value = (1.0f - (p / 100));
		};
		this.gemBarTimer.gameObject.SetActive(true);
		this.gemTimer.onFinish += current.StopGemMove;
		this.gemTimer.start();
	}

	public void StopGemTimer () {
		// Pausing rather than resetting leaves the timer to be re-initialised by the next
		// StartGemTimer.
		this.gemTimer.pause();
		this.gemBarTimer.gameObject.SetActive(false);
	}


	public void MovedGem() {
		// A move counts toward the level's move condition only when gemreallymoved was set. The
		// per-level move totals for levels 1 to 3 are incremented on every call.
		if(this.gemreallymoved){
		this.lvlAct.MovedGem();
		}
		if(Values.LevelSelected == 1){
			Values.moveTotalLevel1++;
		} else if (Values.LevelSelected == 2){
			Values.moveTotalLevel2++;
		} else if (Values.LevelSelected == 3){
			Values.moveTotalLevel3++;
		}
	}
	//=========================================================
	// Handle Score
	public void UpdateScore(List<List<int[]>> allCombos, bool addmana = true) {
		// All cells from all simultaneous combos are summed. The base score is (cells - 1) * 25,
		// multiplied by tier. For example, 3 cells give 50 points and 1 mana; 8 cells give 175 *
		// 1.7 = 297 points and 10 mana; 12 cells give 550 points and 16 mana; 20 cells give 2375
		// points and 30 mana. Passing addmana as false scores without mana, and an empty list does
		// nothing.
		int totalCase = 0;
		
		foreach (List<int[]> combo in allCombos) {
			totalCase += combo.Count;
		}
		
		if (totalCase > 0) {
			int nthScore = (totalCase - 1) * 25;
			if(totalCase >= 20){
				nthScore *= 5;
				if(addmana) {
					// For 20 cells or more, mana is 1.5 per cell, truncated to an integer.
					this.player.mana.addMana((int)(totalCase * 1.5f));
				}
			} else if (totalCase >= 15){
				nthScore *= 3;
				if(addmana) {
					this.player.mana.addMana(totalCase + 6);
				}
			} else if (totalCase >= 10){
				nthScore *= 2;
				if(addmana) {
					this.player.mana.addMana(totalCase + 4);
				}
			} else if (totalCase >= 8){
				nthScore = (int)(nthScore * 1.7f);
				if(addmana) {
					this.player.mana.addMana(totalCase + 2);
				}
			} else if (totalCase >= 5){
				nthScore = (int)(nthScore * 1.25f);
				if(addmana) {
					this.player.mana.addMana(totalCase);
				}
			} else {
				if(addmana) {
					this.player.mana.addMana(totalCase - 2);
				}
			}
			this.UpdateScore(nthScore);
		}
	}
	
	public void UpdateScore(int score) {
		// The points go to both the level's score condition and the player's total. Levels 1 to 3
		// also keep their own running score totals in Values.
		this.lvlAct.UpdateScore(score);
		this.player.addScore(score);

		if(Values.LevelSelected == 1){
			Values.scoreTotalLevel1 += score;
		} else if (Values.LevelSelected == 2){
			Values.scoreTotalLevel2 += score;
		} else if (Values.LevelSelected == 3){
			Values.scoreTotalLevel3 += score;
		}
	}

	public void UpdateChest(int mI, int mJ, Vector3 position){
		// Shows the chest's smoke at its cell, then lets the level update its chest condition.
		this.grid.GoSmokeChest(mI, mJ, position);
		this.lvlAct.UpdateChests();
	}
	
	//=========================================================
	// Handle Effects
	public void updateManaBar(int manaAct ,int manaMax){
		// The bar shows the filled fraction and the label the raw numbers; for example, 30 of 120
		// gives 0.25 and "30/120".
		this.manabar.value = (float)manaAct / (float)manaMax;
		this.labelMana.text = "" + manaAct + "/" + manaMax;
	}

	public float GetBonusGemTime () {
		// Returns the bonus of the first moreMoveGem power in the player's slots, or 0 when none
		// is equipped.
		for (int i = 0; i < this.player.pouvoirs.Length; i++) {
			if (this.player.pouvoirs [i] != null) {
				if (this.player.pouvoirs [i].type == GlobalEnums.pouvoirType.moreMoveGem) {
					MoreMoveTime p = (MoreMoveTime)this.player.pouvoirs [i];
					return p.GetBonusAmount ();
				}
			}
		}
		return 0;
	}

	public void activateTweenScalePouvoir(GlobalEnums.pouvoirType pType) {
		// Pulses the HUD view of every slot that holds the given power type.
		for(int i = 0; i < this.player.pouvoirs.Length; i++) {
			
			if(this.player.pouvoirs[i] != null && this.player.pouvoirs[i].type == pType) {
				this.pouvoirs[i].launchTweenScale();
			}
		}	
	}
	
	public void stopPouvoirTweenScale() {
		// The loop runs over the player's slot count and indexes the views array, so the two
		// arrays must be at least the same length.
		for(int i = 0; i < this.player.pouvoirs.Length; i++) {
			this.pouvoirs[i].stopTweenScale();
			this.pouvoirs[i].StopSparkRotation();
		}
	}

	public void frogWaitForAnim() {
		// Waits 0.8 seconds for the cast animation, adds a frog to the grid, then goFrog waits
		// another 0.8 seconds before the frogs jump, about 1.6 seconds in all.
		StartCoroutine(coroutFrogWaitForAnim());
	}

	public IEnumerator coroutFrogWaitForAnim() {
		yield return new WaitForSeconds(0.8f);
		this.grid.AddFrog();
		goFrog();
	}

	public void gemHasBeenSelected(Gemme gemSelected) {
		// Applies the pending power to the tapped gem. Colour removal and the explosive flask act
		// once and end selection mode. The explosive powder leaves selection mode on, so more gems
		// can be added before BurnAllSelectedGems fires them.
		if(this.pouvoirWaitingForSelection == GlobalEnums.pouvoirType.supprCouleur) {
			for(int i = 0; i < this.player.pouvoirs.Length; i++) {
				if(this.player.pouvoirs[i] != null && this.player.pouvoirs[i].type == GlobalEnums.pouvoirType.supprCouleur) {
					this.pouvoirs[i].stopTweenScale();
					this.pouvoirs[i].StopSparkRotation();
					SupprCouleur sc = (SupprCouleur)this.player.pouvoirs[i];
					sc.explodeColorSelected(gemSelected.GetColor());
				}
			}
			this.selectionMode = false;
		} else if(this.pouvoirWaitingForSelection == GlobalEnums.pouvoirType.fioleExplosive) {
			for(int i = 0; i < this.player.pouvoirs.Length; i++) {
				if(this.player.pouvoirs[i] != null && this.player.pouvoirs[i].type == GlobalEnums.pouvoirType.fioleExplosive) {
					this.pouvoirs[i].stopTweenScale();
					this.pouvoirs[i].StopSparkRotation();
					FioleExplosive fe = (FioleExplosive)this.player.pouvoirs[i];
					fe.explodeArroundSelectedGem(gemSelected);
				}
			}
			this.selectionMode = false;
		} else if(this.pouvoirWaitingForSelection == GlobalEnums.pouvoirType.poudreExplosive) {
			for(int i = 0; i < this.player.pouvoirs.Length; i++) {
				if(this.player.pouvoirs[i] != null && this.player.pouvoirs[i].type == GlobalEnums.pouvoirType.poudreExplosive) {
					PoudreExplosive pe = (PoudreExplosive)this.player.pouvoirs[i];
					pe.TryToAddGem(gemSelected);
				}
			}
		}
	}

	public void BurnAllSelectedGems() {
		// Burns the powder's gem list only when it holds at least one gem.
		for(int i = 0; i < this.player.pouvoirs.Length; i++) {
			if(this.player.pouvoirs[i] != null && this.player.pouvoirs[i].type == GlobalEnums.pouvoirType.poudreExplosive) {
				PoudreExplosive pe = (PoudreExplosive)this.player.pouvoirs[i];
				if(pe.NumberOfGemsInList() > 0) {
					pe.burnSelectedGems();
				}
			}
		}
	}

	public void stopAllPouvoirTween() {
		// Does the same as stopPouvoirTweenScale: stops the pulse and sparks on every slot view.
		for(int i = 0; i < this.player.pouvoirs.Length; i++) {
			this.pouvoirs[i].stopTweenScale();
			this.pouvoirs[i].StopSparkRotation();
		}
	}

	public void JumpDone() {
		// Starts one delayed jump coroutine for each slot holding a frog rain.
		for(int i = 0; i < this.player.pouvoirs.Length; i++) {
			if(this.player.pouvoirs[i] != null && this.player.pouvoirs[i].type == GlobalEnums.pouvoirType.frogRain) {
				StartCoroutine(gogoFrog());
			}
		}
	}

	public void goFrog() {
		StartCoroutine(gogoFrog());
	}

	public IEnumerator gogoFrog() {
		yield return new WaitForSeconds(0.8f);
		for(int i = 0; i < this.player.pouvoirs.Length; i++) {
			if(this.player.pouvoirs[i] != null && this.player.pouvoirs[i].type == GlobalEnums.pouvoirType.frogRain) {
				FrogRain fr = (FrogRain)this.player.pouvoirs[i];
				fr.MakeFrogsJump();
			}
		}
	}

	public void destroyThat(GameObject go) {
		// Destroys the object after a 0.5 second delay.
		Destroy(go, 0.5f);
	}

	public void FrogRainDone() {
		Debug.Log("dld");
		// Called once per finished frog. When the count equals the rain's frog number, the rain
		// ends, the visited gems are scored as one combo set with mana, and every object tagged
		// Frog is destroyed.
		this.frogDone++;
		for(int i = 0; i < this.player.pouvoirs.Length; i++) {
			if(this.player.pouvoirs[i] != null && this.player.pouvoirs[i].type == GlobalEnums.pouvoirType.frogRain) {
				FrogRain fr = (FrogRain)this.player.pouvoirs[i];
				if(this.frogDone == fr.GetFrogNumber()) {
					this.grid.OnFrogRain = false;
					this.UpdateScore(fr.GetAllVisitedGem(), true);
					foreach(GameObject frog in GameObject.FindGameObjectsWithTag("Frog")) {
						Destroy(frog);
					}
				}
			}
		}
	}

	public bool ShouldProcessHoverGem() {
		// Hover gem handling is on only while the explosive powder is pending and already has at
		// least one gem chosen.
		if(this.selectionMode && this.pouvoirWaitingForSelection == GlobalEnums.pouvoirType.poudreExplosive) {
			for(int i = 0; i < this.player.pouvoirs.Length; i++) {
				if(this.player.pouvoirs[i] != null && this.player.pouvoirs[i].type == GlobalEnums.pouvoirType.poudreExplosive) {
					PoudreExplosive pe = (PoudreExplosive)this.player.pouvoirs[i];
					if(pe.NumberOfGemsInList() >= 1) {
						return true;
					}
				}
			}
		}
		return false;
	}

	//=========================================================
	// Handle Pause

	public void Pause() {
		// Pause is refused during power selection, win, game over, the good-job video popup and
		// the tutorial popup.
		if(this.selectionMode || this.onGoodJob || this.onGameOver || this.onGoodJobVideoPopup || this.OnTutoPopup) {
			return;
		}
		this.onPause = true;
		showPause();
	}

	public void showPause() {
		// Cross-fades the game panel out and the pause panel in over 1 second each. The game panel
		// is deactivated after 0.8 seconds, shortly before its fade ends.
		UpdateIcons();
		TweenAlpha taGame = this.gamePanel.GetComponent<TweenAlpha>();
		taGame.from = 1;
		taGame.to = 0;
		taGame.duration = 1f;
		taGame.ResetToBeginning();
		taGame.enabled = true;
		StartCoroutine(showPauseCorout());
		TweenAlpha taPause = this.pausePanel.GetComponent<TweenAlpha>();
		taPause.from = 0;
		taPause.to = 1;
		taPause.duration = 1f;
		taPause.ResetToBeginning();
		taPause.enabled = true;
		this.pausePanel.SetActive(true);
	}

	private IEnumerator showPauseCorout() {
		yield return new WaitForSeconds(0.8f);
		this.gamePanel.SetActive(false);
	}

	public void UnPause() {
		this.onPause = false;
		hidePause();
	}

	public void hidePause() {
		// The game panel is reactivated first so its fade-in is visible. The pause panel fades out
		// and is deactivated after 0.8 seconds.
		this.gamePanel.SetActive(true);
		TweenAlpha taGame = this.gamePanel.GetComponent<TweenAlpha>();
		taGame.from = 0;
		taGame.to = 1;
		taGame.duration = 1f;
		taGame.ResetToBeginning();
		taGame.enabled = true;
		TweenAlpha taPause = this.pausePanel.GetComponent<TweenAlpha>();
		taPause.from = 1;
		taPause.to = 0;
		taPause.duration = 1f;
		taPause.ResetToBeginning();
		taPause.enabled = true;
		StartCoroutine(hidePauseCorout());
	}

	private IEnumerator hidePauseCorout() {
		yield return new WaitForSeconds(0.8f);
		this.pausePanel.SetActive(false);
	}
	
	private IEnumerator ExplodeAllGemsForGoodJob() { 
		// Each step waits 0.05 seconds, picks a random cell with rows and columns from 0 to 6, and
		// retries up to 250 times to find a gem. If none is found the step removes nothing but
		// still counts.
		yield return new WaitForSeconds(0.05f);

		int cptTry = 0;
		int gI = Random.Range(0, 7);
		int gJ = Random.Range(0, 7);
		while (this.grid.board[gI, gJ] == null) {
			cptTry++;
			if(cptTry >= 250){
				break;
			}
			gI = Random.Range(0, 7);
			gJ = Random.Range(0, 7);
		}
		if(cptTry < 250){
			grid.GoSmokeGemme(gI,gJ,grid.board[gI,gJ].GetColor(), grid.board[gI,gJ].transform.localPosition, true);
			grid.RemoveGemme(gI, gJ);
		}
		explodeAllcpt ++;
		// Step 25 brings up the win title; after 49 steps the win panel coroutine takes over.
		if (explodeAllcpt == 25) {
			Debug.Log("Pouet Pouet Pouet");
			goodJobTittle();
		}
		if (explodeAllcpt < 49){
			StartCoroutine(ExplodeAllGemsForGoodJob());
		}
		else {
		StartCoroutine(reallyShowGoodJob());
		}
	}
	
	public void ShowGoodJob() {

		// stop timer
		SoundBank.Instance.StopTicTac();
		// The countdown is paused first, so a time limit cannot expire during the win animation.
		TimeCondition hasTime = this.lvlAct.HasTimeCondition();
		if (hasTime != null) {
			hasTime.Pause();
		}
		
		// GoodJobCpt counts wins; reallyShowGoodJob offers the rating popup once it reaches 7.
		Values.GoodJobCpt.val++;

		// log
		PluginScript.Instance.track("LevelWon/" + intToTrackerString(Values.LevelSelected));

		AchievmentManager.Instance.LevelAchiev(Values.LevelSelected);
		AchievmentManager.Instance.CollectAchiev(grid.totalCollect);
		this.AnimGoodJob();
		this.onGoodJob = true;
		// The step counter is reset before the explosion chain starts, so the 25 and 49 thresholds
		// hold on each win.
		explodeAllcpt = 0;
		SoundBank.Instance.StopGameMusic();
		SoundBank.Instance.PlayGoodJobJingle();
		StartCoroutine(ExplodeAllGemsForGoodJob());

	}

	public void goodJobTittle() {
		// The title starts under the preview object at y -230, scales from 0 to full over 0.7
		// seconds, and after 1.3 seconds rises to y 350 over 1.5 seconds.
		this.goodJobText.transform.parent = this.goodJobPrevis.transform;
		this.goodJobText.transform.localPosition = new Vector3(0, -230, 0);
		this.goodJobText.SetActive(true);
		TweenScale ts = this.goodJobText.GetComponent<TweenScale>();
		ts.from = Vector3.zero;
		ts.to = Vector3.one;
		ts.duration = 0.7f;
		ts.ResetToBeginning();
		ts.enabled = true;
		StartCoroutine(goodJobStep());
	}

	private IEnumerator goodJobStep() {
		yield return new WaitForSeconds(1.3f);
		TweenPosition tp = this.goodJobText.GetComponent<TweenPosition>();
		tp.from = new Vector3(0, -230, 0);
		tp.to = new Vector3(0, 350, 0);
		tp.duration = 1.5f;
		tp.ResetToBeginning();
		tp.enabled = true;
	}

	public void StarPressed(GameObject go){
		TimeCondition hasTime = lvlAct.HasTimeCondition();
		MoveCondition hasMove = lvlAct.HasMoveCondition();
		// The star index comes from the object name; "star2" gives 2.
		int i = int.Parse(go.name.Replace("star",string.Empty));
		int cpt = 0;
		if (hasTime != null) {
			// The step is 5 percent of the initial seconds, at least 1, and the goal shown is the
			// initial value minus step times the star index. For example, 120 seconds gives a step
			// of 6, so star 2 shows 108.
			cpt = hasTime.GetSecondsInit() * 5 / 100;
			if(cpt <= 0){
				cpt = 1;
			}
			cpt = cpt * i;
			int goal = hasTime.GetSecondsInit() - cpt;
			starExplainLabel.text = TextManager.translate["Star_Explain"].Replace("%1s", goal + " " + TextManager.translate["Seconds"].Replace("%1s",string.Empty));

		} else if(hasMove != null){
			cpt = hasMove.GetMovesTotal() * 5 / 100;
			if(cpt <= 0){
				cpt = 1;
			}
			cpt = cpt * i;
			int goal = hasMove.GetMovesTotal() - cpt;
			starExplainLabel.text = TextManager.translate["Star_Explain"].Replace("%1s", goal + " " + TextManager.translate["Moves"].Replace("%1s",string.Empty));

		} else {
			starExplainLabel.text = TextManager.translate["Star_Explain_no_condition"];
		}
		starExplain.SetActive(true);
	}

	public void StarRelease() {
		starExplain.SetActive(false);
	}

	public int GetStarAct() {
		// Stars come from what is left: more than two steps left gives 3 stars, more than one step
		// gives 2, and otherwise 1, with a step of 5 percent of the initial value (at least 1).
		// For example, with 120 seconds and a step of 6, 20 seconds left gives 3 and 10 seconds
		// left gives 2. With 30 moves the step is 1, so 3 moves left gives 3 stars. A level with
		// neither condition always gives 3.
		TimeCondition hasTime = lvlAct.HasTimeCondition();
		MoveCondition hasMove = lvlAct.HasMoveCondition();
		if (hasTime != null) {
			int cpt = hasTime.GetSecondsInit() * 5 / 100;

			if(cpt <= 0){
				cpt = 1;
			}

			int diff = hasTime.GetSecondsInit() - hasTime.GetSecondsUsed();

			if(diff > cpt && diff <= (2 * cpt)){
				return 2;
			} else if(diff > (2 * cpt)){
				return 3;
			} else {
				return 1;
			}

		} else if(hasMove != null){
			int cpt = hasMove.GetMovesTotal() * 5 / 100;

			if(cpt <= 0){
				cpt = 1;
			}
			
			int diff = hasMove.GetMovesTotal() - hasMove.GetmovedUsed();
			if(diff > cpt && diff <= (2 * cpt)){
				return 2;
			} else if(diff > (2 * cpt)){
				return 3;
			} else {
				return 1;
			}

		} else {
			return 3;
		}
	}

	public IEnumerator reallyShowGoodJob(){

		// save score
		ScoreCondition hasScore = lvlAct.HasScoreCondition();
		// Only score-condition levels store their score.
		if (hasScore != null) {
			Values.SetScore(Values.LevelSelected, hasScore.GetScoreAct());

			
		}
		
		int goldGain = 0;
		Instance.boardBlue.SetActive(false);
		Instance.boardBluePart.SetActive(false);
		int oldStar = Values.GetStar(Values.LevelSelected);

		// Winning the furthest unlocked level unlocks the next one, up to the maximum level. The
		// new unlocked count is submitted when Facebook is connected.
		if(Values.LevelSelected == Values.LastLevelUnlocked.val){
		if(Values.LastLevelUnlocked.val < Values.MaxNumberOfLevel) {
		Values.LastLevelUnlocked.val += 1;
		}
		if(FacebookPlugin.Instance.isConnected){
		FacebookPlugin.Instance.submitScore(Values.LastLevelUnlocked.val, null, null);
	}
		}

		int oldstar = Values.GetStar(Values.LevelSelected);
		// Only stars above the previous best count toward achievements; a worse run gives 0.
		int starToGive = this.GetStarAct() - oldstar;
		if(starToGive < 0){
			starToGive = 0;
		}
		AchievmentManager.Instance.GiveStar(starToGive);

		// Only a result above oldStar is stored; a worse run keeps the best.
		Values.SetStar(Values.LevelSelected, this.GetStarAct());
		AchievmentManager.Instance.CheckStarsAch();
		// Each earned star gets the full sprite, hides its explanation and has its press/release
		// handlers removed, so only unearned stars explain themselves.
		if (Values.GetStar(Values.LevelSelected) >= 1) {
			star1Explain.SetActive(false);
			this.star1.spriteName = "Star";
			star1.GetComponent<UIEventTrigger>().onPress = null;
			star1.GetComponent<UIEventTrigger>().onRelease = null;
		} else {
			this.star1.spriteName = "StarNone";
		}

		if (Values.GetStar(Values.LevelSelected) >= 2) {
			star2Explain.SetActive(false);
			this.star2.spriteName = "Star";
			star2.GetComponent<UIEventTrigger>().onPress = null;
			star2.GetComponent<UIEventTrigger>().onRelease = null;
		} else {
			this.star2.spriteName = "StarNone";
		}

		if (Values.GetStar(Values.LevelSelected) >= 3) {
			star3Explain.SetActive(false);
			this.star3.spriteName = "Star";
			star3.GetComponent<UIEventTrigger>().onPress = null;
			star3.GetComponent<UIEventTrigger>().onRelease = null;
		} else {
			this.star3.spriteName = "StarNone";
		}
		
		// Gold depends on the old and new star counts: 0 to 1 gives 20, 0 to 2 gives 35, 0 to 3
		// gives 50, 1 to 2 gives 15, 1 to 3 gives 30 and 2 to 3 gives 15. Any other pair gives no
		// gold.
		if(oldStar == 2 && Values.GetStar(Values.LevelSelected) == 3){
			goldGain = 15;
			GoldManager.Instance.GiveGold(15, true);
		}
		if(oldStar == 1){
			if(Values.GetStar(Values.LevelSelected) == 2){
				goldGain = 15;
				GoldManager.Instance.GiveGold(15, true);
			}
			if(Values.GetStar(Values.LevelSelected) == 3){
				goldGain = 30;
				GoldManager.Instance.GiveGold(30, true);
			}
		}
		if(oldStar == 0){
			if(Values.GetStar(Values.LevelSelected) == 1){
				goldGain = 20;
				GoldManager.Instance.GiveGold(20, true);
			}
			if(Values.GetStar(Values.LevelSelected) == 2){
				goldGain = 35;
				GoldManager.Instance.GiveGold(35, true);
			}
			if(Values.GetStar(Values.LevelSelected) == 3){
				goldGain = 50;
				GoldManager.Instance.GiveGold(50, true);
			}
		}

		// With no gold gained, the gold label and icon are hidden.
		if(goldGain > 0) {
			GoldGainLabel.gameObject.SetActive(true);
			GoldGainLabel.text = "+ " + goldGain;
			GoldGainIcon.SetActive(true);
		} else {
			GoldGainIcon.SetActive(false);
			GoldGainLabel.gameObject.SetActive(false);
		}

		// Winning a level above 2 returns a life, the same levels on which Replay takes one.
		if(Values.LevelSelected > 2){
			LifeManager.Instance.GiveOneLife();
		}

		this.onGoodJob = true;
		// After 0.7 seconds the title is reparented into the win panel and toggled off and on, and
		// the panel fades in over 0.8 seconds.
		yield return new WaitForSeconds(0.7f);
		goodJobPanel.SetActive(true);
		this.goodJobText.transform.parent = this.goodJobPanel.transform;
		this.goodJobText.SetActive(false);
		this.goodJobText.SetActive(true);
		TweenAlpha ta = this.goodJobPanel.GetComponent<TweenAlpha>();
		ta.from = 0;
		ta.to = 1;
		ta.duration = 0.8f;
		ta.ResetToBeginning();
		ta.enabled = true;
		
		// Each decoration slides in over 0.75 seconds, after a 1 second delay, from 600 units
		// beyond its resting place: above for the top pieces and below for the bottom ones.
		TweenPosition tp1 = decorGoodJobTop1.GetComponent<TweenPosition>();
		tp1.to = decorGoodJobTop1.transform.localPosition;
		tp1.from = new Vector3(decorGoodJobTop1.transform.localPosition.x, decorGoodJobTop1.transform.localPosition.y + 600, decorGoodJobTop1.transform.localPosition.z);
		tp1.duration = 0.75f;
		tp1.delay = 1f;
		tp1.ResetToBeginning();
		tp1.enabled = true;

		TweenPosition tp2 = decorGoodJobTop2.GetComponent<TweenPosition>();
		tp2.to = decorGoodJobTop2.transform.localPosition;
		tp2.from = new Vector3(decorGoodJobTop2.transform.localPosition.x, decorGoodJobTop2.transform.localPosition.y + 600, decorGoodJobTop2.transform.localPosition.z);
		tp2.duration = 0.75f;
		tp2.delay = 1f;
		tp2.ResetToBeginning();
		tp2.enabled = true;

		TweenPosition tp3 = decorGoodJobBot1.GetComponent<TweenPosition>();
		tp3.to = decorGoodJobBot1.transform.localPosition;
		tp3.from = new Vector3(decorGoodJobBot1.transform.localPosition.x, decorGoodJobBot1.transform.localPosition.y - 600, decorGoodJobBot1.transform.localPosition.z);
		tp3.duration = 0.75f;
		tp3.delay = 1f;
		tp3.ResetToBeginning();
		tp3.enabled = true;
		
		TweenPosition tp4 = decorGoodJobBot2.GetComponent<TweenPosition>();
		tp4.to = decorGoodJobBot2.transform.localPosition;
		tp4.from = new Vector3(decorGoodJobBot2.transform.localPosition.x, decorGoodJobBot2.transform.localPosition.y - 600, decorGoodJobBot2.transform.localPosition.z);
		tp4.duration = 0.75f;
		tp4.delay = 1f;
		tp4.ResetToBeginning();
		tp4.enabled = true;

		// The rating popup takes priority. Otherwise, from level 10 on, the gold-doubling video
		// popup is offered.
		if(Values.GoodJobCpt.val >= 7 && !Values.NeverShowAskAgain.val){
			StartCoroutine(showAsk4RatePopup());

		} else if(Values.LevelSelected >= 10){
		StartCoroutine(showGoodJobVideoPopup(goldGain));
		}
		CloudManager.Instance.commitCloud();
	}

	IEnumerator showAsk4RatePopup() {
		// The counter is reset only after the 0.8 second wait, once the popup is about to show.
		SoundBank.Instance.PlayPopupOpen();
		yield return new WaitForSeconds(0.8f);

		Values.GoodJobCpt.val = 0;
		this.askRatePopup.GetComponent<Ask4Rate>().ShowAnim();
	}

	public void CloseAsk4RatePopup(){
		this.askRatePopup.GetComponent<Ask4Rate>().HideAnim();
	}

	IEnumerator showGoodJobVideoPopup(int goldGain) {
		yield return new WaitForSeconds(3.0f);
		// The video popup appears only when gold was gained and its Init accepts the amount.
		if (goldGain > 0 && ggVidPopup.Init(goldGain)) {
			ggVidPopup.ShowAnim();
			SoundBank.Instance.PlayPopupOpen();
		}
	}

	public void GameOverBombExplode() {
		// Keeps the character looping its pre-game-over animation while 4 bombs go off 0.2 seconds
		// apart on random occupied cells.
		perso.GetComponent<Animator>().SetBool("ShouldLoopBeforeGameOver", true);
		AnimGameOver();
		cptExplode = 0;
		StartCoroutine(NextBombExplode());
	}
	
	private IEnumerator NextBombExplode() {
		yield return new WaitForSeconds(0.2f);
		int gI = Random.Range(0, 7);
		int gJ = Random.Range(0, 7);
		int cptTry = 0;
		while (this.grid.board[gI, gJ] == null) {
			cptTry++;
			if(cptTry >= 250){
				break;
			}
			gI = Random.Range(0, 7);
			gJ = Random.Range(0, 7);
		}
		cptExplode++;
		if(cptTry < 250){
			BombExplodeHere(gI, gJ);
		}
		
		if (cptExplode < 4){	
			StartCoroutine(NextBombExplode());
		} 
		
	}
	
	public void BombExplodeHere(int mI, int mJ) {
		// The bomb is parented to the grid and placed at the gem's local position, so the cell
		// must hold a gem.
		GameObject go = (GameObject) Instantiate(bombExplodePrefab);
		go.transform.parent = this.grid.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = this.grid.board[mI,mJ].transform.localPosition;
		go.SetActive(true);
		SoundBank.Instance.PlayBombExplosion();
	}

	public void ShowGameOverOrContinuePopup(bool waitForBomb = false) {
		TimeCondition hasTime = this.lvlAct.HasTimeCondition();
		if (hasTime != null) {
			hasTime.Pause();
		}

		// The level is checked again, since a pending score may have completed it while the board
		// settled.
		if(lvlAct.IsWonExceptTime(this.grid.jellyBoard, this.grid.h, this.grid.w)){
			this.ShowGoodJob();
			return;
		}
		this.onGameOver = true;
		//If there is a video for continue;
		if ((Advertisement.isReady() || GoldManager.Instance.CanAfford(200)) && !continued && Values.LevelSelected >= 10) {
			this.onContinuePopup = true;
			this.continuPopup.Init();
			if (waitForBomb){
				this.continuPopup.ShowAnim(2f);
			} else {
				this.continuPopup.ShowAnim(0);
			}
		} else {
			this.ShowGameover();
		}
		
	}
	
	public void ShowGameover() {
		// Stops the character's pre-game-over loop, then tints every gem on the board from white
		// to 0.3 grey over 0.8 seconds.
		this.perso.GetComponent<Animator>().SetBool("ShouldLoopBeforeGameOver", false);
		AchievmentManager.Instance.CollectAchiev(grid.totalCollect);
		AnimGameOver();
		Gemme gem = null;
		Gemme[,] boardToDest = this.grid.board;
		int rows = boardToDest.GetLength(0);
		int columns = boardToDest.GetLength(1);
		for (int i = 0; i < rows; i++) {
			for (int j = 0; j < columns; j++) {
				gem = boardToDest[i, j];
				
				TweenColor tc = gem.GetComponent<TweenColor>();
				tc.from = new Color(1,1,1,1);
				tc.to = new Color(0.3f,0.3f,0.3f,1);
				tc.duration = 0.8f;
				tc.ResetToBeginning();
				tc.enabled = true;
			}
		}
		
		this.onGameOver = true;
		SoundBank.Instance.StopGameMusic();
		SoundBank.Instance.PlayGameOverJingle();
		StartCoroutine(ShowGameOverStep());
	}
	
	private IEnumerator ShowGameOverStep() {
		// After 0.6 seconds the title scales in at y -230 under the preview. After another 1.3
		// seconds realShowGameOver moves it to y 350 and fades the panel in over 1.5 seconds.
		yield return new WaitForSeconds(0.6f);
		this.gameOverText.transform.parent = this.gameoverPrevis.transform;
		this.gameOverText.transform.localPosition = new Vector3(0, -230, 0);
		this.gameOverText.SetActive(true);
		TweenScale ts = this.gameOverText.GetComponent<TweenScale>();
		ts.from = Vector3.zero;
		ts.to = Vector3.one;
		ts.duration = 0.3f;
		ts.ResetToBeginning();
		ts.enabled = true;
		StartCoroutine(realShowGameOver());
	}
	
	private IEnumerator showGameOverWhirlwind() {
		yield return new WaitForSeconds(0.5f);
		this.gameOverspirale.gameObject.SetActive(true);
		TweenAlpha ta = this.gameOverspirale.GetComponent<TweenAlpha>();
		ta.from = 0;
		ta.to = 1;
		ta.duration = 1f;
		ta.ResetToBeginning();
		ta.enabled = true;
	}
	
	private IEnumerator realShowGameOver (){
		yield return new WaitForSeconds(1.3f);
		TweenPosition tp = this.gameOverText.GetComponent<TweenPosition>();
		tp.from = new Vector3(0, -230, 0);
		tp.to = new Vector3(0, 350, 0);
		tp.duration = 1.0f;
		tp.ResetToBeginning();
		tp.enabled = true;
		gameOverPanel.SetActive(true);
		this.gameOverText.transform.parent = this.gameOverPanel.transform;
		this.gameOverText.SetActive(false);
		this.gameOverText.SetActive(true);
		TweenAlpha ta = this.gameOverPanel.GetComponent<TweenAlpha>();
		ta.from = 0;
		ta.to = 1;
		ta.duration = 1.50f;
		ta.ResetToBeginning();
		ta.enabled = true;
			
		// Game-over decorations use the same slide-in as the win panel: 600 units, 0.75 seconds, 1
		// second delay.
		TweenPosition tp1 = decorGameOverTop1.GetComponent<TweenPosition>();
		tp1.to = decorGameOverTop1.transform.localPosition;
		tp1.from = new Vector3(decorGameOverTop1.transform.localPosition.x, decorGameOverTop1.transform.localPosition.y + 600, decorGameOverTop1.transform.localPosition.z);
		tp1.duration = 0.75f;
		tp1.delay = 1f;
		tp1.ResetToBeginning();
		tp1.enabled = true;
		
		TweenPosition tp2 = decorGameOverTop2.GetComponent<TweenPosition>();
		tp2.to = decorGameOverTop2.transform.localPosition;
		tp2.from = new Vector3(decorGameOverTop2.transform.localPosition.x, decorGameOverTop2.transform.localPosition.y + 600, decorGameOverTop2.transform.localPosition.z);
		tp2.duration = 0.75f;
		tp2.delay = 1f;
		tp2.ResetToBeginning();
		tp2.enabled = true;
		
		TweenPosition tp3 = decorGameOverBot1.GetComponent<TweenPosition>();
		tp3.to = decorGameOverBot1.transform.localPosition;
		tp3.from = new Vector3(decorGameOverBot1.transform.localPosition.x, decorGameOverBot1.transform.localPosition.y - 600, decorGameOverBot1.transform.localPosition.z);
		tp3.duration = 0.75f;
		tp3.delay = 1f;
		tp3.ResetToBeginning();
		tp3.enabled = true;
		
		TweenPosition tp4 = decorGameOverBot2.GetComponent<TweenPosition>();
		tp4.to = decorGameOverBot2.transform.localPosition;
		tp4.from = new Vector3(decorGameOverBot2.transform.localPosition.x, decorGameOverBot2.transform.localPosition.y - 600, decorGameOverBot2.transform.localPosition.z);
		tp4.duration = 0.75f;
		tp4.delay = 1f;
		tp4.ResetToBeginning();
		tp4.enabled = true;

		CloudManager.Instance.commitCloud();
	}
	
	private IEnumerator gameOHideGameP() {
		yield return new WaitForSeconds(1.5f);
		this.gamePanel.SetActive(false);
		Instance.boardBlue.SetActive(false);
		Instance.boardBluePart.SetActive(false);
	}
	
	public void HideGameover() {
		// Undoes the game-over screen so play can resume after a continue.
		this.onGameOver = false;
		gameOverPanel.SetActive(false);
		gamePanel.SetActive(true);
		
		gameOverText.SetActive(false);
		gameOverspirale.SetActive(false);
	}
	
	//=========================================================
	// Handle Events

	public void Replay() {
		// Retrying needs at least one life, and only levels above 2 use one up. Setting LAST_SCENE
		// to the game scene makes the reloaded level open its level-selected panel.
		if (LifeManager.Instance.GetLifeNumber() > 0) {
			PluginScript.Instance.track("LevelRetry/" + intToTrackerString(Values.LevelSelected));
			if(Values.LevelSelected > 2){
				LifeManager.Instance.RemoveOneLife();
			}
			Values.LAST_SCENE = Values.SCENE_GAME;
			Values.SCENE_TO_LOAD = Values.SCENE_GAME;
			Application.LoadLevel(Values.SCENE_LOADING);
		}  else {
			this.OnNoMoreLifePanel = true;
			this.NoMoreLifePanel.GetComponent<NoMoreLifePanel>().Show(false);
		}
	}

	public void GoHome() {
		// Leaving after a level 4 win before the spell tutorial has been seen tells the menu to go
		// straight to the power selector.
		if (Values.LevelSelected == 4 && !Values.HasSeenSpellTuto.val && this.onGoodJob){
			Values.DirectToSelectorForTuto = true;
		} else {
			Values.DirectToSelectorForTuto = false;
		}
		Values.LAST_SCENE = Values.SCENE_GAME;
		SoundBank.Instance.StopGameMusic();
		SoundBank.Instance.StartMenuMusic();
		Application.LoadLevel(Values.SCENE_MENU);
	}
	
	public void NextLevel() {
		// Level 4 with the spell tutorial unseen goes home instead of on, so the menu can show
		// that tutorial.
		if (Values.LevelSelected == 4 && !Values.HasSeenSpellTuto.val){
			GoHome();
			return;
		}
		 
		Values.LevelSelected++;
		Values.LAST_SCENE = Values.SCENE_GAME;
		// Past the last level the player returns to the menu; otherwise the next level loads
		// through the loading scene.
		if (Values.LevelSelected > Values.MaxNumberOfLevel) {
			SoundBank.Instance.StopGameMusic();
			SoundBank.Instance.StartMenuMusic();
			Application.LoadLevel(Values.SCENE_MENU);
		} else {
			Values.SCENE_TO_LOAD = Values.SCENE_GAME;
			Application.LoadLevel(Values.SCENE_LOADING);
		}
	}

	public void Continue(bool onGameOverPopup = true) {
		this.AnimIdle();
		// Marks the continue as used and restores the grey-tinted gems to white.
		continued = true;
		SoundBank.Instance.PlayGameMusic();

		Gemme gem = null;
		Gemme[,] boardToDest = grid.board;
		int rows = boardToDest.GetLength(0);
		int columns = boardToDest.GetLength(1);
		for (int i = 0; i < rows; i++) {
			for (int j = 0; j < columns; j++) {
				gem = boardToDest[i, j];
				gem.GetComponent<UISprite>().color = new Color(1,1,1,1);
			}
		}
		
		MoveCondition hasMove = this.lvlAct.HasMoveCondition();
		if (hasMove != null) {
			// Bonus moves: 8 when the level has more than 50 moves, else 5. Bonus time: 30 seconds
			// when it starts with more than 250 seconds, else 20. Every bomb also gains 4.
			if (hasMove.GetMovesTotal() > 50) {
				hasMove.UpdateMovesAvailable(8);
			} else {
				hasMove.UpdateMovesAvailable(5);
			}
		}
		
		TimeCondition hasTime = this.lvlAct.HasTimeCondition();
		
		if (hasTime != null) {
			if (hasTime.GetSecondsInit() > 250) {
				hasTime.AddTime(30);
			} else {
				hasTime.AddTime(20);
			}
		}

		grid.AddTimeToAllBomb(4);
		this.onGameOver = false;
		// The ad path passes false, so the game-over screen is hidden only if it is actually
		// showing.
		if(onGameOverPopup || this.gameOverPanel.activeSelf){
			this.AnimIdle();
			this.HideGameover();
		}
		if (hasTime != null) {
			hasTime.Start();
		}
	}
	
	//============================================================
	// INAPP
	
	public void ShowinApp() {
		// Returns without action on Amazon builds or when the panel is already open.
		if(Core.IsAmazon()){
			return;
		}
		if(this.OnInApp) {
			return;
		}
		SoundBank.Instance.PlayPopupOpen();
		// The win or game-over filter collider is disabled while the in-app panel is open;
		// HideinApp enables it again.
		if(this.onGoodJob){
			this.goodJobFilter.enabled = false;
		}
		if(this.onGameOver){
			this.GameOverFilter.enabled = false;
		}
		this.OnInApp = true;
		this.InAppPannel.GetComponent<InAppPanel>().ShowAnim();
	}
	
	public void HideinApp() {
		SoundBank.Instance.PlayPopupClose();
		if(this.onGoodJob){
			this.goodJobFilter.enabled = true;
		}
		if(this.onGameOver){
			this.GameOverFilter.enabled = true;
		}
		Debug.Log("HUHU HIE IN APP");
		this.OnInApp = false;
		this.InAppPannel.GetComponent<InAppPanel>().HideAnim();
	}
	
	public void ShowTuto(bool shouldwait = false) {
		// With shouldwait the popup is shown 0.75 seconds later by calling this method again
		// without the wait.
		if(shouldwait) {
			StartCoroutine(waitForTimeThenShow(0.75f));
			return;
		}
		SoundBank.Instance.PlayPopupOpen();
		this.tutoPopup.SetText(TutoManager.Instance.GetPopupText(Values.LevelSelected), false);
		this.tutoPopup.GetComponent<PopupTuto>().ShowAnim();
		this.OnTutoPopup = true;
		// The countdown stays paused while a tutorial popup is open; HideTuto restarts it.
		TimeCondition hasTime = this.lvlAct.HasTimeCondition();
		if (hasTime != null) {
			hasTime.Pause();
		}
	}

	IEnumerator waitForTimeThenShow(float t){
		yield return new WaitForSeconds(t);
		ShowTuto(false);
	}

	public void ShowTutoForceString(string str) {
		SoundBank.Instance.PlayPopupOpen();
		this.tutoPopup.SetText(str, false);
		this.tutoPopup.GetComponent<PopupTuto>().ShowAnim();
		this.OnTutoPopup = true;
		TimeCondition hasTime = this.lvlAct.HasTimeCondition();
		if (hasTime != null) {
			hasTime.Pause();
		}
	}
	
	public void HideTuto() {
		SoundBank.Instance.PlayPopupClose();
		// The step is advanced first, so the previous step's highlight is stopped and the new one
		// started. TutoManager then decides whether another popup follows.
		this.tutostep++;
		this.tutoPopup.GetComponent<PopupTuto>().HideAnim();
		this.OnTutoPopup = false;
		TimeCondition hasTime = this.lvlAct.HasTimeCondition();
		if (hasTime != null) {
			hasTime.Start();
		}
		TutoManager.Instance.StopTweenScale(this.tutostep - 1);
		TutoManager.Instance.StartTweenScale(this.tutostep);
		TutoManager.Instance.ShowNextPopupIfNeeded(this.tutostep);
		
	}
	
	public void TutoEnd() {
	}
	
	public void StartSparkAround(GlobalEnums.pouvoirType pType) {
		// Only the first slot whose selection matches the type gets the spark; the view is read
		// from that slot's HUD object.
		if(Values.pouvoirSelected1 == pType) {
			this.pouvoir1HUD.GetComponent<PouvoirView>().StartSparkRotation();
		}else if (Values.pouvoirSelected2 == pType) {
			this.pouvoir2HUD.GetComponent<PouvoirView>().StartSparkRotation();
		} else if (Values.pouvoirSelected3 == pType) {
			this.pouvoir3HUD.GetComponent<PouvoirView>().StartSparkRotation();
		}
	}
	
	public void StopSparkAround(GlobalEnums.pouvoirType pType) {
		if(Values.pouvoirSelected1 == pType) {
			this.pouvoir1HUD.GetComponent<PouvoirView>().StopSparkRotation();
		}else if (Values.pouvoirSelected2 == pType) {
			this.pouvoir2HUD.GetComponent<PouvoirView>().StopSparkRotation();
		} else if (Values.pouvoirSelected3 == pType) {
			this.pouvoir3HUD.GetComponent<PouvoirView>().StopSparkRotation();
		}
	}

	public void LaunchClockEffect () {

		int inTimer = -1;
		int inBomb = -1;
		int inMoves = -1;

		// Both labels are raised to depth 40 to draw above the clock effect; RealStopClockEffect
		// restores them.
		oldMoveDepth = moveLabel.depth;
		moveLabel.depth = 40;
		oldTimeDepth = timerLabel.depth;
		timerLabel.depth = 40;
		// The increments come from the first slot holding a temporal flask. Each bonus is spread
		// over about 4 seconds; for example, 8 seconds of time gives one second added every 0.5
		// seconds.
		if (player.pouvoirs[0] != null && player.pouvoirs[0].type == GlobalEnums.pouvoirType.fioleTemporelle) {
			FioleTemporelle ft = (FioleTemporelle)player.pouvoirs[0];
			inTimer = ft.getTimerIncrement();
			inBomb = ft.getBombIncrement();
			inMoves = ft.getMovesIncrement();
		} else if (player.pouvoirs[1] != null && player.pouvoirs[1].type == GlobalEnums.pouvoirType.fioleTemporelle) {
			FioleTemporelle ft = (FioleTemporelle)player.pouvoirs[1];
			inTimer = ft.getTimerIncrement();
			inBomb = ft.getBombIncrement();
			inMoves = ft.getMovesIncrement();
		} else if (player.pouvoirs[2] != null && player.pouvoirs[2].type == GlobalEnums.pouvoirType.fioleTemporelle) {
			FioleTemporelle ft = (FioleTemporelle)player.pouvoirs[2];
			inTimer = ft.getTimerIncrement();
			inBomb = ft.getBombIncrement();
			inMoves = ft.getMovesIncrement();
		}

		if (this.lvlAct.HasTimeCondition() != null) {
			float delayTimer = 4f / inTimer;
			StartCoroutine(updateTimer(delayTimer, inTimer));
		}
		float delayBomb = 4f / inBomb;
		StartCoroutine(updateBombs(delayBomb, inBomb));
		if(this.lvlAct.HasMoveCondition() != null) {
			Debug.Log("LOL");
			float delayMove = 4f / inMoves;
			StartCoroutine(updateMoveAvailable(delayMove, inMoves));
		}

		// The countdown is paused for the effect and restarted in RealStopClockEffect.
		TimeCondition hasTime = this.lvlAct.HasTimeCondition();
		if (hasTime != null) {
			hasTime.Pause();
		}

		this.ClockEffect.SetActive(true);
		this.ClockEffect.GetComponent<ClockEffect>().Launch();
	}

	public IEnumerator updateTimer(float delay, int cpt){
		// Each step adds one second and pulses the label, then starts the next step with one fewer
		// to go. At zero the pulse stops and the scale is reset.
		if(cpt > 0){
			yield return new WaitForSeconds(delay);
			this.lvlAct.HasTimeCondition().AddTime(1);
			TweenScale ts = this.timerLabel.GetComponent<TweenScale>();
			ts.from = new Vector3(1,1,1);
			ts.to = new Vector3(1.15f, 1.15f, 1);
			ts.duration = delay;
			ts.style = UITweener.Style.PingPong;
			ts.ResetToBeginning();
			ts.enabled = true;
			StartCoroutine(updateTimer(delay, cpt- 1));
		} else {
			TweenScale ts = this.timerLabel.GetComponent<TweenScale>();
			ts.enabled = false;
			this.timerLabel.transform.localScale = Vector3.one;
		}
	}

	public IEnumerator updateMoveAvailable(float delay, int cpt){
			// Works the same as updateTimer, one move per step.
			if(cpt > 0){
				yield return new WaitForSeconds(delay);
				TweenScale ts = this.moveLabel.GetComponent<TweenScale>();
				ts.from = new Vector3(1,1,1);
				ts.to = new Vector3(1.15f, 1.15f, 1);
				ts.duration = delay;
				ts.style = UITweener.Style.PingPong;
				ts.ResetToBeginning();
				ts.enabled = true;
				this.lvlAct.HasMoveCondition().UpdateMovesAvailable(1);
				StartCoroutine(updateMoveAvailable(delay, cpt- 1));
			} else {
				TweenScale ts = this.moveLabel.GetComponent<TweenScale>();
				ts.enabled = false;
				this.moveLabel.transform.localScale = Vector3.one;
			}
	}

	public IEnumerator updateBombs(float delay, int cpt){
		// Adds one unit to every bomb per step until the count runs out.
		if(cpt > 0){
			yield return new WaitForSeconds(delay);
			Instance.grid.AddBombTime(1);
			StartCoroutine(updateBombs(delay, cpt- 1));
		}
	}



	public void StopClockEffect () {
		Debug.Log("huhuhu");
		// Only fades the effect out over 0.5 seconds; RealStopClockEffect does the rest of the
		// teardown.
		TweenAlpha ta = this.ClockEffect.GetComponent<TweenAlpha>();
		ta.from = 1;
		ta.to = 0;
		ta.duration = 0.5f;
		ta.ResetToBeginning();
		ta.enabled = true;
	}

	public void RealStopClockEffect() {
		
		// Plays the spell-launched animation, restores the label depths, restarts the countdown
		// and stops and hides the effect.
		this.AnimSpellLaunched();
		moveLabel.depth = oldMoveDepth;
		timerLabel.depth = oldTimeDepth;
		TimeCondition hasTime = this.lvlAct.HasTimeCondition();
		if (hasTime != null) {
			hasTime.Start();
		}
		
		this.ClockEffect.GetComponent<ClockEffect>().Stop();
		this.ClockEffect.SetActive(false);
	}


	public void AnimGoodJob() {
		// These helpers forward animation requests to the character's CharAnim component.
		this.perso.GetComponent<CharAnim>().LaunchGoodJob();
	}

	public void AnimGameOver() {
		this.perso.GetComponent<CharAnim>().LaunchGameOverAnim();
	}

	public void AnimSpellPrep() {
		this.perso.GetComponent<CharAnim>().LaunchSpellAnim();
	}

	public void AnimSpellLaunched() {
		this.perso.GetComponent<CharAnim>().LaunchSpellLaunched();
	}
	
	public void AnimSmallCombo() {
		this.perso.GetComponent<CharAnim>().LaunchSmallCombo();
	}

	public void AnimBigCombo() {
		this.perso.GetComponent<CharAnim>().LaunchBigCombo();
	}

	public void AnimIdle() {
		this.perso.GetComponent<CharAnim>().LaunchIdle();
	}
	public UISprite sound;
	public UISprite music;


	public void Btn_Sound(){
		// The click sound plays only when sound has just been turned on.
		Values.soundEnabled.val = !Values.soundEnabled.val;
		if(Values.soundEnabled.val)
		SoundBank.Instance.PlayMenuClick();
		UpdateIcons();
	}

	public void Btn_Music(){
		Values.musicEnabled.val = !Values.musicEnabled.val;
		// The click depends on the sound setting, while the music toggle starts or stops the game
		// music.
		if(Values.soundEnabled.val)
			SoundBank.Instance.PlayMenuClick();
		if(Values.musicEnabled.val){
			SoundBank.Instance.PlayGameMusic();
		} else {
			SoundBank.Instance.StopGameMusic();
		}
		UpdateIcons();

	}

	private void UpdateIcons(){
		// A disabled option is tinted grey at 0.33.
		if(Values.musicEnabled.val){
			music.color = new Color(1,1,1);
		} else {
			music.color = new Color(0.33f,0.33f,0.33f);
		}
		if(Values.soundEnabled.val){
			sound.color = new Color(1,1,1);
		} else {
			sound.color = new Color(0.33f,0.33f,0.33f);
		}

	}

	public string intToTrackerString(int i){
		// Pads to four digits: 7 becomes "0007", 42 becomes "0042", and 12345 stays "12345".
		if(i < 10) {
			return "000" + i;
		}
		if(i < 100) {
			return "00" + i;
		}
		if(i < 1000) {
			return "0" + i;
		}
		return "" + i;
	}

	public void ContinueUnityAdsResult(ShowResult result){
		switch(result) {
		// A finished ad continues the level; a skipped or failed one goes to game over.
		case ShowResult.Finished:
			PluginScript.Instance.track("unityads/Continue/videofinished");
			this.Continue(false);
			break;
		case ShowResult.Skipped:
			PluginScript.Instance.track("unityads/Continue/videoskipped");
			this.ShowGameover ();
			break;
		case ShowResult.Failed:
			PluginScript.Instance.track("unityads/Continue/videofailed");
			this.ShowGameover ();
			break;
		default:
			break;
		}
	}

	public void GoodJobUnityAdsResult(ShowResult result){
		switch(result) {
		case ShowResult.Finished:
			PluginScript.Instance.track("unityads/GoodJob/videofinished");
			// A finished video gives the reward again, and the label shows double the reward as
			// the total.
			GoldManager.Instance.GiveGold(this.ggVidPopup.nextReward, false);
			GoldGainLabel.text = "+ " + (this.ggVidPopup.nextReward * 2);
			SoundBank.Instance.PlayPopupClose();
			ggVidPopup.HideAnim();
			break;
		case ShowResult.Skipped:
			PluginScript.Instance.track("unityads/GoodJob/videoskipped");
			ggVidPopup.HideAnim();
			SoundBank.Instance.PlayPopupClose();
			break;
		case ShowResult.Failed:
			PluginScript.Instance.track("unityads/GoodJob/videofailed");
			ggVidPopup.HideAnim();
			SoundBank.Instance.PlayPopupClose();
			break;
		default:
			break;
		}
	}

	void OnApplicationPause (bool pauseStatus) {
		// The level is paused when the app goes to the background, but only during plain play with
		// no popup or panel open.
		if(onGameOver || onGoodJob || onPause || onPouvoirSelector || onLevelSelected || OnInApp || OnNoMoreLifePanel || OnTutoPopup || onContinuePopup || onGoodJobVideoPopup){
			return;
		}
		if(pauseStatus) {
			this.Pause();
		}
	}

	public void ScaleMeUp(GameObject go){
		// Enlarges the object to 1.2 on x and y; ScaleMeDown resets it to 1.
		go.transform.localScale = new Vector3 (1.2f, 1.2f, 1);
	}

	public void ScaleMeDown(GameObject go){
		go.transform.localScale = new Vector3 (1, 1, 1);
	}
}
