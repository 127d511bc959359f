// The game scene ("Game"): GameManager with every field it reads, the board (Grid, Factory and its piece prefabs), the HUD,
// the pause, good-job and game-over panels, the popups, the character, the effects and the scene's managers.
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

public static class GameScene
{
	/// <summary>
	/// Hands Build to Engine as the builder of the scene registered under Values.SCENE_GAME with
	/// the name "Game".
	/// </summary>
	public static void Register() { Engine.RegisterScene(Values.SCENE_GAME, "Game", Build); }

	/// <summary>
	/// Order matters: the label lists are created before Hud, GoodJob and GameOver append to them,
	/// and Managers receives the gold and life lists only after GoodJob and GameOver have filled
	/// them.
	/// </summary>
	static void Build()
	{
		// Panel, Continue and GoodJobVideo append to Show.Panels, so clearing it first leaves only
		// this build's groups in it.
		Show.Panels.Clear();
		Transform ui = MenuScenes.UIRoot();
		// Gemme.OnDrag and Grid.GetGemWithPosition map touches through Camera.main.
		ui.Find("Camera").gameObject.tag = "MainCamera";
		// GameManager is a root object with no parent, outside the UI root.
		GameManager gm = Add<GameManager>("GameManager", null);
		// Filled along the way and handed to Managers: gold gets one label each from GoodJob and
		// GameOver (2), and life one from GameOver (1).
		List<UILabel> gold = new List<UILabel>(), life = new List<UILabel>();
		// Each list ends with three labels, one each from the HUD, the good-job panel and the
		// game-over panel. A null list here would make Labelled throw.
		gm.scoreLabels = new List<UILabel>();
		gm.levelActLabel = new List<UILabel>();

		gm.LoadingPannel = Obj("LoadingPanel", ui);
		gm.boardGo = Obj("Board", ui);
		UISprite boardSprite = gm.boardGo.AddComponent<UISprite>();
		// The board is 700 square; Board offsets the Grid by -350 on x, half this width.
		boardSprite.width = boardSprite.height = 700;
		gm.boardBlue = Tween<TweenAlpha>(Add<UISprite>("BoardBlue", ui).gameObject).gameObject;
		gm.boardBluePart = Obj("BoardBluePart", ui);
		gm.grid = Board(ui, boardSprite);
		gm.gamePanel = Hud(ui, gm);
		gm.pausePanel = PausePanel(ui, gm);
		GoodJob(ui, gm, gold);
		GameOver(ui, gm, gold, life);
		gm.continuPopup = Continue(ui);
		gm.ggVidPopup = GoodJobVideo(ui);
		gm.tutoPopup = MenuScenes.Tuto(ui, gm.HideTuto);
		gm.levelCreate = Add<LevelCreator>("LevelCreator", null);
		// The replay's level preview: closing it starts the level, as Escape does (GameManager.Update).
		PanelLevelSelected preview = null;
		// preview must be assigned null first: C# rejects a lambda that reads an unassigned local.
		// The lambda reads preview only when it is called, after this assignment.
		preview = MenuScenes.LevelSelected(ui, () => preview.LaunchLevel(), gm.levelCreate);
		gm.levelSelectedPannel = preview.gameObject;
		gm.selectPouvoirPannel = MenuScenes.SpellSelector(ui).gameObject;
		gm.InAppPannel = MenuScenes.InApp(ui, gm.HideinApp).gameObject;
		gm.askRatePopup = MenuScenes.AskRate(ui).gameObject;
		gm.NoMoreLifePanel = MenuScenes.NoMoreLife(ui, gm.hidenoMoreLife).gameObject;
		gm.ClockEffect = Clock(ui, gm);
		gm.perso = Character(ui);
		// The bomb explosion is built active with a sprite animation, with no parent, and only the
		// resulting prefab's object is kept.
		gm.bombExplodePrefab = Prefab(Animated("BombExplode", null, true)).gameObject;
		AdsSprite ad = Add<UISprite>("AdsBanner", ui).gameObject.AddComponent<AdsSprite>();
		// The in-game banner uses the TOP position.
		ad.position = PluginProps.AdUserPos.TOP;
		gm.pubSprite = ad.gameObject;
		// The "Unused" holder is built inactive under the UI root.
		Fill(gm, Obj("Unused", ui, false).transform);

		// The game scene gives the manager an empty PubFaker list; the menu scenes give it one
		// banner.
		Managers(ui, gold, life).pubFakers = new List<PubFaker>();
		TutoManager tm = Add<TutoManager>("TutoManager", ui);
		// Both tutorial pointers start inactive under TutoManager.
		tm.tutoHand = Add<UISprite>("TutoHand", tm.transform, false);
		tm.tutoArrow = Add<UISprite>("TutoArrow", tm.transform, false);
		// Built last; every piece prefab shares the Explosion and burst objects created inside
		// Factory.
		Factory(Add<Factory>("Factory", null));
	}

