// The menu scenes ("Menu Home", "Menu Selector", "Menu Shop") and "Loading", built as the game's scenes hold them,
// and the objects that live across scenes, held by scene 0. Every button runs the handler its name implies.
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

public static class MenuScenes
{
	static List<UILabel> gold, life;

	public static void Register()
	{
		Engine.RegisterScene(Values.SCENE_MENU, "Menu Home", () => { Persistent(); Menu(); });
		Engine.RegisterScene(Values.SCENE_MENU_SELECTOR, "Menu Selector", Menu);
		Engine.RegisterScene(Values.SCENE_MENU_SHOP, "Menu Shop", Menu);
		Engine.RegisterScene(Values.SCENE_LOADING, "Loading", () => Add<Loading>("Loading", null));
	}

	/// <summary>
	/// The singletons that outlive their scene. Scene 0 holds them each time it loads, and a copy that finds its
	/// singleton taken removes itself. PluginScript, SoundManager, CloudManager and FacebookPlugin keep themselves; SoundBank
	/// rides on SoundManager's object; the others are kept here, as a scene's DontDestroyOnLoad holder would.
	/// </summary>
	public static void Persistent()
	{
		PluginScript ps = Add<PluginScript>("Plugin", null);
		ps.inAppAndroid = ps.tracker = ps.gameCenter = ps.pub = ps.interstitiel = ps.cloud = ps.mmusiaEnabled = true;
		ps.packageName = ps.idApp = "com.renrivan.game.magicmatch3";
		ps.versionCode = "1";
		ps.eventHandler = "MyEventHandler";
		ps.interstitielAndroid = "YOUR_INTERSTITIAL_ID";
		foreach (string id in new[] { "1500golds", "4000golds", "10000golds", "25000golds", "100000golds", "manaboost", "goldboost", "lifeboost" })
			ps.listInApp.Add(new PluginProps.InApp { identifier = ps.packageName + "." + id });
		// Ad view 0: the banner (PubFaker keeps its place, showPub(0)); 1: the square of the quit panel (showPub(1)).
		foreach (var ad in new[] { ("YOUR_BANNER_ID", PluginProps.AdUserPos.TOP), ("YOUR_SQUARE_ID", PluginProps.AdUserPos.CENTER) })
			ps.listAds.Add(new PluginProps.AdConfig { identifierAndroid = ad.Item1, identifierOnSmallTabletAndroid = ad.Item1, identifierOnTabletAndroid = ad.Item1, position = ad.Item2 });
		foreach (string a in new[] { "ComboBeginner", "ComboRookie", "ComboVeteran", "ComboExpert", "ComboMaster", "Apprentice", "Rookie", "Sorcerer", "Magician", "MasterSorcerer",
			"100gems", "500gems", "1000gems", "2000gems", "5000gems", "10000gems", "Powerful", "Maximumpower", "Mightypower", "100stars", "300stars", "600stars", "Share", "Social", "MoreGames" })
			ps.listAchievements.Add(new PluginProps.Achievement { idIOS = "com.renrivan.game.MagicMatch3." + a, idAndroid = "com.renrivan.game.MagicMatch3." + a });
		ps.listLeaderboards.Add(new PluginProps.Leaderboard { idIOS = "YOUR_LEADERBOARD_ID", idAndroid = "YOUR_LEADERBOARD_ID" });
		Add<SoundManager>("SoundManager", null).gameObject.AddComponent<SoundBank>();
		Add<CloudManager>("CloudManager", null);
		Add<FacebookPlugin>("FacebookPlugin", null);
		Object.DontDestroyOnLoad(Add<FacebookManager>("FacebookManager", null).gameObject);
		Object.DontDestroyOnLoad(Add<AchievmentManager>("AchievmentManager", null).gameObject);
		Object.DontDestroyOnLoad(Add<Request>("Request", null).gameObject);
	}

