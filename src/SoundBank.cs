/*
 * Plays the game's sound effects and music through one scene object. Static readonly Sound and
 * Music fields name each clip, and the instance methods decide whether to play one, how loudly and
 * at what pitch. Callers reach the methods through Instance, which Awake sets on the first
 * SoundBank and keeps by destroying any later copy. Most gameplay methods return early when
 * Values.soundEnabled is off or GameManager.Instance reports onGoodJob or onGameOver; menu methods
 * check only the sound setting, and the music methods check Values.musicEnabled instead. Several
 * methods keep a timestamp or last update id in a field so that a burst of calls within a short
 * window or one grid update gives a single sound.
 */
using System;
using UnityEngine;

public class SoundBank : MonoBehaviour {
	// Singleton instance
	static SoundBank instance;
	
	// Private constructor
	SoundBank() {
	}
	
	// Singleton accessor
	public static SoundBank Instance
	{
		get 
		{
			return instance;
		}
	}	
	
	/// <summary>
	/// Static, so each clip object is created once for the class and shared however many SoundBank
	/// components exist; a copy destroyed in Awake leaves them untouched.
	/// </summary>
	public static readonly Sound Combo1 = new Sound("sfx_ingame_combo1");
	public static readonly Sound Combo2 = new Sound("sfx_ingame_combo2");
	public static readonly Sound Combo3 = new Sound("sfx_ingame_combo3");
	public static readonly Sound Combo4 = new Sound("sfx_ingame_combo4");
	public static readonly Sound Combo5 = new Sound("sfx_ingame_combo5");
	
	public static readonly Sound ComboLine = new Sound("sfx_ingame_comboline");
	
	public static readonly Sound ComboMax = new Sound(string.Empty);

	public static readonly Sound BigCombo1 = new Sound("sfx_ingame_bigcombo1");
	public static readonly Sound BigCombo2 = new Sound("sfx_ingame_bigcombo2");
	public static readonly Sound BigCombo3 = new Sound("sfx_ingame_bigcombo3");
	public static readonly Sound BigCombo4 = new Sound("sfx_ingame_bigcombo4");
	public static readonly Sound BigCombo5 = new Sound("sfx_ingame_bigcombo5");
	public static readonly Sound BigCombo6 = new Sound("sfx_ingame_bigcombo6");

	public static readonly Sound DoubleCombo1 = new Sound("sfx_ingame_doublecombo1");
	public static readonly Sound DoubleCombo2 = new Sound("sfx_ingame_doublecombo2");
	public static readonly Sound DoubleCombo3 = new Sound("sfx_ingame_doublecombo3");
	public static readonly Sound DoubleCombo4 = new Sound("sfx_ingame_doublecombo4");
	public static readonly Sound DoubleCombo5 = new Sound("sfx_ingame_doublecombo5");
	public static readonly Sound DoubleCombo6 = new Sound("sfx_ingame_doublecombo6");

	public static readonly Sound Glace3 = new Sound("sfx_ingame_glace_x3");
	public static readonly Sound Glace4 = new Sound("sfx_ingame_glace_x4");
	public static readonly Sound Glace5 = new Sound("sfx_ingame_glace_x5");
	
	public static readonly Sound Eau3 = new Sound("sfx_ingame_eau_x3");
	public static readonly Sound Eau4 = new Sound("sfx_ingame_eau_x4");
	public static readonly Sound Eau5 = new Sound("sfx_ingame_eau_x5");
		
	public static readonly Sound Terre3 = new Sound("sfx_ingame_terre_x3");
	public static readonly Sound Terre4 = new Sound("sfx_ingame_terre_x4");
	public static readonly Sound Terre5 = new Sound("sfx_ingame_terre_x5");
		
	public static readonly Sound Feu3 = new Sound("sfx_ingame_feu_x3");
	public static readonly Sound Feu4 = new Sound("sfx_ingame_feu_x4");
	public static readonly Sound Feu5 = new Sound("sfx_ingame_feu_x5");
		
	public static readonly Sound Vegetal3 = new Sound("sfx_ingame_vegetal_x3");
	public static readonly Sound Vegetal4 = new Sound("sfx_ingame_vegetal_x4");
	public static readonly Sound Vegetal5 = new Sound("sfx_ingame_vegetal_x5");
	