	/// <summary>A panel of the scene (shown by `show` as a group), with the TweenAlpha GameManager fades it with.</summary>
	static GameObject Panel(string name, Transform ui, bool active)
	{
		// The game HUD is the only panel built active; pause, good-job and game-over start hidden.
		GameObject go = Obj(name, ui, active);
		Tween<TweenAlpha>(go);
		Show.Panels.Add(go);
		return go;
	}

	/// <summary>
	/// Returns the label and also records it in list; most callers keep only the list entry.
	/// </summary>
	static UILabel Labelled(string name, Transform t, List<UILabel> list)
	{
		UILabel l = Label(name, t);
		list.Add(l);
		return l;
	}

	/// <summary>The board: the Grid over the board sprite, with its smoke and frog prefabs.</summary>
	static Grid Board(Transform ui, UISprite board)
	{
		Grid g = Add<Grid>("Grid", ui);
		g.transform.localPosition = new Vector3(-350f, -400f, 0f);
		g.UIBoard = board;
		// The Grid reads a border of 20 around its cells.
		g.borderCell = 20f;
		g.smokePrefab = Prefab(Add<UISprite>("Smoke", null)).gameObject;
		Frog frog = Add<Frog>("Frog", null);
		frog.tag = "Frog";
		frog.frogSprite = frog.gameObject.AddComponent<UISprite>();
		Tween<TweenPosition>(frog.gameObject);
		// The frog is built parentless, with a TweenPosition, before it becomes the Grid's prefab.
		g.frogPrefab = Prefab(frog).gameObject;
		return g;
	}

	/// <summary>The HUD: pause, score, moves and time, mana and the three spell slots, the mission bars, the level label.</summary>
	static GameObject Hud(Transform ui, GameManager gm)
	{
		GameObject p = Panel("Game", ui, true);
		Transform t = p.transform;
		Button("btn_Pause", t, gm.Pause);
		gm.labelScore = Labelled("lbl_Score", t, gm.scoreLabels);
		gm.scoreBackground = Add<UISprite>("ScoreBackground", t);
		gm.MoveBg = Add<UISprite>("MoveBg", t, false);
		gm.timeBg = Add<UISprite>("TimeBg", t, false);
		gm.scoreBg = Add<UISprite>("ScoreBg", t, false);
		gm.moveLabel = Label("lbl_Moves", t);
		Tween<TweenScale>(gm.moveLabel.gameObject);
		gm.timerLabel = Label("lbl_Time", t);
		Tween<TweenScale>(gm.timerLabel.gameObject);
		// The level's clock runs on its label, in the HUD: it stops while the pause hides the HUD.
		gm.timer = gm.timerLabel.gameObject.AddComponent<Timer>();
		Labelled("lbl_Level", t, gm.levelActLabel);
		gm.manabar = Add<UIProgressBar>("ManaBar", t);
		gm.labelMana = Label("lbl_Mana", t);
		gm.gemBarTimer = Add<UIProgressBar>("GemTimerBar", t, false);
		// The gem timer lives on its bar, which starts inactive, so it is hidden with that bar.
		gm.gemTimer = gm.gemBarTimer.gameObject.AddComponent<Timer>();
		gm.pouvoirBackground = Obj("SpellBackground", t);
		gm.pouvoirs = new PouvoirView[3];
		for (int i = 0; i < 3; i++)
		{
			// Slots are named Spell1..Spell3; each has an icon that pulses in PingPong, a fill
			// sprite and two sparks.
			PouvoirView v = Add<PouvoirView>("Spell" + (i + 1), t);
			UISprite icon = Add<UISprite>("icon", v.transform);
			v.icon = icon.gameObject;
			v.tweenScale = Tween<TweenScale>(icon.gameObject);
			v.tweenScale.style = UITweener.Style.PingPong;
			v.sprite = Add<UISprite>("Fill", v.transform);
			v.aroundSpark = new[] { Add<UISprite>("Spark1", v.transform), Add<UISprite>("Spark2", v.transform) };
			// Fill runs after the fields above are set.
			gm.pouvoirs[i] = Fill(v);
			// v.particule is not assigned in this method, so hiding it has to come after Fill.
			v.particule.gameObject.SetActive(false);
		}
		// These three fields point at the same objects as the first three entries of gm.pouvoirs.
		gm.pouvoir1HUD = gm.pouvoirs[0].gameObject;
		gm.pouvoir2HUD = gm.pouvoirs[1].gameObject;
		gm.pouvoir3HUD = gm.pouvoirs[2].gameObject;
		gm.missionBarbg = Add<UISprite>("MissionBg", t);
		gm.missionBars = new MissionBar[6];
		for (int i = 0; i < 6; i++)
		{
			// "0" + (i + 1) gives MissionBar01 to MissionBar06.
			MissionBar b = Add<MissionBar>("MissionBar0" + (i + 1), t);
			b.label = Label("label", b.transform);
			b.gemSprite = Add<UISprite>("gem", b.transform);
			// When a bar's gem scale tween ends, the bar's EndBumpIt runs.
			EventDelegate.Add(Tween<TweenScale>(b.gemSprite.gameObject).onFinished, b.EndBumpIt);
			gm.missionBars[i] = Fill(b);
		}
		gm.spellEnergyBall = Obj("SpellEnergyBall", t);
		return p;
	}