	/// <summary>
	/// A menu scene: MenuManager with every stage it shows, the scene's managers and the UI. The three menu scenes hold
	/// the same objects; MenuManager.Start opens the stage that belongs to the loaded scene.
	/// </summary>
	static void Menu()
	{
		gold = new List<UILabel>();
		life = new List<UILabel>();
		Transform ui = UIRoot();
		MenuManager mm = Add<MenuManager>("MenuManager", null);
		EventDelegate.Callback back = mm.Btn_Back_Pressed;

		mm.panelHome = Home(ui, mm);
		mm.panelAventure = Map(ui, mm);
		mm.panelShop = Shop(ui, mm);
		mm.panelLevelSelected = LevelSelected(ui, back, Add<LevelCreator>("LevelCreator", null));
		mm.panelSelectPouvoir = SpellSelector(ui);
		mm.panelInApp = InApp(ui, back);
		mm.panelNoLife = NoMoreLife(ui, back);
		mm.panelSettings = SettingsPanel(ui, mm);
		mm.panelQuit = Quit(ui);
		mm.panelPlay = Panel<PlayPanel>("Play", ui, false);
		mm.panelMulti = Panel<MutliPanel>("Multi", ui, false);
		mm.panelGPGS = GameCenter(ui, back);
		mm.panelFacebookLogin = FacebookLogin(ui, back);
		mm.panelLifeCollector = LifeCollector(ui, back);
		mm.panelInviteFriends = InviteFriends(ui, back);
		PopupInviteReward reward = Panel<PopupInviteReward>("InviteReward", ui);
		Button("btn_Send", reward.transform, reward.Btn_Send_Clicked);
		Button("btn_Close", reward.transform, back);
		mm.panelInviteReward = reward;
		PopupCollectReward collect = Fill(Panel<PopupCollectReward>("CollectReward", ui));
		Button("btn_Ok", collect.transform, back);
		mm.panelCollectReward = collect;
		DailyRewardManager daily = Add<DailyRewardManager>("DailyRewardManager", null);
		mm.panelDailyReward = Daily(ui, daily);
		mm.panelTutoPopup = Tuto(ui, back);
		mm.panelAskRate = AskRate(ui);
		mm.levelPointA = new Texture2D(70, 70) { name = "levelPointA" };
		mm.levelPointB = new Texture2D(50, 50) { name = "levelPointB" };
		mm.SpeffBuyEffectPrefab = Prefab(Add<UISprite>("SpellBuyEffect", null)).gameObject;

		InAppManager im = Managers(ui, gold, life);
		UISprite banner = Add<UISprite>("PubFaker", ui);
		PubFaker pub = banner.gameObject.AddComponent<PubFaker>();
		pub.Main = banner;
		im.pubFakers = new List<PubFaker> { Fill(pub) };
		FontReplace font = Add<FontReplace>("FontReplace", null);
		font.ReplaceForGrec = font.ReplaceForRusse = font.ReplaceForVietnam = true;
		Fill(font);
		AppOfTheDay(mm.panelHome.transform);
	}

	/// <summary>The NGUI root with its camera (the map scrolls it).</summary>
	public static Transform UIRoot()
	{
		GameObject root = Obj("UI Root", null);
		root.AddComponent<UIRoot>().manualHeight = 1280;
		GameObject cam = Obj("Camera", root.transform);
		cam.AddComponent<Camera>();
		cam.AddComponent<UICamera>();
		return root.transform;
	}

	/// <summary>A stage, inactive until shown; popups that grow in carry their stopped TweenScale.</summary>
	public static T Panel<T>(string name, Transform ui, bool scaleTween = true) where T : Stage
	{
		GameObject go = Obj(name, ui, false);
		if (scaleTween) Tween<TweenScale>(go);
		return go.AddComponent<T>();
	}

	static void Hud(Transform t, MenuManager mm, bool lives)
	{
		gold.Add(Label("lbl_Gold", t));
		Button("btn_InApp", t, mm.Btn_InApp_Pressed);
		if (lives) life.Add(Label("lbl_Life", t));
	}

