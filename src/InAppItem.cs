/*
 * A shop entry: when enabled it sets its icon and label from ItemType and hides itself if that
 * boost is already unlocked; when clicked it tracks the attempt and asks PluginScript to show a
 * purchase dialog for the matching store product. Refresh repeats only the unlocked check, so it
 * can be called after a purchase without resetting visuals. Each ItemType maps to a fixed index in
 * PluginScript.Instance.listInApp (GoldPack1 to GoldPack5 are 0 to 4, ManaBoost 5, GoldGainBoost
 * 6, LifeGainBoost 7), so that list's order must match.
 */
using UnityEngine;

public class InAppItem : MonoBehaviour {

	public UISprite Icon;
	public UILabel ItemLabel;
    public UILabel PriceLabel;

	/// <summary>
	/// Chooses the icon, label, store index and dialog texts in every switch below; a type without
	/// a case leaves the entry untouched and its button does nothing.
	/// </summary>
	public GlobalEnums.InAppItemType ItemType;

    public string inAppString;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Hides the entry once its boost is owned; gold packs have no case here, so they stay visible
    /// and can be bought again.
    /// </summary>
    public void Refresh() {
        switch (ItemType)
        {
            case GlobalEnums.InAppItemType.ManaBoost:
                if (Values.ManaboostUnlocked.val)
                {
                    gameObject.SetActive(false);
                }
                break;
            case GlobalEnums.InAppItemType.GoldGainBoost:
                if (Values.GoldboostUnlocked.val)
                {
                    gameObject.SetActive(false);
                }
                break;
            case GlobalEnums.InAppItemType.LifeGainBoost:
                if (Values.LifeboostUnlocked.val)
                {
                    gameObject.SetActive(false);
                }
                break;
        }
    }

    void OnEnable() {
        switch (ItemType)
        {
            // The five gold packs share the same 80x80 gold icon and differ only in the amount
            // text, which must match the amount InAppManager grants for that product.
            case GlobalEnums.InAppItemType.GoldPack1:
                Icon.spriteName = "Icon_Gold";
                Icon.width = 80;
                Icon.height = 80;
                ItemLabel.text = "+ 1500";
                break;
            case GlobalEnums.InAppItemType.GoldPack2:
                Icon.spriteName = "Icon_Gold";
                Icon.width = 80;
                Icon.height = 80;
                ItemLabel.text = "+ 4000";
                break;
            case GlobalEnums.InAppItemType.GoldPack3:
                Icon.spriteName = "Icon_Gold";
                Icon.width = 80;
                Icon.height = 80;
                ItemLabel.text = "+ 10000";
                break;
            case GlobalEnums.InAppItemType.GoldPack4:
                Icon.spriteName = "Icon_Gold";
                Icon.width = 80;
                Icon.height = 80;
                ItemLabel.text = "+ 25000";
                break;
            case GlobalEnums.InAppItemType.GoldPack5:
                Icon.spriteName = "Icon_Gold";
                Icon.width = 80;
                Icon.height = 80;
                ItemLabel.text = "+ 100000";
                break;
            // The mana icon is not square, so it gets its own 70x86 size.
            case GlobalEnums.InAppItemType.ManaBoost:
                Icon.spriteName = "ICN_Mana";
                Icon.width = 70;
                Icon.height = 86;
                // Boost labels come from TextManager keys, while gold labels are fixed numeric
                // strings.
                ItemLabel.text = TextManager.translate["Mana_Boost"];
                // Checked after the visuals are set, so an owned boost is hidden as soon as it is
                // enabled.
                if (Values.ManaboostUnlocked.val)
                {
                    gameObject.SetActive(false);
                }
                break;
            case GlobalEnums.InAppItemType.GoldGainBoost:
                Icon.spriteName = "Icon_Gold";
                Icon.width = 80;
                Icon.height = 80;
                ItemLabel.text = TextManager.translate["Gold_Boost"];
                if (Values.GoldboostUnlocked.val)
                {
                    gameObject.SetActive(false);
                }
                break;
            case GlobalEnums.InAppItemType.LifeGainBoost:
                Icon.spriteName = "Icon_HP";
                Icon.width = 80;
                Icon.height = 80;
                ItemLabel.text = TextManager.translate["Life_Boost"];
                if (Values.LifeboostUnlocked.val)
                {
                    gameObject.SetActive(false);
                }
                break;
        }

        
    }