	/// <summary>The pause panel: resume, sound, music and home.</summary>
	static GameObject PausePanel(Transform ui, GameManager gm)
	{
		GameObject p = Panel("Pause", ui, false);
		Transform t = p.transform;
		Button("btn_Resume", t, gm.UnPause);
		// Sound and music keep their buttons' UISprite rather than the button object.
		gm.sound = Button("btn_Sound", t, gm.Btn_Sound).GetComponent<UISprite>();
		gm.music = Button("btn_Music", t, gm.Btn_Music).GetComponent<UISprite>();
		Button("btn_Home", t, gm.GoHome);
		gm.pauseLeft = Obj("PauseLeft", t);
		gm.pauseRight = Obj("PauseRight", t);
		return p;
	}

	/// <summary>The good-job panel: its stars (press one to read what it asks), score, gold won, Next, Replay and Home.</summary>
	static void GoodJob(Transform ui, GameManager gm, List<UILabel> gold)
	{
		GameObject p = Panel("GoodJob", ui, false);
		Transform t = p.transform;
		gm.goodJobPanel = p;
		// The panel's BoxCollider2D is kept on GameManager as goodJobFilter.
		gm.goodJobFilter = p.AddComponent<BoxCollider2D>();
		UISprite[] stars = new UISprite[3];
		GameObject[] explains = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			UISprite s = Add<UISprite>("star" + (i + 1), t);
			UIEventTrigger tr = s.gameObject.AddComponent<UIEventTrigger>();
			// The lambda captures s, declared fresh each pass, so each star reports its own
			// object. Capturing i, the shared loop variable, would give 3 for every star.
			tr.onPress.Add(new EventDelegate(() => gm.StarPressed(s.gameObject)));
			tr.onRelease.Add(new EventDelegate(gm.StarRelease));
			stars[i] = s;
			// Each explanation is a child of its star, so it is hidden along with that star.
			explains[i] = Obj("star" + (i + 1) + "Explain", s.transform);
		}
		gm.star1 = stars[0]; gm.star2 = stars[1]; gm.star3 = stars[2];
		gm.star1Explain = explains[0]; gm.star2Explain = explains[1]; gm.star3Explain = explains[2];
		gm.starExplain = Obj("StarExplain", t, false);
		gm.starExplainLabel = Label("lbl_StarExplain", gm.starExplain.transform);
		Labelled("lbl_Score", t, gm.scoreLabels);
		Labelled("lbl_Level", t, gm.levelActLabel);
		Labelled("lbl_Gold", t, gold);
		gm.GoldGainLabel = Label("lbl_GoldGain", t);
		gm.GoldGainIcon = Obj("GoldGainIcon", t);
		gm.decorGoodJobTop1 = Decor("DecorTop1", t);
		gm.decorGoodJobTop2 = Decor("DecorTop2", t);
		gm.decorGoodJobBot1 = Decor("DecorBot1", t);
		gm.decorGoodJobBot2 = Decor("DecorBot2", t);
		gm.goodjobLeft = Obj("GoodJobLeft", t);
		gm.goodjobRight = Obj("GoodJobRight", t);
		Button("btn_Next", t, gm.NextLevel);
		Button("btn_Replay", t, gm.Replay);
		Button("btn_Home", t, gm.GoHome);
		// The previs holder sits under the UI root, not inside the panel, so hiding the panel does
		// not hide the title.
		gm.goodJobPrevis = Obj("GoodJobPrevis", ui);
		// Title returns the label's object, inactive, carrying scale and position tweens.
		gm.goodJobText = Title("GoodJobText", gm.goodJobPrevis.transform, "Good Job!");
	}

	/// <summary>The game-over panel: the goal recaps, score, Replay and Home.</summary>
	static void GameOver(Transform ui, GameManager gm, List<UILabel> gold, List<UILabel> life)
	{
		GameObject p = Panel("GameOver", ui, false);
		Transform t = p.transform;
		gm.gameOverPanel = p;
		gm.GameOverFilter = p.AddComponent<BoxCollider2D>();
		gm.missionGameOver = new List<MissionRecap>();
		// Recaps are named Mission01..Mission06, the same names the level preview uses.
		for (int i = 1; i <= 6; i++)
			gm.missionGameOver.Add(MenuScenes.Recap("Mission0" + i, t));
		Labelled("lbl_Score", t, gm.scoreLabels);
		Labelled("lbl_Level", t, gm.levelActLabel);
		Labelled("lbl_Gold", t, gold);
		Labelled("lbl_Life", t, life);
		gm.decorGameOverTop1 = Decor("DecorTop1", t);
		gm.decorGameOverTop2 = Decor("DecorTop2", t);
		gm.decorGameOverBot1 = Decor("DecorBot1", t);
		gm.decorGameOverBot2 = Decor("DecorBot2", t);
		Button("btn_Replay", t, gm.Replay);
		Button("btn_Home", t, gm.GoHome);
		gm.gameoverPrevis = Obj("GameOverPrevis", ui);
		gm.gameOverText = Title("GameOverText", gm.gameoverPrevis.transform, "Game Over");
		// The spiral is an inactive sprite directly under the UI root that fades with TweenAlpha.
		gm.gameOverspirale = Tween<TweenAlpha>(Add<UISprite>("GameOverSpiral", ui, false).gameObject).gameObject;
	}

	/// <summary>
	/// A decoration is a sprite that moves with TweenPosition; the two panels each get top and
	/// bottom pairs.
	/// </summary>
	static GameObject Decor(string name, Transform t) { return Tween<TweenPosition>(Add<UISprite>(name, t).gameObject).gameObject; }

	static GameObject Title(string name, Transform t, string text)
	{
		UILabel l = Label(name, t, text);
		l.gameObject.SetActive(false);
		Tween<TweenScale>(l.gameObject);
		Tween<TweenPosition>(l.gameObject);
		return l.gameObject;
	}

	/// <summary>The continue offer after a loss: Continue (a video or 200 gold) and Cancel.</summary>
	static ContinuePopup Continue(Transform ui)
	{
		// Not built with Panel, so the popup grows with TweenScale instead of fading, but it still
		// joins Show.Panels.
		GameObject go = Obj("ContinuePopup", ui, false);
		Tween<TweenScale>(go);
		Show.Panels.Add(go);
		ContinuePopup p = go.AddComponent<ContinuePopup>();
		GameObject ok = Button("btn_Continue", go.transform, p.OkClicked);
		p.labelContinue = Label("labelContinue", ok.transform);
		// The price label and both icons are children of the Continue button.
		p.labelPrice = Label("labelPrice", ok.transform, "200");
		p.coinIcon = Add<UISprite>("coinIcon", ok.transform);
		p.videoIcon = Add<UISprite>("videoIcon", ok.transform);
		Button("btn_Cancel", go.transform, p.CancelClicked);
		// Fill runs after the label and icon fields are assigned.
		return Fill(p);
	}

	/// <summary>The offer to double the good-job gold with a video: Watch and Cancel.</summary>
	static GoodJobVideoPopup GoodJobVideo(Transform ui)
	{
		GameObject go = Obj("GoodJobVideoPopup", ui, false);
		Tween<TweenScale>(go);
		Show.Panels.Add(go);
		GoodJobVideoPopup p = go.AddComponent<GoodJobVideoPopup>();
		p.labelWatch = Label("labelWatch", Button("btn_Watch", go.transform, p.WatchClicked).transform);
		Button("btn_Cancel", go.transform, p.CancelClicked);
		return Fill(p);
	}

	/// <summary>
	/// The time vial's clock: two rings that restart faster each turn; once the layers have faded the clock fades and
	/// GameManager ends the effect.
	/// </summary>
	static GameObject Clock(Transform ui, GameManager gm)
	{
		GameObject go = Obj("ClockEffect", ui, false);
		ClockEffect c = go.AddComponent<ClockEffect>();
		// The fade of the whole clock object calls RealStopClockEffect when it finishes.
		EventDelegate.Add(Tween<TweenAlpha>(go).onFinished, gm.RealStopClockEffect);
		c.rotate1 = Ring("Ring1", go.transform, c.Rotate1Done);
		c.rotate2 = Ring("Ring2", go.transform, c.Rotate2Done);
		c.filter = Tween<TweenAlpha>(Add<UISprite>("Filter", go.transform).gameObject).gameObject;
		c.circle = Tween<TweenAlpha>(Add<UITexture>("Circle", go.transform).gameObject).gameObject;
		c.innercircle = Add<UITexture>("InnerCircle", go.transform).gameObject;
		// The inner circle's fade calls StopClockEffect, a separate callback from the outer fade.
		EventDelegate.Add(Tween<TweenAlpha>(c.innercircle).onFinished, gm.StopClockEffect);
		return go;
	}

	/// <summary>
	/// Returns the ring's TweenRotation, whose end calls done; the ring's texture child fades on
	/// its own TweenAlpha.
	/// </summary>
	static TweenRotation Ring(string name, Transform t, EventDelegate.Callback done)
	{
		GameObject go = Obj(name, t);
		TweenRotation r = Tween<TweenRotation>(go);
		EventDelegate.Add(r.onFinished, done);
		Tween<TweenAlpha>(Add<UITexture>("Texture", go.transform).gameObject);
		return r;
	}

	/// <summary>The character with its Animator, energy balls and explosion.</summary>
	static GameObject Character(Transform ui)
	{
		CharAnim c = Add<CharAnim>("Character", ui);
		// The Animator is added with no controller assigned here.
		c.gameObject.AddComponent<Animator>();
		c.energyBall = Add<UISprite>("EnergyBall", c.transform, false).gameObject;
		c.energyBall.AddComponent<UISpriteAnimationCustom>();
		c.secondEnergyBall = Add<UISprite>("SecondEnergyBall", c.transform, false).gameObject;
		c.secondEnergyBall.AddComponent<UISpriteAnimationCustom>();
		c.explosion = Add<UISprite>("Explosion", c.transform, false).gameObject;
		// The explosion uses UISpriteAnimation; both energy balls use UISpriteAnimationCustom. All
		// three start inactive.
		c.explosion.AddComponent<UISpriteAnimation>();
		return c.gameObject;
	}

	/// <summary>Factory with one prefab per piece; every piece shares the explosion and burst prefabs.</summary>
	static void Factory(Factory f)
	{
		Explosion explo = Add<Explosion>("Explosion", null);
		explo.Bomb = Animated("Bomb", explo.transform, true);
		// Bomb starts active, SquareBomb inactive; the four lasers are inactive too.
		explo.squareBomb = Animated("SquareBomb", explo.transform, false);
		explo.laserTop = Laser("LaserTop", explo.transform);
		explo.laserBot = Laser("LaserBot", explo.transform);
		explo.laserLeft = Laser("LaserLeft", explo.transform);
		explo.laserRight = Laser("LaserRight", explo.transform);
		Prefab(Fill(explo));
		GameObject[] bursts = new GameObject[7];
		// Order matters: indexes 0–4 become the colour bursts, 5 exploColorPrefab, and 6 both
		// RainbowExplo and RainbowFlame.
		string[] names = { "BlueBurst", "CyanBurst", "GreenBurst", "OrangeBurst", "PinkBurst", "ColorBurst", "RainbowExplo" };
		for (int i = 0; i < bursts.Length; i++)
			bursts[i] = Prefab(Add<ParticleSystem>(names[i], null)).gameObject;

		// Each call builds a new piece: sprite, collider, position, scale, rotation and colour
		// tweens, a hidden enhance sprite, and horizontal, vertical and square effects made of
		// hidden scale rays. Only the Explosion and bursts are shared.
		T Piece<T>(string name) where T : Gemme
		{
			GameObject go = Obj(name, null);
			go.AddComponent<UISprite>();
			go.AddComponent<BoxCollider>();
			Tween<TweenPosition>(go);
			Tween<TweenScale>(go);
			Tween<TweenRotation>(go);
			Tween<TweenColor>(go);
			T p = go.AddComponent<T>();
			p.enhanceSprite = Add<UISprite>("EnhanceSprite", go.transform, false);
			HorizontalEffect h = Add<HorizontalEffect>("HorizontalEffect", go.transform);
			h.tr1 = Ray("Ray1", h.transform);
			h.tr2 = Ray("Ray2", h.transform);
			p.horizontalEffect = h;
			VerticalEffect v = Add<VerticalEffect>("VerticalEffect", go.transform);
			v.tr1 = Ray("Ray1", v.transform);
			v.tr2 = Ray("Ray2", v.transform);
			p.verticalEffect = v;
			SquareEffect s = Add<SquareEffect>("SquareEffect", go.transform);
			// The square effect's two rings are built with Ray, as scaled hidden sprites.
			s.tss = new List<TweenScale> { Ray("Ring1", s.transform), Ray("Ring2", s.transform) };
			p.SquareEffect = s;
			// Both explosion fields point at the same Explosion object built above.
			p.ExplosionPrefab = p.SquareExplosion = explo.gameObject;
			p.blue = bursts[0]; p.cyan = bursts[1]; p.green = bursts[2]; p.orange = bursts[3]; p.pink = bursts[4];
			p.exploColorPrefab = bursts[5];
			p.RainbowExplo = p.RainbowFlame = bursts[6];
			return p;
		}

		f.Gemme = Prefab(Piece<Gemme>("Gemme")).gameObject;
		f.Mur = Prefab(Piece<CaseMur>("Mur")).gameObject;
		f.Princess = Prefab(Piece<Princess>("Princess")).gameObject;
		// The bomb gets its timer label and a hidden rotating sprite before Prefab is called on
		// it.
		Bomb bomb = Piece<Bomb>("Bomb");
		bomb.timerLabel = Label("timerLabel", bomb.transform);
		bomb.bombRotation = Add<UISprite>("BombRotation", bomb.transform, false).gameObject;
		Tween<TweenRotation>(bomb.bombRotation);
		Tween<TweenScale>(bomb.bombRotation);
		f.Bomb = Prefab(bomb).gameObject;
		f.Chest = Prefab(Piece<Chest>("Chest")).gameObject;
		f.Key = Prefab(Piece<Key>("Key")).gameObject;
		f.Thief = Prefab(Piece<Thief>("Thief")).gameObject;
		// Jelly and Transformer are built without Piece, so they have only a sprite (and Jelly a
		// label): no collider, tweens or effects.
		Jelly jelly = Add<Jelly>("Jelly", null);
		jelly.gameObject.AddComponent<UISprite>();
		jelly.jellyLabel = Label("jellyLabel", jelly.transform);
		f.Jelly = Prefab(jelly).gameObject;
		Transformer tr = Add<Transformer>("Transformer", null);
		tr.gameObject.AddComponent<UISprite>();
		f.Transformer = Prefab(tr).gameObject;
	}

	static UISprite Animated(string name, Transform t, bool active)
	{
		UISprite s = Add<UISprite>(name, t, active);
		s.gameObject.AddComponent<UISpriteAnimation>();
		return s;
	}

	static UISprite Laser(string name, Transform t)
	{
		// Lasers start inactive and animate height, colour and scale.
		UISprite s = Add<UISprite>(name, t, false);
		Tween<TweenHeight>(s.gameObject);
		Tween<TweenColor>(s.gameObject);
		Tween<TweenScale>(s.gameObject);
		return s;
	}

	/// <summary>
	/// An inactive sprite with a TweenScale; used for both the straight rays and the square rings.
	/// </summary>
	static TweenScale Ray(string name, Transform t) { return Tween<TweenScale>(Add<UISprite>(name, t, false).gameObject); }
}
