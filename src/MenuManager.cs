/*
 * MenuManager is a scene-wide singleton that drives menu navigation across the "Menu Home", "Menu
 * Selector" and "Menu Shop" scenes. Show maps an enumMenuStage to one Stage panel. If that panel
 * lives in another scene, Show loads the loading scene instead. A 0.6-second lock (canShow) drops
 * transitions requested too soon, and the one-shot bypassCanShowForTuto lets a chained popup
 * through. Btn_Back_Pressed sends each stage to its parent, using origins that Show or the buttons
 * record (inAppCameFrom, stageBeforeReward, stageBeforeTuto). FacebookPlugin callbacks chain login
 * details, friend scores and app requests into reward popups, and stepTuto with the filter objects
 * runs a spell tutorial across the Selector and Shop scenes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using AndroidPlugin;

public class MenuManager : MonoBehaviour {
	
	/// <summary>
	/// Each value except None has a case in Show that picks its panel; None falls to Show's default
	/// and displays panelHome.
	/// </summary>
	public enum enumMenuStage{
		None,
		Home,
		Quit,
		Play,
		Multi,
		Aventure,
		Shop,
		InApp,
		NoMoreLife,
		LevelSelected,
		SelectPouvoir,
		Settings,
		GPGS,
		FacebookLogin,
		LifeCollector,
		InviteFriends,
		InviteReward,
		CollectReward,
		DailyReward,
		TutoPopup,
		Ask4Rate,
	};
	
	/// <summary>
	/// Assigned in Awake; a second MenuManager that finds a live instance destroys itself.
	/// </summary>
	private static MenuManager instance;
	
	public static MenuManager Instance{get{return instance;}}
	
	
	
	[SerializeField] public Stage panelHome;
	/// <summary>
	/// One panel per stage, picked in Show; only the panels of stages reachable in the loaded scene
	/// need to be assigned.
	/// </summary>
	public Stage panelQuit,panelPlay, panelMulti, panelAventure, panelShop, panelInApp, panelNoLife, panelLevelSelected, panelSelectPouvoir, panelSettings, panelGPGS, panelFacebookLogin, panelLifeCollector, panelInviteFriends, panelInviteReward, panelCollectReward, panelDailyReward, panelTutoPopup,panelAskRate;
	
	public List<UILabel> lifeLabels;
	public List<UILabel> goldLabels;
	
	public GameObject AdventureFilter;
	public GameObject ShopFilter;
	
	
	/// <summary>
	/// Seed state for getRand; InitRand restores these starting values before each bounded draw.
	/// </summary>
	private int init_m_z = 2468;
	private int init_m_w = 97824;
	
	/// <summary>
	/// Read by Btn_Back_Pressed to choose the back route. Show sets it after switching panels, and
	/// tutoOpen overwrites it directly.
	/// </summary>
	public MenuManager.enumMenuStage currentStage;	
	
	/// <summary>
	/// Null until the first Show in this scene, so that first panel is shown directly rather than
	/// through a Hide of the previous one.
	/// </summary>
	private Stage current;
	
	
	public Texture levelPointA;
	public Texture levelPointB;
	
	/// <summary>
	/// Recorded by Btn_InApp_Pressed; Back from InApp returns to this stage.
	/// </summary>
	MenuManager.enumMenuStage inAppCameFrom;
	
	
	
	/// <summary>
	/// Cleared by every accepted Show and restored by SetCanShow 0.6 s later; Show calls in between
	/// are ignored unless bypassCanShowForTuto is set.
	/// </summary>
	private bool canShow = true;
	
	
	/// <summary>
	/// Makes the gift fetch in Update happen at most once for this manager.
	/// </summary>
	bool hasCheckedRward = false;
	
	MenuManager.enumMenuStage stageBeforeReward;
	MenuManager.enumMenuStage stageBeforeTuto;
	
	/// <summary>
	/// Set by Back from InApp, then read and cleared by the NoMoreLife case in Show.
	/// </summary>
	bool cameFrominApp = false;
	
	/// <summary>
	/// One-shot override of the canShow lock; Show clears it as soon as it accepts a call.
	/// </summary>
	public bool bypassCanShowForTuto;
	
	
	public GlobalEnums.pouvoirType pouvoirSelectedInShop;
	
	public GameObject SpeffBuyEffectPrefab;
	
	/// <summary>
	/// Ensures friend markers are added to the adventure map only once, however many score
	/// callbacks arrive.
	/// </summary>
	private bool alreadyPlacedFriend;
	
	/// <summary>
	/// Stays 0 until tutoOpen runs in this scene; while it is 1 in Aventure, Back is ignored.
	/// </summary>
	private int stepTuto;

	/// <summary>
	/// instance != null uses Unity's overloaded comparison, so a manager destroyed along with its
	/// old scene counts as null and the new scene's manager replaces it.
	/// </summary>
	void Awake(){
		if(instance != null && instance != this){
			Destroy(this.gameObject);
			Destroy(this);
		}else{
			instance = this;
		}
	}
	
	// Use this for initialization
	void Start () {
				
		initUnityAds(false);
		
		Values.InitPlayerPrefs();

		// While the tutorial or direct-to-selector flag is set, Home is skipped. Show(Aventure)
		// from the Home scene loads the selector via the loading scene, and the return skips the
		// rest of Start here.
		if((Values.DirectToSelectorForTuto|| Values.DirectToSelector) && ( Application.loadedLevelName == "Menu Home" ) ){
			
			Show(enumMenuStage.Aventure, false);
			return;
		}else{
			
			// The scene name picks the first stage; Show forces the fade on for Home, Aventure and
			// Shop whatever is passed.
			if(Application.loadedLevelName == "Menu Home"){
				Show(enumMenuStage.Home, false);
			}else if(Application.loadedLevelName == "Menu Selector"){
				Show(enumMenuStage.Aventure, false);
			}else if(Application.loadedLevelName == "Menu Shop"){
				Show(enumMenuStage.Shop, false);
			}
			
		}
		
		Core.Initialize(new MyEventHandler());
		
		Debug.Log("I AM AMAZON = " + Core.IsAmazon());
		
		// Clearing the flag first limits the GPGS login request to the first launch.
		if(Values.isFirstLaunch.val){
			
			Values.isFirstLaunch.val = false;
			PluginScript.Instance.GPGSLogin();
			
			
		}

		// Guards the launch count, tracking and promo so they happen once while the flag stays
		// set, even though Start runs again in every menu scene.
		if(!Values.updatedLaunchNumber){
			
			Values.NumberOfLaunch.val++;
			PluginScript.Instance.track("Game Launch/" + Values.NumberOfLaunch.val);
			PluginScript.Instance.showPromo();
			
			Values.updatedLaunchNumber = true;

			// Launches 10, 20, 30… open the rate prompt. Otherwise launches 5, 15, 25… open the
			// invite popup, once only. Because multiples of 10 take the first branch, launch 10
			// never shows the invite. The bypass is needed because the Show above has just taken
			// the lock.
			if(Values.NumberOfLaunch.val > 9 && Values.NumberOfLaunch.val%10 == 0){
				
				bypassCanShowForTuto = true;
				Debug.Log("hihi");
				Show(enumMenuStage.Ask4Rate);
			}else{
				
				if(!Values.SeenInvitePopup && Values.NumberOfLaunch.val%5 == 0){
					Values.SeenInvitePopup = true;
					bypassCanShowForTuto = true;
					Show(enumMenuStage.InviteFriends);
				}
				
			}

			
		}
		
		
		DailyRewardManager.Instance.StartCheckDailyReward();
		
		SoundBank.Instance.StartMenuMusic();
		
	}
	
	/// <summary>
	/// Unity Ads is initialized only on platforms where Advertisement.isSupported is true; test is
	/// passed straight through as the test-mode flag.
	/// </summary>
	public void initUnityAds(bool test){
	
		if(Advertisement.isSupported){    
			
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", test);
			
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		// Gifts are fetched once, as soon as the player is connected and the Home stage is
		// showing.
		if(!hasCheckedRward && FacebookPlugin.Instance.isConnected && currentStage == MenuManager.enumMenuStage.Home ){
			
			hasCheckedRward = true;
			
			FacebookPlugin.Instance.GetGifts(GetGiftsSuccess);
			
			
		}
		
		// Escape also covers the Android hardware back key; it runs the same routing as the
		// on-screen back buttons.
		if (Input.GetKeyDown(KeyCode.Escape)){
			Btn_Back_Pressed();
		}
	}
	
	
	/// <summary>
	/// The four arrays are parallel and indexed together. Every request whose object matches
	/// Values.rewardId is deleted, but each sender is counted once. Example: three matching
	/// requests, two from the same sender, give count 2. Requests for other objects are left
	/// untouched.
	/// </summary>
	void GetGiftsSuccess(string[] ids, string[] objectID, string[] fromId, string[] fromName){
		
		List<string> senders = new List<string>();
		
		int count = 0;
		
		for (int i = 0; i < ids.Length; ++i) {
			
			if(objectID[i] == Values.rewardId){
				
				FacebookPlugin.Instance.DeleteRequest(ids[i]);

				if(!senders.Contains(fromId[i])){
					senders.Add (fromId[i]);
					count ++;
				}
				
			}
			
			
		}
		
		if(count > 0){
			panelCollectReward.GetComponent<PopupCollectReward>().Init(count);
			Show(enumMenuStage.CollectReward);
		}
		
	}

	private void InitRand(){
		init_m_z = 2468;
		init_m_w = 97824;
	}
	
	/// <summary>
	/// Two 16-bit multiply-with-carry streams combined into one int. C# int arithmetic wraps by
	/// default, so results can be negative.
	/// </summary>
	private int getRand(){
		init_m_z = 36969* (init_m_z & 65535) + (init_m_z >> 16);
		init_m_w = 18000* (init_m_w & 65535) + (init_m_w >> 16);
		return (init_m_z << 16) + init_m_w;
	}
	
	/// <summary>
	/// Reseeds on every call, so the result depends only on levelNumber, min and max. The same
	/// level always gets the same value. levelNumber 0 leaves output 0 and returns min. max must
	/// exceed min. Abs is needed because C# % keeps the sign of the dividend. Example: output -7,
	/// min 0, max 5 gives -7 % 5 = -2, then Abs gives 2.
	/// </summary>
	public int get_random_borned(int levelNumber, int min, int max){
	
		InitRand();
		int output = 0;

		for(int i = 0; i < levelNumber; i ++){
			
			output = getRand();
		}
		
		return min + (Mathf.Abs(output% (max - min)));
	}


	
	public void Btn_Shop_Pressed(){
		
		
		// The shop button does nothing while a tutorial popup is open.
		if(currentStage == enumMenuStage.TutoPopup)
			return;
		
		Show(enumMenuStage.Shop);
		
	}
	
	public void Btn_InApp_Pressed(){
		
		// The origin is recorded before Show, so Back from InApp knows where to return.
		inAppCameFrom = currentStage;
		
		Show(enumMenuStage.InApp);
		
	}
	
	
	public void Btn_NoMore_Life(){
		
		Show(enumMenuStage.NoMoreLife);
		
	}
	
	public void Btn_NewsLetter(){
		SoundBank.Instance.PlayShortClick();
		

		PluginScript.Instance.track("newsLetter");


		StartCoroutine(goNewsLetter());
	}
	IEnumerator goNewsLetter()
	{
		//we have clicked newsLetter and nothing seems to happen...
		yield return new WaitForSeconds (0.2f);

		
		string platform = "Android";
			
		string url = "http://m.gamestudio.example/redir.aspx?quid=nl&os="+platform+"&source=MagicMatch3";
		
		Debug.Log("newsletter url is: "+url);
	
		Application.OpenURL(url);
	}
	public void Btn_Share(){
		SoundBank.Instance.PlayShortClick();

		PluginScript.Instance.track("Share");


		StartCoroutine(goShare());
	}
	IEnumerator goShare()
	{
		//we have clicked share and nothing seems to happen...
		yield return new WaitForSeconds (0.2f);
		
		
		AchievmentManager.Instance.ShareAchiv ();
		
			
		// The translated template has %1s replaced by the app name and %2s by Values.gooGL.
		string share = TextManager.translate["res_share"].Replace("%1s", TextManager.translate["app_name"]).Replace("%2s", Values.gooGL);

		
		PluginScript.Instance.share(share,TextManager.translate["app_name"],TextManager.translate["app_name"],"http://m.gamestudio.example/MagicMatch3/");
	}
	
	public void Btn_Facebook(){
		
		AchievmentManager.Instance.FacebookAchiv ();
		
		SoundBank.Instance.PlayShortClick();

		PluginScript.Instance.track("HomeFacebook");

		StartCoroutine(goFb());
		
		
		
	}
	IEnumerator goFb()
	{
		//we have clicked facebook and nothing seems to happen...
		yield return new WaitForSeconds (0.2f);
		
		PluginScript.Instance.showMagmaFacebook();
	}
	
	public void GameCenter(){
		
		SoundBank.Instance.PlayMenuClick();

		PluginScript.Instance.track("HomeGameCenter");
		
		Show(enumMenuStage.GPGS);
		
	}

	
	public void Btn_Settings(){
		
		SoundBank.Instance.PlayMenuClick();
		
		Show(enumMenuStage.Settings);
		
	}
	
	
	
	public void Btn_MoreGame(){
		
		AchievmentManager.Instance.MoreGameAchiv ();
		
		SoundBank.Instance.PlayShortClick();

		PluginScript.Instance.track("MoreGames");

		StartCoroutine(goMoreGame());
		
	}
	IEnumerator goMoreGame()
	{
		//we have clicked moreGame and nothing seems to happen...
		yield return new WaitForSeconds (0.2f);
		PluginScript.Instance.showMoreGames();
	}



	public void Btn_OtherGame(){
		
		SoundBank.Instance.PlayShortClick();

		PluginScript.Instance.track("OtherGames");
		
		StartCoroutine(goOtherGame());
		
	}
	IEnumerator goOtherGame()
	{
		//we have clicked otherGame and nothing seems to happen...
		yield return new WaitForSeconds (0.2f);
		PluginScript.Instance.showOtherGames();
	}
	
	public void Btn_PrivacyPolicy(){
		
		SoundBank.Instance.PlayShortClick();
		
		StartCoroutine(goPrivacy());
	}
	IEnumerator goPrivacy()
	{
		//we have clicked privacyPolicy and nothing seems to happen...
		yield return new WaitForSeconds (0.2f);
		Application.OpenURL("http://www.gamestudio.example/privacypolicy/");
	}
	
	
	public void btn_Quit_Yes(){
		
		Application.Quit();
		
	}
	
	
	public void Btn_Back_Pressed(){
		
		// Every route goes through Show, so a back press within 0.6 s of the last transition does
		// nothing unless the bypass is set.
		switch(currentStage){

		case enumMenuStage.Home:
			
			SoundBank.Instance.PlayMenuBack();
			
			Show(enumMenuStage.Quit, true);
			
			break;
			
		case enumMenuStage.Play:
			
			SoundBank.Instance.PlayMenuBack();
			
			Show(enumMenuStage.Home, true);
			
			break;
			
		case enumMenuStage.Multi:			
			

			Show(enumMenuStage.Play);
			
			break;
			
		case enumMenuStage.Aventure:
			
			//filter on
			if(stepTuto == 1)
				return;
			
			SoundBank.Instance.PlayMenuBack();
			
			Show(enumMenuStage.Home, true);
			
			break;
			
		case enumMenuStage.Shop:
			
			SoundBank.Instance.PlayMenuBack();			
			
			Show(enumMenuStage.Aventure, true);
			
			break;
			
		case enumMenuStage.InApp:
			

			// The flag makes the NoMoreLife panel animate rather than appear instantly when Back
			// returns to it.
			cameFrominApp = inAppCameFrom == enumMenuStage.NoMoreLife;
			panelInApp.GetComponent<InAppPanel>().dontshownext = true;
			SoundBank.Instance.PlayPopupClose();
			
			Show(inAppCameFrom);
			
			break;
			
			
		case enumMenuStage.NoMoreLife:
			
			SoundBank.Instance.PlayPopupClose();
			

			Show(enumMenuStage.Aventure);
			
			break;
			
			
		case enumMenuStage.LevelSelected:
			
			SoundBank.Instance.PlayPopupClose();
			

			Show(enumMenuStage.Aventure);
			
			break;
			
			
		case enumMenuStage.SelectPouvoir:
			
			
			// The power selector cannot be closed while any two of the three selected powers are
			// the same.
			if(Values.pouvoirSelected1 == Values.pouvoirSelected2 || Values.pouvoirSelected1 == Values.pouvoirSelected3 || Values.pouvoirSelected2 == Values.pouvoirSelected3){
				
				return;
			}
			
			SoundBank.Instance.PlayPopupClose();
			
			
			Show(enumMenuStage.LevelSelected);
			// The selector's own hide animation runs after LevelSelected is requested; Show does
			// not hide a popup it opens instantly.
			this.panelSelectPouvoir.GetComponent<PouvoirSelector> ().hideAnim ();
			break;
			
		case enumMenuStage.Quit:
			
			SoundBank.Instance.PlayMenuBack();
			
			Show(enumMenuStage.Home, true);
			
			break;
			
		case enumMenuStage.Settings:
			
			SoundBank.Instance.PlayMenuBack();
			
			Show(enumMenuStage.Home, true);
			
			
			break;
			
		case enumMenuStage.GPGS:
			
			SoundBank.Instance.PlayPopupClose();
			
			Show(enumMenuStage.Home);
			
			break;
			
			
		case enumMenuStage.FacebookLogin:
			
			SoundBank.Instance.PlayPopupClose();
			

			Show(enumMenuStage.Aventure);
			
			break;
			
			
			
			
		case enumMenuStage.LifeCollector:
			
			SoundBank.Instance.PlayPopupClose();
			

			Show(enumMenuStage.Aventure);


			break;
			
			
		case enumMenuStage.InviteFriends:
			
			SoundBank.Instance.PlayPopupClose();
			

			Show(enumMenuStage.Home);
			
			break;
			
		case enumMenuStage.InviteReward:
			
			SoundBank.Instance.PlayPopupClose();
			
			// Both reward popups return to whatever stage was current when Show opened them.
			Show(stageBeforeReward);
			
			
			break;
		
		case enumMenuStage.CollectReward:
			
			SoundBank.Instance.PlayPopupClose();
			
			Show(stageBeforeReward);

			break;
			
		case enumMenuStage.DailyReward:
			
			SoundBank.Instance.PlayPopupClose();
			
			Show(enumMenuStage.Home);
			
			break;
			
			
		case enumMenuStage.TutoPopup:
			
			SoundBank.Instance.PlayPopupClose();

			
			// Returns to the stage recorded when the tutorial popup opened, or the one tutoOpen
			// overrode it with.
			Show(stageBeforeTuto);
			
			break;
			
			
		case enumMenuStage.Ask4Rate:
			
			SoundBank.Instance.PlayPopupClose();
			
			
			Show(enumMenuStage.Home);
			
			break;
		
		}
		
		
	}
	
	
	public void Show(MenuManager.enumMenuStage stage, bool doTheAlpha = false){
		if(canShow || bypassCanShowForTuto){
			
			Debug.Log("SHOWLOL " + stage);
			
			// The bypass is single-use: consuming it here means a later call needs to set it
			// again.
			bypassCanShowForTuto = false;
			Stage temp;
			
			bool instantly = false;
		
			canShow = false;
			
			switch(stage){
				
			case enumMenuStage.Home:
				
				// Home, Aventure and Shop each belong to one scene. From another scene, Show sets
				// the target and loads the loading scene, returning before currentStage or current
				// change.
				if(Application.loadedLevelName != "Menu Home"){
					Values.SCENE_TO_LOAD = Values.SCENE_MENU;
					Application.LoadLevel(Values.SCENE_LOADING);
					return;
				}
				
				// Home hides the last ad slot shown. Aventure, Shop and Settings show slot 0, and
				// Quit shows slot 1, recording it in Values.LastPubShown.
				PluginScript.Instance.hidePub(Values.LastPubShown);
				
				temp = panelHome;
				doTheAlpha = true;
				
				break;
				
			case enumMenuStage.Play:
			
				temp = panelPlay;
				
				break;
				
			case enumMenuStage.Multi:
			
				temp = panelMulti;
			
				break;
				
			case enumMenuStage.Aventure:
			
				if(Application.loadedLevelName != "Menu Selector"){
					Values.SCENE_TO_LOAD = Values.SCENE_MENU_SELECTOR;
					Application.LoadLevel(Values.SCENE_LOADING);
					return;
				}
				
				Values.LastPubShown=0;
				PluginScript.Instance.showPub(Values.LastPubShown);
				
				temp = panelAventure;
				doTheAlpha = true;
				break;
				
			case enumMenuStage.Shop:
			
				if(Application.loadedLevelName != "Menu Shop"){
					Values.SCENE_TO_LOAD = Values.SCENE_MENU_SHOP;
					Application.LoadLevel(Values.SCENE_LOADING);
					return;
				}
				
				Values.LastPubShown=0;
				PluginScript.Instance.showPub(Values.LastPubShown);
				
				temp = panelShop;
				doTheAlpha = true;
				break;
				
			case enumMenuStage.InApp:
			
				// When Core.IsAmazon() is true, the in-app panel is never opened.
				if(Core.IsAmazon()){
					return;
				}

				SoundBank.Instance.PlayPopupOpen();
			
				temp = panelInApp;
				// instantly means the new panel's Show is called directly and the current panel is
				// not hidden, so popups open over the stage beneath.
				instantly = true;
			
				break;
				
			case enumMenuStage.NoMoreLife:
			
				SoundBank.Instance.PlayPopupOpen();
			
				temp = panelNoLife;
				
				// NoMoreLife opens instantly, unless Back from InApp led here; in that case it
				// goes through the animated hide path.
				if(!cameFrominApp)
					instantly = true;
				
				cameFrominApp = false;
			
				break;
				
				
			case enumMenuStage.LevelSelected:
			
				instantly = true;
			
				temp = panelLevelSelected;
				
				break;
				
			case enumMenuStage.SelectPouvoir:
			
				SoundBank.Instance.PlayPopupOpen();
			
				instantly = true;
			
				temp = panelSelectPouvoir;
			
				break;
				
				
			case enumMenuStage.Quit:
			
				doTheAlpha = true;
				Values.LastPubShown=1;
				PluginScript.Instance.showPub(Values.LastPubShown);
			
				temp = panelQuit;
			
				break;
				
				
			case enumMenuStage.Settings:
			
				doTheAlpha = true;
				
				Values.LastPubShown=0;
				PluginScript.Instance.showPub(Values.LastPubShown);
				
				temp = panelSettings;
			
				break;
				
				
			case enumMenuStage.GPGS:
			
				SoundBank.Instance.PlayPopupOpen();
			
				instantly = true;
			
				temp = panelGPGS;
			
				break;
				
				
			case enumMenuStage.FacebookLogin:
			
				SoundBank.Instance.PlayPopupOpen();
			
				instantly = true;
			
				temp = panelFacebookLogin;
			
				break;
				
				
				
				
			case enumMenuStage.LifeCollector:
			
				SoundBank.Instance.PlayPopupOpen();
			
				instantly = true;
			
				temp = panelLifeCollector;
			
				break;
				
			case enumMenuStage.InviteFriends:
			
				SoundBank.Instance.PlayPopupOpen();
			
				instantly = true;
			
				temp = panelInviteFriends;
			
				break;
			
			case enumMenuStage.InviteReward:
			
				SoundBank.Instance.PlayPopupOpen();
			
				// The origin is taken before currentStage changes, so Back from the reward popup
				// returns here.
				stageBeforeReward = currentStage;
			
				instantly = true;
			
				temp = panelInviteReward;
				break;
			
			case enumMenuStage.CollectReward:
			
				SoundBank.Instance.PlayPopupOpen();
				stageBeforeReward = currentStage;
			
				instantly = true;
			
				temp = panelCollectReward;
				break;
			
			case enumMenuStage.DailyReward:
			
				instantly = true;
				
				temp = panelDailyReward;
			
				break;
			
			case enumMenuStage.TutoPopup:
			
				SoundBank.Instance.PlayPopupOpen();

				instantly = true;
			
				stageBeforeTuto = currentStage;
			
				temp = panelTutoPopup;
			
				break;
			
			case enumMenuStage.Ask4Rate:
			
				SoundBank.Instance.PlayPopupOpen();
			
				instantly = true;
				
				temp = panelAskRate;
			
				break;
				
			default:
			
				temp = panelHome;
			
				break;
			}
				
			
			// Asking for the panel already displayed changes nothing, not even currentStage. The
			// current panel's Hide receives the target panel to continue the transition. A popup,
			// or the first panel of a scene, is shown directly.
			if(temp != current){
				
				if(current != null && !instantly){
					
					current.Hide(temp, doTheAlpha);
				}else{
					
				
					
					temp.Show(doTheAlpha);
					
				}
				
				currentStage = stage;
				
				current = temp;
				
			}
			
			// On reaching the selector in tutorial mode, the first tutorial popup is chained in.
			// The nested Show sets currentStage to TutoPopup, so the Shop check below fails and
			// the tutorial cannot recurse. tutoOpen then advances stepTuto so it never repeats in
			// this scene.
			if(currentStage == enumMenuStage.Aventure 
				&& !Values.HasSeenSpellTuto.val
				&& Values.DirectToSelectorForTuto
				&& stepTuto == 0
				){
				this.panelTutoPopup.GetComponent<PopupTuto>().SetText(TextManager.translate["Tuto_menu_spell_1"]);
				this.bypassCanShowForTuto = true;
				this.Show(enumMenuStage.TutoPopup);
				this.tutoOpen(stepTuto);
			}
			
			if(currentStage == enumMenuStage.Shop 
				&& !Values.HasSeenSpellTuto.val 
				&& Values.DirectToSelectorForTuto
				&& stepTuto == 0
				){
				this.bypassCanShowForTuto = true;
				this.panelTutoPopup.GetComponent<PopupTuto>().SetText(TextManager.translate["Tuto_menu_spell_2"].Replace("%1s", TextManager.translate["Explosion_name"]));
				this.Show(enumMenuStage.TutoPopup);
				this.tutoOpen(stepTuto);
			}
			
			
			// Every accepted Show starts its own timer; a chained Show starts a second one.
			StartCoroutine(SetCanShow());
		}
	}
	
	IEnumerator SetCanShow(){
			
		yield return new WaitForSeconds(0.6f);
		
		canShow = true;
	}
	
	
	public void Btn_Shop_Buy_Button_Clicked(){
		
		// The price comes from the level after the selected spell's current one.
		int price = Values.GetPriceForNextLevel(this.pouvoirSelectedInShop);
		
		
		// During the shop tutorial, the purchase is free and marks the tutorial as seen, so it
		// ends.
		if(panelShop.GetComponent<ShopPanel>().blockedForTuto){
			
			SoundBank.Instance.playBuyPouvoir();
			price = 0;
			this.AdventureFilter.gameObject.SetActive(false);
			this.tutoClosed();	
			Values.HasSeenSpellTuto.val = true;
			Values.DirectToSelectorForTuto = false;

		}
		
		
		if(GoldManager.Instance.CanAfford(price)){
			
			SoundBank.Instance.playBuyPouvoir();
			
			// The effect is parented under the shop panel at a fixed local offset.
			GameObject BuyEffect = GameObject.Instantiate(SpeffBuyEffectPrefab) as GameObject;
			
			
			GoldManager.Instance.RemoveGold(price);
			Values.AddLevelToSpell(pouvoirSelectedInShop);
			
			
			panelShop.GetComponent<ShopPanel>().BumpCurrentText();
			panelShop.GetComponent<ShopPanel>().RefreshAfterBuy();
			
			AchievmentManager.Instance.CheckSpellAch();
			
			BuyEffect.transform.parent = panelShop.transform;
			BuyEffect.transform.localPosition = new Vector3(0, -255, 0);
			BuyEffect.SetActive(true);
		}else{
			
			// If the player cannot afford the spell, the in-app panel opens instead, remembering
			// Shop as its origin.
			Btn_InApp_Pressed();
		}
	}
	
	public void FacebookLoginSuccess(string s){
		
		FacebookPlugin.Instance.getDetails(GetDetailsSuccess);
		
		
		// Back from FacebookLogin returns to Aventure while the details request runs on.
		Btn_Back_Pressed();
		
	}
	
	
	/// <summary>
	/// Arrays are parallel. Each request carrying "INVITED" keeps its id, and its sender is kept
	/// once. Example: two invites from one friend and one from another give three ids and two
	/// senders. The popup only opens when there is at least one sender.
	/// </summary>
	public void GetAllAppRequestsSuccess(string[] ids, string[] fromIds, string[] toIds, string[] datas, string[] messages){
		
		List<string> fromIDrecu = new List<string>();
		List<string> idRecu = new List<string>();
		
		for (int i = 0; i < ids.Length; ++i){
			
			if(datas[i] == "INVITED"){
				
				idRecu.Add(ids[i]);
				
				if(!fromIDrecu.Contains(fromIds[i]))
					fromIDrecu.Add(fromIds[i]);
				
			}
			
		}
		
		if(fromIDrecu.Count >= 1){
			
			panelInviteReward.GetComponent<PopupInviteReward>().PrepareRewarding(fromIDrecu, idRecu);
			
			Show(enumMenuStage.InviteReward);
			
		}

	}
	
	/// <summary>
	/// Stores the player's identity, then asks for friend scores to continue the chain.
	/// </summary>
	public void GetDetailsSuccess(string id, string name, string link, string hometownId, string hometownName, string locationId, string locationName, string gender, string timezone, string username){
		
		Values.PlayerFacebookId = id;
		Values.PlayerFacebookName = name;
		
		this.panelAventure.GetComponent<AdventureSelector>().player.FacebookLoggedIn(id, name);
		
		FacebookPlugin.Instance.getAllAppScore(GetAllAppScoreSuccess);
		
	}
	
	
	void GetAllAppScoreSuccess(string[] ids, string[] names, int[] scores){
		
		
		if(this.alreadyPlacedFriend)
			return;
		
		this.alreadyPlacedFriend = true;
		
		
		
		// The player's own entry and friends with no score are left off the map.
		for (int i = 0; i < ids.Length; ++i){

			if(ids[i] != Values.PlayerFacebookId && scores[i] > 0)
				this.panelAventure.GetComponent<AdventureSelector>().AddFriendLevel(ids[i], names[i], scores[i]);
			
		}
		
		
		// App requests are only checked on the first Facebook launch.
		if(Values.FirstFacebookLaunch.val){
			
			Values.FirstFacebookLaunch.val = false;
			

			
			FacebookPlugin.Instance.getAllAppRequests(GetAllAppRequestsSuccess);
		}

	}
	
	
	/// <summary>
	/// currentStage is set to TutoPopup directly, so Back uses the tutorial route. In the Selector
	/// scene, the tutorial returns to Aventure and the adventure filter blocks the map. In any
	/// other scene it returns to Shop, the price reads Free, the purchase is flagged
	/// blockedForTuto, and the tutorial is marked seen.
	/// </summary>
	public void tutoOpen(int step){
		
		if(Application.loadedLevelName == "Menu Selector"){
			stepTuto ++;
			currentStage = enumMenuStage.TutoPopup;
			if(Application.loadedLevelName == "Menu Selector"){
				stageBeforeTuto = enumMenuStage.Aventure;
			}else{
				stageBeforeTuto = enumMenuStage.Shop;
			}
			
			this.AdventureFilter.gameObject.SetActive(true);
			
		}else{
			stepTuto ++;
			currentStage = enumMenuStage.TutoPopup;
			stageBeforeTuto = enumMenuStage.Shop;

			this.panelShop.GetComponent<ShopPanel>().labelPrice.text = TextManager.translate["Free"];
			this.panelShop.GetComponent<ShopPanel>().blockedForTuto = true;
			this.ShopFilter.gameObject.SetActive(true);
			Values.HasSeenSpellTuto.val = true;
		}
		
		
	}
	
	/// <summary>
	/// Only an Aventure-origin tutorial has its filter removed here.
	/// </summary>
	private void tutoClosed(){
		
		if(stageBeforeTuto == MenuManager.enumMenuStage.Aventure){
			this.AdventureFilter.gameObject.SetActive(false);
		}
	}
	
	public UISprite gpgsSprite;
	
	public void SetGpgsLoggedin(){
		
		// The byte colour components are divided by 255 because Color takes values from 0 to 1.
		gpgsSprite.color = new Color(174f/255f,208f/255f,74f/255f);
		
	}
	
	public void SetGpgsLoggedout(){
		
		gpgsSprite.color = new Color(109f/255f,109f/255f,109f/255f);
		
	}
	
	
	public void ScaleMeUp(GameObject go){
		// X and Y grow to 1.2 and Z stays 1; ScaleMeDown restores 1.
		go.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
		
	}
	public void ScaleMeDown(GameObject go){
		go.transform.localScale = new Vector3(1f, 1f, 1.0f);
		
	}
	
	
	public void StartedGameByNotif(){
		
	}
	
	public void SendNotification(){
		// Clearing first leaves only one pending notification.
		ClearNotification();
		string body = TextManager.translate["Gift_notif"];


		// The notification fires at noon tomorrow, local time. Example: called at 20:00, the gap
		// is 16 hours, so 57600 seconds are passed on, with the fraction truncated by the int
		// cast.
		System.DateTime date = System.DateTime.Today.AddDays(1).AddHours(12);
		int seconds = (int)(date - System.DateTime.Now).TotalSeconds;
		PluginScript.Instance.notify(seconds, body);


	}
	public void ClearNotification(){
		Alerts.clear();
	}
}