	static HomePanel Home(Transform ui, MenuManager mm)
	{
		HomePanel p = Panel<HomePanel>("Home", ui, false);
		Transform t = p.transform;
		Hud(t, mm, true);
		Button("btn_Play", t, p.Play_Clicked);
		Button("btn_Settings", t, mm.Btn_Settings);
		mm.gpgsSprite = Button("btn_GameCenter", t, mm.GameCenter).GetComponent<UISprite>();
		Button("btn_Share", t, mm.Btn_Share);
		Button("btn_FacebookPage", t, mm.Btn_Facebook);
		Button("btn_NewsLetter", t, mm.Btn_NewsLetter);
		Button("btn_MoreGames", t, mm.Btn_MoreGame);
		Button("btn_OtherGames", t, mm.Btn_OtherGame);
		return p;
	}

	/// <summary>
	/// The level map: the HUD stage, and the scroll container (ScrollViewEx on the map's drag collider) holding the
	/// level buttons in zones, the spline through them and the player's avatar. The view collider that the zones
	/// test against spans the whole map, since the start has no scroll command: every level button stays reachable.
	/// </summary>
	static AdventureSelector Map(Transform ui, MenuManager mm)
	{
		const int step = 150, perZone = 20;
		AdventureSelector p = Panel<AdventureSelector>("Aventure", ui, false);
		Transform t = p.transform;
		Hud(t, mm, true);
		Button("btn_Life", t, p.Life_Btn_Clicked);
		Button("btn_AddLife", t, mm.Btn_NoMore_Life);
		Button("btn_Shop", t, mm.Btn_Shop_Pressed);
		Button("btn_Back", t, mm.Btn_Back_Pressed);
		mm.AdventureFilter = Obj("AdventureFilter", t, false);

		BoxCollider2D view = Add<BoxCollider2D>("ViewCollider", ui, false);
		view.size = new Vector2(4000f, 200000f);
		p.targetCollider = view.gameObject;
		GameObject scroll = Obj("ScrollContainer", ui, false);
		p.ScrollContainer = scroll;
		scroll.AddComponent<BoxCollider2D>().size = new Vector2(720f, 1280f);
		ScrollViewEx sv = scroll.AddComponent<ScrollViewEx>();
		sv.BottomBg = Add<GUI_Texture>("BottomBg", scroll.transform).gameObject;
		sv.TopBg = Add<GUI_Texture>("TopBg", scroll.transform).gameObject;
		Fill(sv);
		Add<BoxCollider>("Foreground", scroll.transform);

		Transform map = Obj("Map", scroll.transform).transform;
		p.selectorContainerTransform = map;
		TestSpline ts = Add<TestSpline>("SplineManager", map);
		p.splineManager = ts;
		ts.spline = Add<RageSpline>("Spline", map);
		ts.zones = new List<GameObject>();
		int n = Values.MaxNumberOfLevel;
		SplinePoint[] points = new SplinePoint[n];
		for (int lvl = 1; lvl <= n; lvl++)
		{
			int k = (lvl - 1) % perZone;
			if (k == 0)
			{
				GameObject zone = Obj("Zone" + (ts.zones.Count + 1), map);
				zone.transform.localPosition = new Vector3(0f, (lvl - 1) * step, 0f);
				BoxCollider2D zc = zone.AddComponent<BoxCollider2D>();
				zc.size = new Vector2(720f, perZone * step);
				zc.offset = new Vector2(0f, perZone * step / 2f);
				zone.AddComponent<LevelSelectorZone>().Target = view;
				ts.zones.Add(zone);
			}
			Transform z = ts.zones[ts.zones.Count - 1].transform;
			GameObject b = Button("btn_lvl" + lvl, z, p.OnLevelClicked);
			b.transform.localPosition = new Vector3(lvl % 2 == 0 ? 150f : -150f, k * step, 0f);
			LevelButton lb = b.AddComponent<LevelButton>();
			lb.LevelNumber = lvl;
			Fill(lb);
			points[lvl - 1] = new SplinePoint(b.transform.localPosition + z.localPosition);
			if (lvl == 1) ts.lvl1 = b;
		}
		ts.spline.spline.points = points;
		p.player = Fill(Add<PlayerLevel>("Player", map));
		ts.prefabPerso = p.player.gameObject;
		p.prefabPlayerLevel = Prefab(Fill(Add<PlayerLevel>("FriendLevel", null))).gameObject;
		return p;
	}

