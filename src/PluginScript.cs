/*
 * Acts as the single, scene-persistent go-between for game code and the native AndroidPlugin
 * layer, covering ads, interstitials, in-app purchases, achievements, leaderboards, cloud save,
 * sharing and notifications. Awake keeps one instance and initializes the native core with an
 * event handler created by reflection. It then sets up fake items, ad views and the interstitial
 * according to the inspector flags. Most public calls return early unless their feature flag is
 * set, and game-services calls also need a signed-in player. String callbacks such as
 * transactionOk, retrievePrice and DataCloud parse their payload and raise C# events that game
 * code subscribes to through the public event accessors.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using AndroidPlugin;

public class PluginScript : MonoBehaviour {

	/// <summary>
	/// Feature flags read by Awake and by the guards at the top of most public methods; a cleared
	/// flag turns the matching calls into no-ops.
	/// </summary>
	public bool mmusiaEnabled = false;
	public bool inAppIOS = false;
	public bool inAppAndroid = false;
	public bool inAppWP8 = false;
	public bool tracker = false;
	public bool gameCenter = false;
	public bool pub = false;
	/// <summary>
	/// testPub also logs an error in initPub and selects the AdMob provider; testPub or testInapp
	/// adds a DEBUGMODE component in Awake.
	/// </summary>
	public bool testPub = false;
    public bool testInapp = false;
	public bool interstitiel = false;
	public bool cloud = false;
	[Space(10)]
	public string packageName;
    public string versionCode;
	public string googlshare;
	public string minipage;
	
	/// <summary>
	/// Of the interstitial ids, only the Android one is used here; Awake registers it as
	/// interstitial 0.
	/// </summary>
	[Space(10), trim]
	public string interstitielAndroid;
	[trim]
	public string interstitielIphone;
	[trim]
	public string interstitielIpad;
	[trim]
	public string interstitielWp8;

	/// <summary>
	/// Each entry's identifier is compared lowercased in selfInAppTransaction, but exactly in
	/// retrievePrice and getPrice.
	/// </summary>
	[Space(10)]
	public List<PluginProps.InApp> listInApp = new List<PluginProps.InApp>();
	/// <summary>
	/// Each entry becomes one ad view in Awake, and its position in this list is the index passed
	/// to setKeywords.
	/// </summary>
	public List<PluginProps.AdConfig> listAds = new List<PluginProps.AdConfig>();
	
	[Space(10)]
	public string idenTrackerIOS;
	public string idenTrackerWP8;
	public string idApp;

    private GameObject targetSIA;
    private String callbackSIA;
    private String pathSIA;

	/// <summary>
	/// Lookups match an entry's idIOS and submit its idAndroid; the int overloads use the list
	/// position instead.
	/// </summary>
	public List<PluginProps.Achievement> listAchievements = new List<PluginProps.Achievement>();
	
	public List<PluginProps.Leaderboard> listLeaderboards = new List<PluginProps.Leaderboard>();

	public delegate void PluginCloudDelegate(String keyvalue);
	public delegate void PluginFinishCloudDelegate();
	public delegate void PluginDataCloudDelegate(byte[] data);

    private static PluginScript instance;

	/// <summary>
	/// Must name a type with a parameterless constructor that derives from
	/// AndroidPlugin.EventHandler, because Awake instantiates it by reflection.
	/// </summary>
	public string eventHandler;
	public string eventHandlerWP8;
	
    /// <summary>
    /// Interstitial state: NotifyInterstitielLoaded sets ready, InterstitielShow sets open, and
    /// NotifyInterstitielClosed clears both.
    /// </summary>
    private bool isInterstitielReady = false;
    private bool isInterstitielOpen = false;

    public bool mmusiaIsOpen = false;

    /// <summary>
    /// jf and inAppPrice start with an empty delegate, so they are never null; the cloud events
    /// stay null until something subscribes, hence the null checks before raising them.
    /// </summary>
    private event Action<bool, PluginProps.InAppType, String> jf = delegate {};
    private event Action<String,String> inAppPrice = delegate {};
    private event PluginCloudDelegate cloudChange;
    private event PluginFinishCloudDelegate cloudFinish;
    private event PluginDataCloudDelegate cloudData;

	/// <summary>
	/// These public accessors forward subscriptions to the private backing events, so only this
	/// class can raise them.
	/// </summary>
	public event Action<bool, PluginProps.InAppType, String> InAppTransaction
	{
	    add { jf += value; }
	    remove { jf -= value; }
    }

	public event Action<String,String> InAppPrice
	{
	    add { inAppPrice += value; }
	    remove { inAppPrice -= value; }
    }

	public event PluginCloudDelegate CloudChange
	{
	    add { cloudChange += value; }
	    remove { cloudChange -= value; }
    }

	public event PluginFinishCloudDelegate CloudFinish
	{
	    add { cloudFinish += value; }
	    remove { cloudFinish -= value; }
    }

	public event PluginDataCloudDelegate CloudData
	{
	    add { cloudData += value; }
	    remove { cloudData -= value; }
    }

    /// <summary>
    /// Purchases are gated only by the Android flag; inAppIOS and inAppWP8 are not read here.
    /// </summary>
    public bool inApp { get { return this.inAppAndroid; } }

    /// <summary>
    /// Returns the instance set in Awake or, if accessed before that, the first PluginScript found
    /// in the scene, which is null when none exists.
    /// </summary>
    public static PluginScript Instance
    {
        get
        {
            if (instance == null) 
            {
                instance = (PluginScript)FindObjectOfType (typeof(PluginScript));
            }
            return instance;
        }
    }

	//INITIALIZATION

	void Awake () {
        // The internal handler is subscribed here, so listInApp paid flags are updated before any
        // subscribers added later through InAppTransaction run.
        this.jf += new Action<bool, PluginProps.InAppType, String>(selfInAppTransaction);
		gameObject.name = "Plugin";
        if (AndroidPlugin.Core.IsAmazon())
        {
            this.gameCenter = false;
        }
        // A second copy destroys itself and its object and stops here, so native setup runs only
        // for the first instance.
        if (instance != null && instance != this) 
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(this);
        if (this.testPub || this.testInapp) {
            this.gameObject.AddComponent<DEBUGMODE>();
        }

        // The cast throws if the named type does not derive from AndroidPlugin.EventHandler, and
        // this happens before ads, fake items and game services are touched.
        AndroidPlugin.Core.Initialize((AndroidPlugin.EventHandler)System.Activator.CreateInstance(Utils.GetTypeByName(this.eventHandler)));
        if (this.mmusiaEnabled) {
            this.initMMusia();
        }

		if (this.tracker) {
		}

        // In test mode each product is registered as a fake item under its lowercased identifier,
        // which matches the lowercasing in showBuyFeature.
        if (this.inApp && this.testInapp) {
            foreach (PluginProps.InApp inApp in this.listInApp)
            {
                AndroidPlugin.Inapp.addFakeItem(inApp.identifier.ToLower(), "42 fake €");
            }
		}
		
		if (this.gameCenter) {
            this.initGameCenter();
		}

 		if (this.pub) {
		    // index follows listAds order, so the keywords of the third entry go to index 2.
		    int index = 0;
		    foreach(PluginProps.AdConfig p in this.listAds)
		    {
		    	this.initPub(index++, p);
		    }
            // The interstitial is set up only when both pub and interstitiel are set, and it is
            // preloaded right away.
            if (this.interstitiel)
            {
                AndroidPlugin.Adskit.addInterstitialAd(this.interstitielAndroid);
                this.InterstitielPreload();
            }
        }

        if(String.IsNullOrEmpty(this.idApp))
            Debug.LogWarning("idApp vide, le ask4rate ne fonctionnera pas");
	}

    /// <summary>
    /// Requests interstitial 0 only while none is ready, so repeated calls do not ask for a second
    /// load.
    /// </summary>
    private void InterstitielPreload()
    {
        if (!this.pub) return;
        if (!this.isInterstitielReady)
        {
            AndroidPlugin.Adskit.preloadInterstitialAd (0);
        }
    }

	public void openItunes(string s)
	{
        Application.OpenURL(s);
	}
    
	
    /// <summary>
    /// Shows only a loaded interstitial that is not already showing; otherwise the call is dropped,
    /// not queued.
    /// </summary>
    public void InterstitielShow()
    {
		if (!this.pub)
			return;
        if (isInterstitielReady && !isInterstitielOpen)
        {
            isInterstitielOpen = true;
            AndroidPlugin.Adskit.showInterstitialAd (0);
        }
    }

    /// <summary>
    /// Resets both flags and preloads the next interstitial, so each show is followed by a fresh
    /// load.
    /// </summary>
    public void NotifyInterstitielClosed()
    {
        isInterstitielReady = false;
        isInterstitielOpen = false;
        InterstitielPreload();
    }

    public void NotifyInterstitielLoaded()
    {
        isInterstitielReady = true;
    }

	public void initMMusia()
	{
		if (!this.mmusiaEnabled)
			return;
	}
	
	public void showMoreGames()
	{
		if (!this.mmusiaEnabled)
			return;
        AndroidPlugin.Mmusia.showMoreGames();
	}

    public void showOtherGames()
    {
        if (!this.mmusiaEnabled)
            return;
        AndroidPlugin.Mmusia.showOtherGames ();
    }

	
	public void showNews()
	{
		if (!this.mmusiaEnabled)
			return;
        AndroidPlugin.Mmusia.showNews();
	}


	public void showPromo()
	{
		if (!this.mmusiaEnabled)
			return;
		AndroidPlugin.Mmusia.showPromo();
	}

	public void startAsk4Rate()
	{
        AndroidPlugin.Mmusia.startAsk4Rate();
	}

    public void rate()
    {
        AndroidPlugin.Core.showGooglePlayGamePage();
    }

    public void showAsk4Rate()
    {
        AndroidPlugin.Mmusia.showAsk4Rate();
    }

	/// <summary>
	/// Picks the ad id by device class: a big tablet uses identifierOnTabletAndroid, other tablets
	/// use identifierOnSmallTabletAndroid, and phones use identifierAndroid; testPub switches the
	/// provider to AdMob.
	/// </summary>
	public void initPub(int index, PluginProps.AdConfig p)
	{
		if (!this.pub)
			return;
		if (this.testPub) {
			Debug.LogError("ATTENTION ! ON A MIS UNE PUB DE TEST !");
        }
		AndroidPlugin.Adskit.addAdView (Utils.isBigTablet ? p.identifierOnTabletAndroid : Utils.isTablet ? p.identifierOnSmallTabletAndroid : p.identifierAndroid, this.testPub ? Adskit.AdProvider.AdMob : Adskit.AdProvider.Apps4Android , p.type_istablet, p.position);
		// Keywords are applied only when the array is non-empty, addressed by the caller's index.
		if (p.keywords.Length > 0)
			AndroidPlugin.Adskit.setKeywords (index, p.keywords);
 	}
	
	public void showPub(int idLastPub)
	{
		if (!this.pub)
			return;
		AndroidPlugin.Adskit.showAds (idLastPub);
	}

   	public void hidePub(int idLastPub)
    {
		if (!this.pub)
			return;
		AndroidPlugin.Adskit.hideAds (idLastPub);
	}

	public void initTracker(string idTracker)
	{
		if (!this.tracker)
			return;
	}

	public void track(string track)
	{
        if (!this.tracker)
			return;
        AndroidPlugin.Analytics.trackAndDispatch(track);
    }

	public void initGameCenter()
	{
		if (!this.gameCenter)
			return;
	}


	public void resetAchievement()
	{
        if (!this.gameCenter)
			return;
    }

	/// <summary>
	/// Treats the id as a list position: with 3 achievements, 2 returns 2 and 3 returns -1.
	/// </summary>
	private int achivementExist(int idAchievement)
	{
		return (this.listAchievements.Count <= idAchievement) ? -1 : idAchievement;
	}

	/// <summary>
	/// Returns the first index whose idIOS equals the id exactly, case-sensitive, or -1 if none
	/// does.
	/// </summary>
	private int achivementExist(string idAchievement)
	{
		for(int i = 0 ; i < this.listAchievements.Count ; i++)
		{
			if(this.listAchievements[i].idIOS.Equals(idAchievement))
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Three gates in order: the gameCenter flag, a known idIOS (logged if missing) and a signed-in
	/// player (silently skipped); only after all three is the mapped idAndroid unlocked.
	/// </summary>
	public void submitAchievement(string idAchievement)
	{
        if (!this.gameCenter)
			return;
		int pos = this.achivementExist(idAchievement);
		if (pos == -1)
		{
			Debug.LogError("Achievement -" + idAchievement + "- not found");
			return;
		}
		if (!AndroidPlugin.GameServices.isSignedIn())
			return;
        AndroidPlugin.GameServices.Achievements.unlock(this.listAchievements[pos].idAndroid);
	}

	[Obsolete("use string identifier")]
    public void submitAchievement(int idAchievement)
	{
        if (!this.gameCenter)
			return;
		int pos = this.achivementExist(idAchievement);
		if (pos == -1)
		{
			Debug.LogError("Achievement -" + idAchievement + "- not found");
			return;
		}
		if (!AndroidPlugin.GameServices.isSignedIn())
			return;
        AndroidPlugin.GameServices.Achievements.unlock(this.listAchievements[pos].idAndroid);
	}

	public void submitAchievementIncrement(string idAchievement, int increment)
	{
        if (!this.gameCenter)
			return;
		int pos = this.achivementExist(idAchievement);
		if (pos == -1)
		{
			Debug.LogError("Achievmennt -" + idAchievement + "- not found");
			return;
		}
		if (!AndroidPlugin.GameServices.isSignedIn())
			return;
        AndroidPlugin.GameServices.Achievements.increment(this.listAchievements[pos].idAndroid, increment);
	}

	[Obsolete("use string identifier")]
    public void submitAchievementIncrement(int idAchievement, int increment)
	{
        if (!this.gameCenter)
			return;
		int pos = this.achivementExist(idAchievement);
		if (pos == -1)
		{
			Debug.LogError("Achievmennt -" + idAchievement + "- not found");
			return;
		}
		if (!AndroidPlugin.GameServices.isSignedIn())
			return;
        AndroidPlugin.GameServices.Achievements.increment(this.listAchievements[pos].idAndroid, increment);
	}

	private int leaderboardExist(int idLeaderboard)
	{
		return (this.listLeaderboards.Count <= idLeaderboard) ? -1 : idLeaderboard;
	}

	private int leaderboardExist(string idLeaderboard)
	{
		for(int i = 0 ; i < this.listLeaderboards.Count ; i++)
		{
			if(this.listLeaderboards[i].idIOS.Equals(idLeaderboard))
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Maps the iOS leaderboard id to idAndroid and submits only for a signed-in player; an unknown
	/// id is logged and dropped.
	/// </summary>
	public void submitScore(string idLeaderboard, int score)
	{
		if (!this.gameCenter)
			return;
		int pos = this.leaderboardExist(idLeaderboard);
		if (pos == -1)
		{
			Debug.LogError("leaderboard -" + idLeaderboard + "- not found");
			return;
		}
		if (!AndroidPlugin.GameServices.isSignedIn())
			return;
        AndroidPlugin.GameServices.Leaderboards.submitScore(this.listLeaderboards[pos].idAndroid, score);
	}
    
	[Obsolete("use string identifier")]
    public void submitScore(int idLeaderboard, int score)
	{
        if (!this.gameCenter)
			return;
		int pos = this.leaderboardExist(idLeaderboard);
		if (pos == -1)
		{
			Debug.LogError("leaderboard -" + idLeaderboard + "- not found");
			return;
		}
		if (!AndroidPlugin.GameServices.isSignedIn())
			return;
        AndroidPlugin.GameServices.Leaderboards.submitScore(this.listLeaderboards[pos].idAndroid, score);

	}

	public void showLeaderboardAchievements()
	{
        if (!this.gameCenter)
			return;
	}


	/// <summary>
	/// These calls go straight to native game services, without the gameCenter or sign-in checks
	/// used by the submit methods.
	/// </summary>
	public void showAchievements()
	{
        AndroidPlugin.GameServices.Achievements.show();
	}
	
	public void showLeaderboards()
	{
        AndroidPlugin.GameServices.Leaderboards.showAll();
	}


	public void GPGSLogin()
	{
        AndroidPlugin.GameServices.signIn();
	}

	public void GPGSLogout()
	{
        AndroidPlugin.GameServices.signOut();
	}

	public bool isSignedIn()
	{
        return AndroidPlugin.GameServices.isSignedIn();
	}

	public void initInApp()
	{
		if (!this.inApp)
			return;
	}

	public void addInApp(string inAppIden)
	{
		if (!this.inApp)
			return;
	}

	public void startInApp()
	{
		if (!this.inApp)
			return;
	}
	
	public void retrieveInfoInApp()
	{
        if (!this.inApp)
			return;
	}
	
	/// <summary>
	/// title and desc are not used; the product id is lowercased to match the fake items registered
	/// in Awake.
	/// </summary>
	public void showBuyFeature(string featureID, string title, string desc)
	{
        if (!this.inApp)
	        return;
        AndroidPlugin.Inapp.requestPurchase(featureID.ToLower());
	}
	
	public void restorePurchases()
	{
		if (!this.inApp)
			return;
        AndroidPlugin.Inapp.requestRestoreTransactions();
	}

	/// <summary>
	/// Uses the last dot-separated segment of packageName as the source, so com.studio.game gives
	/// game; a name without a dot is used whole, since LastIndexOf returns -1 and the substring
	/// starts at 0.
	/// </summary>
	public string newsletterURl{
		get{
			
			string package = getPName();
			return "http://m.publisher.example/redir.aspx?quid=nl&os=Android&source="+package.Substring(package.LastIndexOf(".")+1);
		}
	}

	public void showMagmaFacebook()
	{
		showFacebook("FACEBOOK_PAGE_ID");
	}

	/// <summary>
	/// Opens the page through the app's page scheme when the native side reports the app is
	/// installed; otherwise it opens the web page.
	/// </summary>
	public void showFacebook(string idPage)
	{
        if (AndroidPlugin.Core.HasFacebookApp())
        {
            Application.OpenURL("fb://page/" + idPage);
        }
        else
        {
	    	Application.OpenURL("http://www.facebook.com/"+idPage);
	    }
	}

    public void share(string msg, string subject, string title, string shareURL)
    {
        AndroidPlugin.Core.share(msg, subject, title, shareURL);
    }
	
    /// <summary>
    /// Only records where to report; OnFinishSaveImageInAlbum later sends callback to target with
    /// the stored path.
    /// </summary>
    public void saveImageInAlbum(String path, GameObject target, String callback)
    {
        this.targetSIA = target;
        this.callbackSIA = callback;
        this.pathSIA = path;
    }

    /// <summary>
    /// The argument n is ignored, and target is cleared so a repeated finish sends nothing; a new
    /// saveImageInAlbum call overwrites any pending request.
    /// </summary>
    void OnFinishSaveImageInAlbum(string n)
    {
        if (this.targetSIA != null)
        {
            this.targetSIA.SendMessage(this.callbackSIA, this.pathSIA, SendMessageOptions.DontRequireReceiver);
        }
        this.targetSIA = null;
    }

	public void cancelAllNotifications()
	{
	}

	public void notify(int seconds, string msg)
	{
		AndroidPlugin.Alerts.notify(seconds, msg);
	}


	public void notifyRepeat(int seconds, string msg, PluginProps.CalendarUnit unit)
	{
	}

	public void showWeb(string title, string url)
	{
        AndroidPlugin.Core.showBrowser(url);
	}

    /// <summary>
    /// Loads cloud slot 0 only for a signed-in player; otherwise nothing is requested.
    /// </summary>
    public void initCloud()
    {
		if (!this.cloud)
			return;
        if (AndroidPlugin.GameServices.isSignedIn()) {
          AndroidPlugin.GameServices.AppState.load(0);
        }
	}

    /// <summary>
    /// Clears the cloud by writing an empty byte array to slot 0, the same slot saveDataForCloud
    /// overwrites.
    /// </summary>
    public void resetCloud()
	{
		if (!this.cloud)
			return;
        AndroidPlugin.GameServices.AppState.updateImmediate(0, new byte[0]);
	}

	public void saveDataForCloud(byte [] data)
	{
		if (!this.cloud)
			return;
        AndroidPlugin.GameServices.AppState.updateImmediate(0, data);
	}
	
	public void saveBoolForCloudIOS(string key,bool val)
	{
		if (!this.cloud)
			return;
	}
	
	public void saveIntForCloudIOS(string key,int val)
	{
		if (!this.cloud)
			return;
	}
	
	public void saveFloatForCloudIOS(string key,float val)
	{
		if (!this.cloud)
			return;
	}

	public void saveStringForCloudIOS(string key,string val)
	{
		if (!this.cloud)
			return;
	}
    
	public string getPName()
	{
		return this.packageName;
	}
    
	//EVENT HANDLER
	private void selfInAppTransaction(bool buy, PluginProps.InAppType ty, String identifier)
	{
		foreach(PluginProps.InApp iapp in this.listInApp)
		{
			if (iapp.identifier.ToLower().Equals(identifier.ToLower()))
			{
				// && binds tighter than ||, so a restored item is marked paid whatever buy is, a
				// buy of any other type is marked unpaid, and a failed non-restore changes
				// nothing; matching ignores case, and every matching entry is updated.
				if (buy && ty == PluginProps.InAppType.InAppBuyed || ty == PluginProps.InAppType.InAppRestored)
                {
					iapp.paid = true;
					iapp.changed(true);
				}
				else if (buy)
				{
					iapp.paid = false;
					iapp.changed(false);
				}
 			}
		}
    }

	/// <summary>
	/// Parses type/identifier payloads: 1/gold gives InAppType 1 and identifier gold; a non-number
	/// throws FormatException, and a payload without a slash throws IndexOutOfRangeException.
	/// </summary>
	public void getTypeInApp(string str, out PluginProps.InAppType type, out string identifier)
	{
		String[] infos = str.Split('/');
        type = (PluginProps.InAppType) Int32.Parse(infos[0]);
		identifier = infos[1];
	}
	
	/// <summary>
	/// Success callback: parses the payload and raises InAppTransaction with buy true;
	/// transactionNok does the same with false.
	/// </summary>
	public void transactionOk(string idInApp)
	{
		if (this.jf != null)
		{
			PluginProps.InAppType type;
			String name;
	        getTypeInApp(idInApp, out type, out name);
			this.jf(true, type, name);
		}
	}
	
	public void transactionNok(string idInApp)
	{
		if (this.jf != null)
		{
			PluginProps.InAppType type;
			String name;
			getTypeInApp(idInApp, out type, out name);
			this.jf(false, type, name);
		}
	}

	public void transaction(bool buy, PluginProps.InAppType type, string idInApp)
	{
		if (this.jf != null)
			this.jf(buy, type, idInApp);
	}

	/// <summary>
	/// The payload is identifier/price, as in gold/0.99; only the first exact-case match gets the
	/// price and raises InAppPrice.
	/// </summary>
	public void retrievePrice(string idInApp)
	{
		string[] t = idInApp.Split('/');
		foreach(PluginProps.InApp iapp in this.listInApp)
		{
			if (iapp.identifier == t[0])
			{
				iapp.price = t[1];
				if (this.inAppPrice != null)
					this.inAppPrice(t[0], t[1]);
				break;
			}
		}
    }
	
	/// <summary>
	/// Returns null when no product has exactly this identifier; otherwise it returns the stored
	/// price as is.
	/// </summary>
	public string getPrice(string idInApp)
	{
		foreach(PluginProps.InApp iapp in this.listInApp)
		{
			if (iapp.identifier == idInApp)
			{
				return iapp.price;
			}
		}
		return null;
	}

	public void changeCloudValue(string keyvalue)
	{
		if (this.cloudChange != null)
			this.cloudChange(keyvalue);
	}
	
	public void finishChangeCloud(string keyvalue)
	{
		if (this.cloudFinish != null)
			this.cloudFinish();
	}

	/// <summary>
	/// Decodes Base64 text, throwing FormatException on invalid input, then raises CloudData
	/// through the byte overload.
	/// </summary>
	public void DataCloud(string data)
	{
        byte[] decodedBytes = Convert.FromBase64String(data);

		DataCloud(decodedBytes);
	}
	
	public void DataCloud(byte [] data)
	{
		if (this.cloudData != null)
			this.cloudData(data);
	}

    public string getCountryCode()
    {
        return AndroidPlugin.Core.getCountry();
    }

    //MMUSIA
    private void MMUSIAListOpen()
    {
        this.mmusiaIsOpen = true;
    }
    
    private void MMUSIAListClose()
    {
        this.mmusiaIsOpen = false;
    }
}