	public static readonly Sound ChaineBroken = new Sound("sfx_ingame_broken_prisonner");
	
	public static readonly Sound IceBroken = new Sound("sfx_ingame_broken_ice");

	public static readonly Sound TransformedBroken = new Sound("sfx_ingame_broken_magicgemme");

	public static readonly Sound GemSelected = new Sound("sfx_ingame_finger_gemme");
	
	public static readonly Sound ChaineSelected = new Sound("sfx_ingame_finger_prisonner");

	/// <summary>
	/// Names the same clip as ChaineSelected but is a separate object, and PlayMurSelected
	/// throttles it with its own timer at 0.4 s rather than 0.2 s.
	/// </summary>
	public static readonly Sound MurSelected = new Sound("sfx_ingame_finger_prisonner");

	public static readonly Sound ItemSelected = new Sound("sfx_ingame_finger_item");

	public static readonly Sound GemMoved = new Sound("sfx_ingame_move_gemme");
	
	public static readonly Sound ItemSwitched = new Sound("sfx_ingame_move_item");

	public static readonly Sound Movement = new Sound("sfx_ingame_move_wind");
	
	/// <summary>
	/// Three objects with one clip name; PlayGemFalled tells them apart only by the pitch it
	/// passes.
	/// </summary>
	public static readonly Sound GemFalled1 = new Sound("sfx_ingame_fallen_gemme");
	public static readonly Sound GemFalled2 = new Sound("sfx_ingame_fallen_gemme");
	public static readonly Sound GemFalled3 = new Sound("sfx_ingame_fallen_gemme");

	/// <summary>
	/// Three separate objects with one clip name, so the isPlaying checks in PlayItemFalled are
	/// made on different objects.
	/// </summary>
	public static readonly Sound ItemFalled1 = new Sound("sfx_ingame_fallen_item");
	public static readonly Sound ItemFalled2 = new Sound("sfx_ingame_fallen_item");
	public static readonly Sound ItemFalled3 = new Sound("sfx_ingame_fallen_item");
	
	public static readonly Sound itemRecolted = new Sound("sfx_ingame_catch_item");
	
	public static readonly Sound BonusAvailable = new Sound("sfx_ingame_bonus_activated");
	
	public static readonly Sound Explosion = new Sound("sfx_ingame_bonus_explosion");
	
	public static readonly Sound fioleTemporelle = new Sound("sfx_ingame_bonus_recover");
	
	public static readonly Sound GameOverJingle = new Sound("jingle_defeat");
	
	public static readonly Sound GoodJobJingle = new Sound("jingle_victory");
	
	public static readonly Sound MenuClick = new Sound("sfx_menu_click");
	
	public static readonly Sound BuyPouvoir = new Sound("sfx_menu_newpower");
	
	public static readonly Sound bonusExplo = new Sound("sfx_ingame_bonus_explosion");
	
	public static readonly Sound colorExplo = new Sound("sfx_ingame_bonus_explosioncolor");
	
	public static readonly Sound addGemToLine = new Sound("sfx_ingame_bonus_line_gemmetake");

	public static readonly Sound enchanceGemExplode = new Sound(String.Empty);

	public static readonly Sound magiqueBaguette = new Sound("sfx_ingame_magic_baguette");
	
	public static readonly Sound gemmeIn = new Sound("sfx_ingame_gemme_in");
	
	public static readonly Sound gemmePrise = new Sound("sfx_ingame_gemmes_prises");
	
	public static readonly Sound combo5bis2 = new Sound("sfx_ingame_combo5_2");
	public static readonly Sound combo5bis3 = new Sound("sfx_ingame_combo5_3");
	public static readonly Sound combo5bis4 = new Sound("sfx_ingame_combo5_4");
	
	public static readonly Sound MenuPop1 = new Sound("sfx_menu_pop1");
	public static readonly Sound MenuPop2 = new Sound("sfx_menu_pop2");
	public static readonly Sound MenuScroll = new Sound("sfx_menu_scroll");
	public static readonly Sound MenuLevelChoice = new Sound("sfx_menu_levelchoice");
	
	public static readonly Sound squareExplosion = new Sound("sfx_ingame_squarexplosion");
	
	public static readonly Sound BombeExplosion = new Sound("sfx_ingame_malus_explosion");