	/// <summary>
	/// The spell shop: the six spells' cards (in pouvoirType order, icons Magic_01..06) on the carousel slots around the
	/// selected one, sharing the explanation, upgrade and buy button (with its price label) that the selected card fills.
	/// </summary>
	static ShopPanel Shop(Transform ui, MenuManager mm)
	{
		ShopPanel p = Panel<ShopPanel>("Shop", ui, false);
		Transform t = p.transform;
		p.gameObject.AddComponent<UIPanel>();
		Tween<TweenAlpha>(p.gameObject);
		Hud(t, mm, false);
		GameObject buy = Button("btn_Buy", t, mm.Btn_Shop_Buy_Button_Clicked);
		p.labelPrice = Label("lbl_Price", buy.transform);
		UILabel explain = Label("lbl_Explanation", t), upgrade = Label("lbl_Upgrade", t);
		GlobalEnums.shopPosition[] slots = { GlobalEnums.shopPosition.Selected, GlobalEnums.shopPosition.SecondRight, GlobalEnums.shopPosition.ThirdRight,
			GlobalEnums.shopPosition.HideRight, GlobalEnums.shopPosition.ThirdLeft, GlobalEnums.shopPosition.SecondLeft };
		p.allSpells = new List<ShopSpellItem>();
		for (int i = 0; i < 6; i++)
		{
			GameObject card = Obj("Spell_" + (GlobalEnums.pouvoirType)(i + 1), t);
			card.AddComponent<UISprite>();
			Tween<TweenPosition>(card);
			Tween<TweenScale>(card);
			ShopSpellItem s = card.AddComponent<ShopSpellItem>();
			s.pType = (GlobalEnums.pouvoirType)(i + 1);
			s.shPosition = slots[i];
			s.ExplanationLabel = explain;
			s.UpgradeLabel = upgrade;
			s.BuyButton = buy;
			s.BuyButtonPriceLabel = p.labelPrice;
			Fill(s);
			s.spellIcon.spriteName = "Magic_0" + (i + 1);
			foreach (UIWidget w in new UIWidget[] { s.spellIcon, s.roundAlpha, s.decorLeft, s.decorRight, s.StarIcon })
				Tween<TweenColor>(w.gameObject);
			Tween<TweenScale>(s.StarLabel.gameObject);
			p.allSpells.Add(s);
		}
		Button("btn_Left", t, p.Btn_Left_Clicked);
		Button("btn_Right", t, p.Btn_Right_Clicked);
		Button("btn_Back", t, mm.Btn_Back_Pressed);
		mm.ShopFilter = Obj("ShopFilter", t, false);
		return p;
	}

	/// <summary>The level preview (also held by the game scene, with its own close handler and level source).</summary>
	public static PanelLevelSelected LevelSelected(Transform ui, EventDelegate.Callback close, LevelCreator levels)
	{
		PanelLevelSelected p = Panel<PanelLevelSelected>("LevelSelected", ui);
		Transform t = p.transform;
		p.pouvoir1 = Button("btn_PouvoirSelected1", t, p.OnPouvoirClicked).GetComponent<UISprite>();
		p.pouvoir2 = Button("btn_PouvoirSelected2", t, p.OnPouvoirClicked).GetComponent<UISprite>();
		p.pouvoir3 = Button("btn_PouvoirSelected3", t, p.OnPouvoirClicked).GetComponent<UISprite>();
		p.missionRecap = new List<MissionRecap>();
		for (int i = 1; i <= 6; i++)
			p.missionRecap.Add(Recap("Mission0" + i, t));
		p.lvlCreate = levels;
		Button("btn_PlayLevel", t, p.LaunchLevel);
		Button("btn_Close", t, close);
		return Fill(p);
	}

