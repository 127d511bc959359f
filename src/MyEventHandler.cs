/*
 * Receives callbacks from the Android plugin and forwards them to the game's singleton managers.
 * Sign-in results go to MenuManager, saved-state data and conflicts to CloudManager, purchase
 * results to InAppManager, and interstitial ad events to PluginScript. Callbacks with empty bodies
 * are received and ignored.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using static AndroidPlugin.GameServices.Achievements;
using static AndroidPlugin.GameServices;

public class MyEventHandler : AndroidPlugin.EventHandler
{
	public MyEventHandler()
	{
	}
	
	#region outgame service
	public override void Mmusia_onAsk4RateClickYes()
	{
	}
	
	public override void Mmusia_onAsk4RateClickNeverAgain()
	{
	}
	
	public override void Mmusia_onAsk4RateClickLater()
	{
	}
	
	public override void Mmusia_AppOfTheDayReady(string key)
	{
		// The scene object is looked up on each call, so when no AppOfTheDayU5 exists the key is
		// dropped and only a log line is written.
		AppOfTheDayU5 aotd = UnityEngine.Object.FindObjectOfType<AppOfTheDayU5>();
		if(aotd != null)
		{
			aotd.AppOfTheDayReady(key);
		}
		else
			Debug.Log("Appofday null");
	}
	#endregion
	
	#region Game Services

	public override void GameServices_onSignInFailed()
	{
		MenuManager.Instance.Show(MenuManager.enumMenuStage.Home, false);
		MenuManager.Instance.SetGpgsLoggedout();
	}

	public override void GameServices_onSignInSucceeded()
	{
		// Requests cloud state key 0, whose data comes back through GameServices_onStateLoaded
		// below and is handed on to CloudManager.
		AndroidPlugin.GameServices.AppState.load(0);
        MenuManager.Instance.panelGPGS.GetComponent<GameCenterPopup>().LoggedIn();

		MenuManager.Instance.SetGpgsLoggedin();
	}
	
	public override void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData)
	{
		CloudManager.Instance.CloudConflictSolver(resolvedVersion, localData, serverData);
	}

	public override void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data)
	{
		CloudManager.Instance.onCloudLoaded(data);
	}

	public override void GameServices_onAchievementsLoaded(int statusCode, List<Achievement> data)
	{
	}
	
	#endregion
	
	#region inapp service
	public override void Inapp_onBillingSupported(string yesNo)
	{
	}
	
	public override void Inapp_onEmptyOrder()
	{
	}
	
	public override void Inapp_onItemPurchaseOK(string itemId)
	{
		// Success and failure both reach OnInApp, told apart only by the first argument.
		InAppManager.Instance.OnInApp(true, PluginProps.InAppType.InAppBuyed, itemId);
	}
	
	public override void Inapp_onItemPurchaseNOK(string itemId)
	{
		// Failed and refunded purchases are tracked under an "InApp/..." path ending in the item
		// id before the manager is told.
		PluginScript.Instance.track("InApp/PurchaseNOK/" + itemId);
		
		InAppManager.Instance.OnInApp(false, PluginProps.InAppType.InAppBuyed, itemId);
	}
	
	public override void Inapp_onItemPurchaseRefunded(string itemId)
	{
		PluginScript.Instance.track("InApp/Refounded/" + itemId);
		
		InAppManager.Instance.Refound(itemId);
	}
	#endregion
	
	#region AdsServices
	public override void Adskit_onInterstitialAdClosed(int index)
    {	
		PluginScript.Instance.NotifyInterstitielClosed();
    }

    public override void Adskit_onInterstitialAdLoaded(int index)
    {		
		PluginScript.Instance.NotifyInterstitielLoaded();
    }

	#endregion
}