	public static readonly Sound MenuBack = new Sound("sfx_menu_back");

	public static readonly Sound magicMissileLaunch = new Sound("sfx_ingame_bonus_magicmissile");
	
	public static readonly Music IngameLoop = new Music("music_ingame");
	
	public static readonly Music MenuLoop = new Music("music_menu");

	public static readonly Sound tictac= new Sound("sfx_ingame_bonus_bomb_tictac");

	public static readonly Sound MagicMissileLoop = new Sound("sfx_ingame_bonus_magicmissile_loop");
	
	public static readonly Sound WaitForSelection = new Sound("sfx_ingame_bonus_waitactivated_loop");
	
	public static readonly Sound Cooldown = new Sound("sfx_ingame_bonus_cooldown_loop");

	public static readonly Sound LevelLocked = new Sound("sfx_menu_level_locked");

	public static readonly Sound DailyReward = new Sound("sfx_menu_daily_reward");

	public static readonly Sound ShotClick = new Sound("sfx_menu_click_short");
	

	
	/// <summary>
	/// Time.time of the last played gemmePrise; it starts at 0, so a call within the first 0.2 s of
	/// play time is skipped.
	/// </summary>
	float gemmpriseTime;
	
	void Awake () {
		// A second SoundBank destroys its own GameObject and component, so the first one stays the
		// instance.
		if(instance != null && instance != this) {
			Destroy(this.gameObject);
			Destroy(this);
		}
		else {
			instance = this;
		}
	}

	/// <summary>
	/// Last update id handled; starting at -1, the first call with any other id plays.
	/// </summary>
	private float lastGemmeinid = -1;
	public void PlayGemmeIn(float updateid){
		// The id is recorded before the sound gate, so a call while muted still marks that id as
		// handled. Example: three calls with updateid 42 give at most one sound.
		if(lastGemmeinid == updateid)
			return;
		lastGemmeinid = updateid;
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		gemmeIn.Play(0.5f);
	}
	
	public void PlayGemmePrise(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		// The timestamp moves only when the clip plays: calls at 1.00 s and 1.15 s give one sound,
		// and the next plays only after 1.20 s.
		if(Time.time - gemmpriseTime > 0.2f){
			gemmePrise.Play(0.6f);
			gemmpriseTime = Time.time;	
		}
	}
	
	public void PlayBaguette(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		magiqueBaguette.Play(1f);
	}
	
	public void PlayEnhanceGemExplode(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		enchanceGemExplode.Play(1f);
	}

	public void StartWaitForSelection(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		// Game music is stopped while the selection loop plays; StopWaitForSelection restarts it.
		StopGameMusic();

		// The three-argument form with true is the one used for each loop sound here; this one
		// runs until StopWaitForSelection.
		WaitForSelection.Play(1f, 1f, true);
	}
	
	public void StopWaitForSelection(){
		// If sound was turned off after StartWaitForSelection, this returns before restoring music
		// or stopping the loop.
		if(!Values.soundEnabled.val)
			return;
		// PlayGameMusic applies its own music-setting check and leaves IngameLoop alone if it
		// already plays.
		PlayGameMusic();
		WaitForSelection.Stop();
	}

	public void StartmagicMissileLoop(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;

		MagicMissileLoop.Play(1f, 1f, true);
	}
	
	public void StopmagicMissileLoop(){
		// Skipped while sound is off, unlike StopCooldownUsed and StopTicTac, which stop whatever
		// the settings.
		if(!Values.soundEnabled.val)
			return;
		MagicMissileLoop.Stop();
	}
	
	public void LaunchMissile(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;

		// Pitch is drawn from 0.7 to 1.3, so each launch varies.
		float pitch = 1 + UnityEngine.Random.Range(-.3f, .3f);
		magicMissileLaunch.Play(0.7f, pitch);
	}
	
	
	public void PlayAddGemToLine(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		addGemToLine.Play(1f);
	}
	