	/// <summary>A goal recap: its gem sprite and the "missionLabel" child that the conditions look up.</summary>
	public static MissionRecap Recap(string name, Transform parent)
	{
		MissionRecap r = Add<MissionRecap>(name, parent);
		r.label = Label("missionLabel", r.transform);
		return Fill(r);
	}

	/// <summary>The spell selector: btn_Spell1..6 (found by name) with their Selected markers, the slot sprites and Done.</summary>
	public static PouvoirSelector SpellSelector(Transform ui)
	{
		PouvoirSelector p = Panel<PouvoirSelector>("SelectPouvoir", ui, false);
		for (int i = 1; i <= 6; i++)
			Button("btn_Spell" + i, p.transform, p.SpellClicked).GetComponent<UISprite>().spriteName = "Magic_0" + i;
		p.DoneBtn = Button("btn_Done", p.transform, p.Btn_Done_Pressed);
		return Fill(p);
	}

	/// <summary>The in-app shop: one row per item, in the order of PluginScript.listInApp, then restore and close.</summary>
	public static InAppPanel InApp(Transform ui, EventDelegate.Callback close)
	{
		InAppPanel p = Panel<InAppPanel>("InApp", ui);
		p.items = new List<GameObject>();
		foreach (GlobalEnums.InAppItemType type in System.Enum.GetValues(typeof(GlobalEnums.InAppItemType)))
		{
			InAppItem it = Add<InAppItem>("InApp_" + type, p.transform);
			it.transform.localPosition = new Vector3(0f, 315f - 90f * p.items.Count, 0f);
			it.ItemType = type;
			Fill(it);
			Button("btn_Buy_" + type, it.transform, it.Btn_Buy_Clicked);
			p.items.Add(it.gameObject);
		}
		Button("btn_Restore", p.transform, () => InAppManager.Instance.RestorePurchase());
		Button("btn_Close", p.transform, close);
		return p;
	}

	public static NoMoreLifePanel NoMoreLife(Transform ui, EventDelegate.Callback close)
	{
		NoMoreLifePanel p = Fill(Panel<NoMoreLifePanel>("NoMoreLife", ui));
		p.PriceLabel.text = "300";
		Button("btn_Refill", p.transform, p.RefillWithGold);
		Button("btn_AskFriends", p.transform, p.AskFriends);
		Button("btn_Close", p.transform, close);
		return p;
	}

	static Settings SettingsPanel(Transform ui, MenuManager mm)
	{
		Settings p = Panel<Settings>("Settings", ui, false);
		Transform t = p.transform;
		p.sound = Button("btn_Sound", t, p.Btn_Sound).GetComponent<UISprite>();
		p.music = Button("btn_Music", t, p.Btn_Music).GetComponent<UISprite>();
		p.btn_Facebook = Button("btn_Facebook", t, p.Btn_Logout_Clicked);
		Button("btn_PrivacyPolicy", t, mm.Btn_PrivacyPolicy);
		Button("btn_Back", t, mm.Btn_Back_Pressed);
		return p;
	}

	/// <summary>The quit confirmation, with the square ad's place.</summary>
	static QuitPanel Quit(Transform ui)
	{
		QuitPanel p = Panel<QuitPanel>("Quit", ui, false);
		Button("btn_Quit_Yes", p.transform, p.Btn_Quit_Yes_Pressed);
		Button("btn_Quit_No", p.transform, p.Btn_Quit_No_Pressed);
		AdsSprite ad = Add<UISprite>("AdsSquare", p.transform).gameObject.AddComponent<AdsSprite>();
		ad.square = true;
		ad.position = PluginProps.AdUserPos.CENTER;
		return p;
	}