    /// <summary>
    /// Plays the click sound, then for the item's type tracks the try and opens the store dialog
    /// with a translated title and description.
    /// </summary>
    public void Btn_Buy_Clicked() {
        SoundBank.Instance.PlayMenuClick();
        switch (ItemType)
        {
            case GlobalEnums.InAppItemType.GoldPack1:
                // Tracks "InApp/TryBuy/" plus the store identifier; InAppManager later tracks
                // "InApp/BuyOk/" with the same identifier when the purchase succeeds.
                PluginScript.Instance.track("InApp/TryBuy/" + PluginScript.Instance.listInApp[0].identifier);
                // "%1s" in both texts is replaced by the amount, and the InAppAds text is appended
                // after a space; for example GoldPack1 gives the gold title with 1500 in place of
                // "%1s".
                PluginScript.Instance.showBuyFeature(PluginScript.Instance.listInApp[0].identifier, 
					TextManager.translate ["InAppGoldTittle"].Replace("%1s", "1500"), 
					TextManager.translate ["InAppGold"].Replace("%1s", "1500")+" "+TextManager.translate["InAppAds"]);
                break;
            case GlobalEnums.InAppItemType.GoldPack2:
                PluginScript.Instance.track("InApp/TryBuy/" + PluginScript.Instance.listInApp[1].identifier);
				PluginScript.Instance.showBuyFeature(PluginScript.Instance.listInApp[1].identifier, 
					TextManager.translate ["InAppGoldTittle"].Replace("%1s", "4000"), 
					TextManager.translate ["InAppGold"].Replace("%1s", "4000")+" "+TextManager.translate["InAppAds"]);
                break;
            case GlobalEnums.InAppItemType.GoldPack3:
                PluginScript.Instance.track("InApp/TryBuy/" + PluginScript.Instance.listInApp[2].identifier);
                PluginScript.Instance.showBuyFeature(PluginScript.Instance.listInApp[2].identifier, 
					TextManager.translate ["InAppGoldTittle"].Replace("%1s", "10000"), 
					TextManager.translate ["InAppGold"].Replace("%1s", "10000")+" "+TextManager.translate["InAppAds"]);
                break;
            case GlobalEnums.InAppItemType.GoldPack4:
                PluginScript.Instance.track("InApp/TryBuy/" + PluginScript.Instance.listInApp[3].identifier);
			    PluginScript.Instance.showBuyFeature(PluginScript.Instance.listInApp[3].identifier, 
					TextManager.translate ["InAppGoldTittle"].Replace("%1s", "25000"), 
					TextManager.translate ["InAppGold"].Replace("%1s", "25000")+" "+TextManager.translate["InAppAds"]);
                break;
            case GlobalEnums.InAppItemType.GoldPack5:
                PluginScript.Instance.track("InApp/TryBuy/" + PluginScript.Instance.listInApp[4].identifier);
                PluginScript.Instance.showBuyFeature(PluginScript.Instance.listInApp[4].identifier, 
					TextManager.translate ["InAppGoldTittle"].Replace("%1s", "100000"), 
					TextManager.translate ["InAppGold"].Replace("%1s", "100000")+" "+TextManager.translate["InAppAds"]);
                break;
            // Boost dialogs use fixed titles and descriptions with no placeholder replacement.
            case GlobalEnums.InAppItemType.ManaBoost:
                PluginScript.Instance.track("InApp/TryBuy/" + PluginScript.Instance.listInApp[5].identifier);
			                PluginScript.Instance.showBuyFeature(PluginScript.Instance.listInApp[5].identifier, 
			                                                     TextManager.translate ["InAppManaTittle"], 
			                                                     TextManager.translate ["InAppMana"]+" "+TextManager.translate["InAppAds"]);
                break;
            case GlobalEnums.InAppItemType.GoldGainBoost:
                PluginScript.Instance.track("InApp/TryBuy/" + PluginScript.Instance.listInApp[6].identifier);
				PluginScript.Instance.showBuyFeature(PluginScript.Instance.listInApp[6].identifier, 
					TextManager.translate ["InAppBoostGoldTittle"], 
					TextManager.translate ["InAppBoostGold"]+" "+TextManager.translate["InAppAds"]);
                break;
            case GlobalEnums.InAppItemType.LifeGainBoost:
                // listInApp needs at least eight entries, since LifeGainBoost reads index 7.
                PluginScript.Instance.track("InApp/TryBuy/" + PluginScript.Instance.listInApp[7].identifier);
				PluginScript.Instance.showBuyFeature(PluginScript.Instance.listInApp[7].identifier, 
					TextManager.translate ["InAppLifeTittle"], 
					TextManager.translate ["InAppLife"]+" "+TextManager.translate["InAppAds"]);
                break;
        }
	}
}