	public void PlayColorExplo(GlobalEnums.GemColors color){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		// Each color maps to one element method called with a count of 1, which plays that
		// element's x3 clip; a color not listed plays no element sound. Combo1 and colorExplo
		// follow in every case, and each inner call repeats the same gate.
		if(color == GlobalEnums.GemColors.Blue){//blue
			PlayEau(1);
		}else if(color == GlobalEnums.GemColors.Cyan){//cyan
			PlayGlace(1);
		}else if(color == GlobalEnums.GemColors.Green){//green
			PlayVegetal(1);
		}else if(color == GlobalEnums.GemColors.Orange){//orange
			PlayTerre(1);
		}else if(color == GlobalEnums.GemColors.Pink){//pink
			PlayFeu(1);
		}
		
		PlayComboConsecutive(1);
		
		colorExplo.Play(1f);
	}
	
	public void PlayBonusExplo(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		bonusExplo.Play(1f);
	}
	
	public void PlayGlace(int nbGems){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		// Up to 3, including 0 or negatives, plays the x3 clip, exactly 4 the x4 clip, and 5 or
		// more the x5 clip; the last test always holds by then, so every count plays one sound.
		// PlayEau, PlayTerre, PlayFeu and PlayVegetal follow the same rule.
		if(nbGems <= 3){
			Glace3.Play(1f);
		}else if(nbGems <= 4){
			Glace4.Play(1f);
		}else if(nbGems >= 5){
			Glace5.Play(1f);
		}
	}
	
	public void PlayEau(int nbGems){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		if(nbGems <= 3){
			Eau3.Play(1f);
		}else if(nbGems <= 4){
			Eau4.Play(1f);
		}else if(nbGems >= 5){
			Eau5.Play(1f);
		}
	}
	
	public void PlayTerre(int nbGems){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		if(nbGems <= 3){
			Terre3.Play(1f);
		}else if(nbGems <= 4){
			Terre4.Play(1f);
		}else if(nbGems >= 5){
			Terre5.Play(1f);
		}
	}
	
	public void PlayFeu(int nbGems){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		if(nbGems <= 3){
			Feu3.Play(1f);
		}else if(nbGems <= 4){
			Feu4.Play(1f);
		}else if(nbGems >= 5){
			Feu5.Play(1f);
		}
	}
	
	public void PlayVegetal(int nbGems){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		if(nbGems <= 3){
			Vegetal3.Play(1f);
		}else if(nbGems <= 4){
			Vegetal4.Play(1f);
		}else if(nbGems >= 5){
			Vegetal5.Play(1f);
		}
	}
	
	public void PlayComboConsecutive(int nbCombo){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		// Counts 1 to 5 map to Combo1–Combo5; 6, 7 and 8 or more replay Combo5 and layer
		// combo5bis2, combo5bis3 or combo5bis4 at 0.4 volume. Zero or negative counts play
		// nothing.
		if(nbCombo == 1){
			Combo1.Play(1f);
		}else if(nbCombo == 2){
			Combo2.Play(1f);
		}else if(nbCombo == 3){
			Combo3.Play(1f);
		}else if(nbCombo == 4){
			Combo4.Play(1f);
		}else if(nbCombo == 5){
			Combo5.Play(1f);
		
		}else if(nbCombo == 6){
			Combo5.Play(1f);
			combo5bis2.Play(0.4f);
		}else if(nbCombo == 7){
			Combo5.Play(1f);
			combo5bis3.Play(0.4f);
		}else if(nbCombo >= 8){
			Combo5.Play(1f);
			combo5bis4.Play(0.4f);
		}
	}

	/// <summary>
	/// Time.time of the last ComboMax play, used for the same 0.2 s throttle as the other timers.
	/// </summary>
	float comboMaxTime;
	
	public void PlayMegaCombo(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		if(Time.time - comboMaxTime > 0.2f){
			ComboMax.Play(1f);
			comboMaxTime = Time.time;
		}
	}