	static GameCenterPopup GameCenter(Transform ui, EventDelegate.Callback close)
	{
		GameCenterPopup p = Panel<GameCenterPopup>("GPGS", ui);
		Transform t = p.transform;
		p.Btn_Login = Button("btn_GPGSLogin", t, p.Login);
		p.lbl_Login = Label("lbl_Login", p.Btn_Login.transform);
		p.Btn_Achievment = Button("btn_Achievements", t, p.Achievments);
		p.lbl_Achievment = Label("lbl_Achievment", p.Btn_Achievment.transform);
		p.Btn_Leaderboard = Button("btn_Leaderboards", t, p.Leaderboard);
		p.lbl_Leaderboard = Label("lbl_Leaderboard", p.Btn_Leaderboard.transform);
		Button("btn_Close", t, close);
		return p;
	}

	static FacebookPopup FacebookLogin(Transform ui, EventDelegate.Callback close)
	{
		FacebookPopup p = Panel<FacebookPopup>("FacebookLogin", ui);
		p.Btn_Login = Button("btn_FacebookLogin", p.transform, p.Btn_Login_Clicked);
		Button("btn_Close", p.transform, close);
		return p;
	}

	/// <summary>The friends' lives list, with its row prefab (a row's button targets the row, so copies call their own row).</summary>
	static LifeCollectorPopup LifeCollector(Transform ui, EventDelegate.Callback close)
	{
		LifeCollectorPopup p = Panel<LifeCollectorPopup>("LifeCollector", ui);
		p.ParentTransform = Obj("Items", p.transform).transform;
		p.emptyLabel = Label("lbl_Empty", p.transform, "No lives to collect or send.").gameObject;
		LifeCollectorItem row = Add<LifeCollectorItem>("LifeCollectorItem", null);
		GameObject b = Button("btn_Collect", row.transform, new EventDelegate(row, "CollectorItemClicked"));
		row.button = b.GetComponent<UIButton>();
		row.buttonSprite = b.GetComponent<UISprite>();
		row.labelBtn = Label("labelBtn", b.transform);
		p.CollectorItemPrefab = Prefab(Fill(row)).gameObject;
		Button("btn_Close", p.transform, close);
		return p;
	}

	static PopupInviteForGold InviteFriends(Transform ui, EventDelegate.Callback close)
	{
		PopupInviteForGold p = Panel<PopupInviteForGold>("InviteFriends", ui);
		p.btn_label = Label("btn_label", Button("btn_Invite", p.transform, p.Invite_Btn_Clicked).transform, TextManager.translate["Invite"]);
		Button("btn_Close", p.transform, close);
		return Fill(p);
	}

	/// <summary>The daily reward popup; its strip, title and button label are DailyRewardManager's fields.</summary>
	static Popupdaily Daily(Transform ui, DailyRewardManager daily)
	{
		Popupdaily p = Panel<Popupdaily>("DailyReward", ui);
		Button("btn_Accept", p.transform, () => DailyRewardManager.Instance.AcceptReward());
		Fill(daily, p.transform);
		return p;
	}

	public static PopupTuto Tuto(Transform ui, EventDelegate.Callback close)
	{
		PopupTuto p = Panel<PopupTuto>("TutoPopup", ui);
		Obj("Filter", p.transform, false);
		Button("btn_TutoOk", p.transform, close);
		return Fill(p);
	}

	public static Ask4Rate AskRate(Transform ui)
	{
		Ask4Rate p = Panel<Ask4Rate>("Ask4Rate", ui);
		p.CheckGameObject = Button("btn_Check", p.transform, p.CheckBoxClicked);
		p.CheckSprite = Obj("CheckSprite", p.CheckGameObject.transform, false);
		Button("btn_Yes", p.transform, p.YesClicked);
		Button("btn_No", p.transform, p.NoClicked);
		return Fill(p);
	}

	/// <summary>The app of the day (the component MyEventHandler finds) and its icon on Home, which opens the promo on a click.</summary>
	static void AppOfTheDay(Transform home)
	{
		Add<AppOfTheDayU5>("AppOfTheDay", null).icons = new[] { Add<UITexture>("AppOfTheDayIcon", home).gameObject.AddComponent<AppOfTheDayTexture>() };
	}
}