	public void PlaySuperMegaComboConsecutive(int nbCombo){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		
		Debug.Log("PlaySuperMegaCombo " + nbCombo);
		
		// Counts 1–9 walk a nine-step cycle that reuses clips: 2 and 4 both play BigCombo2, 5 and
		// 7 both play BigCombo4, and 9 repeats BigCombo1. Zero or negative plays nothing.
		if(nbCombo == 1){
			BigCombo1.Play(1f);
		}else if(nbCombo == 2){
			BigCombo2.Play(1f);
		}else if(nbCombo == 3){
			BigCombo3.Play(1f);
		}else if(nbCombo == 4){
			BigCombo2.Play(1f);
		}else if(nbCombo == 5){
			BigCombo4.Play(1f);
		}else if(nbCombo == 6){
			BigCombo5.Play(1f);
		}else if(nbCombo == 7){
			BigCombo4.Play(1f);
		}else if(nbCombo == 8){
			BigCombo6.Play(1f);
		}else if(nbCombo == 9){
			BigCombo1.Play(1f);
		}else if(nbCombo > 9){
			// Larger counts recurse with 9 subtracted until they land in 1–9: 12 becomes 3 and
			// plays BigCombo3, 20 becomes 11 then 2 and plays BigCombo2. Each step repeats the
			// gate and the log line.
			int boucle = nbCombo - 9;
			PlaySuperMegaComboConsecutive(boucle);
		}
	}
	
	public void PlayDoubleCombo(int nbCombo){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		
		Debug.Log("PlayDoubleCombo " + nbCombo);
		
		// Same nine-step cycle and wrap-around above 9 as PlaySuperMegaComboConsecutive, using the
		// DoubleCombo clips.
		if(nbCombo == 1){
			DoubleCombo1.Play(1f);
		}else if(nbCombo == 2){
			DoubleCombo2.Play(1f);
		}else if(nbCombo == 3){
			DoubleCombo3.Play(1f);
		}else if(nbCombo == 4){
			DoubleCombo2.Play(1f);
		}else if(nbCombo == 5){
			DoubleCombo4.Play(1f);
		}else if(nbCombo == 6){
			DoubleCombo5.Play(1f);
		}else if(nbCombo == 7){
			DoubleCombo4.Play(1f);
		}else if(nbCombo == 8){
			DoubleCombo6.Play(1f);
		}else if(nbCombo == 9){
			DoubleCombo1.Play(1f);
		}else if(nbCombo > 9){
			int boucle = nbCombo - 9;
			PlayDoubleCombo(boucle);
		}
	}
	
	/// <summary>
	/// Time.time of the last ComboLine play; only this throttle, not the gate, sits after the log
	/// line, so the log prints on throttled calls too.
	/// </summary>
	float combolineTime;
	
	public void PlayLineCombo(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		Debug.Log("PlayLineCombo");
		if(Time.time - combolineTime > 0.2f){
			ComboLine.Play(1f);
			combolineTime = Time.time;
		}
	}

    public void PlayGemSelected()
    {
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
       GemSelected.Play(1f);
    }
	
	float lockSelectedTime;
	public void PlayLockSelected()
    {
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
	   // Repeated touches on locked pieces within 0.2 s give one sound.
	   if(Time.time - lockSelectedTime > 0.2f){
			ChaineSelected.Play(1f);
			lockSelectedTime = Time.time;
		}
    }

	float murSelectedTime;
    public void PlayMurSelected()
    {
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
       // Uses a 0.4 s window, twice that of PlayLockSelected, though both objects name the same
       // clip.
       if(Time.time - murSelectedTime > 0.4f){
		   MurSelected.Play(1f);
		   murSelectedTime = Time.time;
	   }
    }

    public void PlayItemSelected()
    {
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
        ItemSelected.Play(1f);
    }

    public void PlayMoveGem(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;

		// Pitch varies from 0.8 to 1.2.
		float pitch = 1 + UnityEngine.Random.Range(-.2f, .2f);
        GemMoved.Play(1f , pitch);
    }

    public void PlayMoveitem(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		
		// Pitch varies from 0.75 to 1.25.
		float pitch = 1 + UnityEngine.Random.Range(-.25f, .25f);
        ItemSwitched.Play(1f, pitch);
    }

    public void PlayMoveWind(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		
		// Narrowest pitch range here, 0.9 to 1.1, at 0.4 volume.
		float pitch = 1 + UnityEngine.Random.Range(-.1f, .1f);
        Movement.Play(0.4f, pitch);
    }

    public void PlayGemGravityDone(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
        // Plays GemFalled1 at pitch 1.5, as PlayGemFalled does for drops of 1 or 2, but without
        // its 0.4 s throttle.
        GemFalled1.Play(1f, 1.5f);
    }
    
    /// <summary>
    /// Measured in Time.realtimeSinceStartup, unlike the Time.time timers, so this window keeps
    /// running when Time.timeScale changes.
    /// </summary>
    float lastTimePlayedFalledGem = 0;

    public void PlayGemFalled(int dist){
    	if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
    	
    	float dif = Time.realtimeSinceStartup - lastTimePlayedFalledGem;
    	
    	// Calls within 0.4 s of the last played fall are dropped. Since the timestamp moves only
    	// when a sound plays, calls every 0.3 s play every second one: 0 plays, 0.3 drops, 0.6
    	// plays.
    	if(dif < 0.4f)
    		return;
    	
    	// Shorter drops get higher pitch: 1–2 at 1.5, 3–4 at 1.2, and any other distance,
    	// including 0 or negative, plays GemFalled3 with only a volume given.
    	if(dist == 1 || dist == 2){
			GemFalled1.Play(1f, 1.5f);
		}else if(dist == 3 || dist == 4){
			GemFalled2.Play(1f, 1.2f);
		}else{
			GemFalled3.Play(1f);
		}

       lastTimePlayedFalledGem = Time.realtimeSinceStartup;
    }

    public void PlayItemFalled(int dist){
    	if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		// If the matching object is already playing, control falls to the last branch, so a
		// distance of 1 while ItemFalled1 plays can start ItemFalled3; nothing plays only when
		// ItemFalled3 is busy too.
		if((dist == 1 || dist == 2) && !ItemFalled1.isPlaying){
			ItemFalled1.Play(1f);
		}else if((dist == 3 || dist == 4) && !ItemFalled2.isPlaying){
			ItemFalled2.Play(1f, .9f);
		}else{
			if(!ItemFalled3.isPlaying)ItemFalled3.Play(1f);
		}
    }
	
	/// <summary>
	/// The id check runs before the sound gate and reads GameManager.Instance.grid on every call,
	/// so one ice sound plays per grid update however many pieces break in it.
	/// </summary>
	float lastIceId = -1;
	public void PlayIce(){
		if(lastIceId == GameManager.Instance.grid.updateId)
			return;
		lastIceId = GameManager.Instance.grid.updateId;
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		IceBroken.Play(1f);
    }
	
	float chainBrokenTime;
    public void PlayLockBroken(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		if(Time.time - chainBrokenTime > 0.2f){
			chainBrokenTime = Time.time;
			ChaineBroken.Play(1f);
		}
    }

	/// <summary>
	/// Same per-grid-update check as PlayIce, also ahead of the sound gate.
	/// </summary>
	float lastTransid = -1;
	public void playTransformBroken(){
		if(lastTransid == GameManager.Instance.grid.updateId)
			return;
		lastTransid = GameManager.Instance.grid.updateId;
		
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		
		TransformedBroken.Play(0.5f);
	}

    /// <summary>
    /// Time.time of the last item catch sound, for a 0.2 s throttle.
    /// </summary>
    float itemcatchTime;
    public void PlayItemCatched(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
        if(Time.time - itemcatchTime > 0.2f){
			itemRecolted.Play(0.4f);
			itemcatchTime = Time.time;
		}
    }
	
	/// <summary>
	/// Time.time of the last BonusAvailable play, for a 0.2 s throttle.
	/// </summary>
	float spellAvailableTime;
    public void PlayPouvoirAvailable(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
        if(Time.time - spellAvailableTime > 0.2f){
			BonusAvailable.Play(1f);
			spellAvailableTime = Time.time;
		}
    }

    public void PlayExplosion(bool fromEnchanced = false){
		// Only calls flagged fromEnchanced are skipped while Explosion is playing; other calls
		// play it regardless. This check runs before the sound gate.
		if(fromEnchanced && Explosion.isPlaying)
			return;

		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;

		Explosion.Play(1f);
    }

    public void PlayCooldownUsed(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		// This loop plays at half volume and runs until StopCooldownUsed, which stops it whatever
		// the level's state or the sound setting.
		Cooldown.Play(0.5f, 1f, true);
    }
	
	/// <summary>
	/// Stops whatever the settings or game state, so a loop started earlier can always be ended.
	/// </summary>
	public void StopCooldownUsed(){
		Cooldown.Stop();
	}
    
	public void PlayRecoverBonus(){
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		fioleTemporelle.Play(1f);
    }
    
    public void PlayBombExplosion(){
		// Checks onGoodJob but not onGameOver, so this still plays once the game-over state is
		// set.
		if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob)
			return;
		BombeExplosion.Play(1f);
    }

	public void PlayMenuBack(){
		if(!Values.soundEnabled.val)
			return;
		MenuBack.Play(0.4f);
	}
	
    public void playBuyPouvoir(){
		if(!Values.soundEnabled.val)
			return;
		// A purchase sound already playing makes further calls do nothing.
		if(BuyPouvoir.isPlaying)
			return;
		BuyPouvoir.Play(0.5f);
    }
    
    public void PlayLevelSelected(){
		if(!Values.soundEnabled.val)
			return;
		
		MenuLevelChoice.Play(0.5f);
	}
    
    public void PlaySpellScroll(){
		if(!Values.soundEnabled.val)
			return;
		
		MenuScroll.Play(0.7f);
	}
    
    public void PlayPopupOpen(){
    	if(!Values.soundEnabled.val)
			return;
			
		// A second open request while MenuPop1 is still playing is dropped.
		if(MenuPop1.isPlaying)
			return;
		
		// GameManager.Instance is read only in the scene named "Game"; in other scenes the popup
		// sound plays after the sound and isPlaying checks alone.
		if(Application.loadedLevelName == "Game"){
			if(GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
				return;
		}
		
		MenuPop1.Play(0.3f);
	}
    
    public void PlayPopupClose(){
    	if(!Values.soundEnabled.val)
			return;
			
		if(MenuPop2.isPlaying)
			return;
		
		if(Application.loadedLevelName == "Game"){
			if(GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
				return;
		}
		
		MenuPop2.Play(0.3f);
	}
    
    public void PlayMenuClick(){
    	if(!Values.soundEnabled.val)
			return;
		
		MenuClick.Play(0.5f);
	}
    
    float squareexplotime;
    public void PlaySquareExplosion(){
    	if(!Values.soundEnabled.val || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return;
		
		// The early return uses <, so a call exactly 0.2 s after the last play still plays.
		if(Time.time - squareexplotime < 0.2f)
			return;
		squareexplotime = Time.time;
		Debug.Log("playSquareExplo");
		// Volume 3 is the highest passed anywhere in this class.
		squareExplosion.Play(3f);
	}
    
    public void PlayGameMusic(){
    	// Gated by the music setting, not the sound setting. Menu music is stopped first, and
    	// IngameLoop is not restarted if it already plays, so repeated calls keep the track
    	// running.
    	if(!Values.musicEnabled.val)
			return;

		StopMenuMusic();
    	
    	if(IngameLoop.isPlaying)
			return;

		IngameLoop.Play(.7f);
	}
    
    public void StopGameMusic(){
		// Ignores both settings, so game music can be stopped even after music is turned off.
		IngameLoop.Stop();
	}
	
	public void StartMenuMusic(){
    	// Mirror of PlayGameMusic: stops game music first and leaves MenuLoop running if it
    	// already plays.
    	if(!Values.musicEnabled.val)
			return;

		StopGameMusic();

    	if(MenuLoop.isPlaying)
			return;
		
		MenuLoop.Play(.4f);
	}
    
    public void StopMenuMusic(){
		MenuLoop.Stop();
	}
	
	public void PlayGameOverJingle(){
    	if(!Values.soundEnabled.val)
			return;
		GameOverJingle.Play(1f);
	}
    
    public void PlayGoodJobJingle(){
    	if(!Values.soundEnabled.val)
			return;
		GoodJobJingle.Play(1f);
	}

	public void PlayTicTac() {
		if(!Values.soundEnabled.val)
			return;
		// The isPlaying check keeps repeated calls from restarting the ticking loop; only the
		// sound setting is checked, not game state, and StopTicTac ends it.
		if(tictac.isPlaying)
			return;
		tictac.Play(0.3f,1f, true);
	}
	
	public void StopTicTac() {
		tictac.Stop();
	}

	public void PlayDailyReward(){
		if(!Values.soundEnabled.val)
			return;
		DailyReward.Play(1f);
	}
	
	public void PlayLevelLocked(){
		if(!Values.soundEnabled.val)
			return;
		LevelLocked.Play(1f);
	}

	public void PlayShortClick(){
		if(!Values.soundEnabled.val)
			return;
		ShotClick.Play(1f);
	}
	
}
