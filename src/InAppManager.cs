/*
 * A singleton that handles purchase results from PluginScript's InAppTransaction event. On success
 * it grants gold or unlocks a boost for known product identifiers, records a paid flag in
 * PlayerPrefs that turns ads off, and shows a message popup that closes after two seconds. Start
 * subscribes and calls checkL, so a stored flag hides ads at launch; OnDestroy unsubscribes. The
 * flag is stored under "l" as Encrypt("removeads", key), where the key is a random number kept per
 * device under "sesame", and checkL decrypts it and compares.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class InAppManager : MonoBehaviour
{

    /// <summary>
    /// Set true by any recognised purchase; setL writes it to PlayerPrefs and checkL sets it back
    /// from storage.
    /// </summary>
    private bool paid;

    private static InAppManager _instance;
    public static InAppManager Instance
    {
        get { return InAppManager._instance; }
    }

    public GameObject messagePopup;
    public UILabel messageLabel;

    public List<PubFaker> pubFakers;

    private void Awake()
    {
        // A second manager destroys the stored instance component and its own game object,
        // returning before it replaces _instance.
        if ((InAppManager._instance != null) && (InAppManager._instance != this))
        {
            Debug.Log("OUPS");
            Destroy(InAppManager._instance);
            Destroy(this.gameObject);
            return;
        }

        InAppManager._instance = this;

    }

    void Start()
    {
        PluginScript.Instance.InAppTransaction += OnInApp;

        checkL();
    }
    void OnDestroy()
    {
        // Unity's bool conversion treats a destroyed PluginScript as false, so unsubscribing is
        // skipped during teardown.
        if (PluginScript.Instance)
        {
            PluginScript.Instance.InAppTransaction -= OnInApp;
        }
    }


    void Update()
    {

    }


    /// <summary>
    /// buy false shows the error popup; buy true tracks success, applies the reward for the
    /// identifier, marks the game paid and shows a success popup.
    /// </summary>
    public void OnInApp(bool buy, PluginProps.InAppType type, string identifier)
    {
        Debug.Log("HAHAHAH");
        if (buy)
        {
            PluginScript.Instance.track("InApp/BuyOk/" + identifier);
            string txt = string.Empty;

			// Gold amounts here must match those shown and offered by InAppItem for the same
			// product.
			switch (identifier) {
				case "com.renrivan.game.magicmatch3.1500golds":
					GoldManager.Instance.GiveGold(1500, false);
					txt = TextManager.translate ["InAppGoldTittle"].Replace ("%1s", string.Empty + 1500);
					break;
				case "com.renrivan.game.magicmatch3.4000golds":
					GoldManager.Instance.GiveGold (4000, false);
					txt = TextManager.translate ["InAppGoldTittle"].Replace ("%1s", string.Empty + 4000);
					break;
				case "com.renrivan.game.magicmatch3.10000golds":
					GoldManager.Instance.GiveGold (10000, false);
					txt = TextManager.translate ["InAppGoldTittle"].Replace ("%1s", string.Empty + 10000);
					break;
				case "com.renrivan.game.magicmatch3.25000golds":
					GoldManager.Instance.GiveGold (25000, false);
					txt = TextManager.translate ["InAppGoldTittle"].Replace ("%1s", string.Empty + 25000);
					break;
				case "com.renrivan.game.magicmatch3.100000golds":
					GoldManager.Instance.GiveGold (100000, false);
					txt = TextManager.translate ["InAppGoldTittle"].Replace ("%1s", string.Empty + 100000);
					break;
				case "com.renrivan.game.magicmatch3.manaboost":
					Values.ManaboostUnlocked.val = true;
					txt = TextManager.translate ["InAppManaTittle"];
					break;
				case "com.renrivan.game.magicmatch3.goldboost":
					Values.GoldboostUnlocked.val = true;
					txt = TextManager.translate ["InAppBoostGoldTittle"];
					break;
				case "com.renrivan.game.magicmatch3.lifeboost":
					Values.LifeboostUnlocked.val = true;
					txt = TextManager.translate ["InAppLifeTittle"];
					break;

				// An unknown identifier returns before PaidAndroidInApp, so it grants nothing,
				// sets no paid flag and shows no popup.
				default:
					Debug.Log ("WRONGINAPPNAME");
					return;
				
			}
			// Runs for every recognised purchase, boosts included, so any purchase removes ads.
			PaidAndroidInApp ();
        
			// The char '"' concatenated with the string wraps txt in double quotes before it
			// replaces "%1s".
			messageLabel.text = TextManager.translate["InAppSucess"].Replace("%1s", '"' + txt + '"');

            messagePopup.SetActive(true);
            StartCoroutine(closeMessage());

            // refresh IAP UI, when it is open; its Show refreshes it otherwise
            InAppPanel panel = FindObjectOfType<InAppPanel>();
            if (panel != null)
                panel.Refresh();
            
        }
        else
        {
            
            messageLabel.text = TextManager.translate["InAppError"];
        messagePopup.SetActive(true);
            
            StartCoroutine(closeMessage());

            
        }
    }

    /// <summary>
    /// Started after each popup so it hides after two seconds; popups opened in quick succession
    /// each start their own timer.
    /// </summary>
    public IEnumerator closeMessage()
    {
        yield return new WaitForSeconds(2f);
        messagePopup.SetActive(false);
    }

    /// <summary>
    /// PaidIOSInApp and PaidWP8InApp do the same: set paid, persist it, then reapply it through
    /// checkL.
    /// </summary>
    public void PaidAndroidInApp()
    {

      
        paid = true;
        setL();
        checkL();
    }


    public void PaidIOSInApp()
    {

        paid = true;
        setL();
        checkL();
    }


    /// <summary>
    /// Stores the encrypted marker when paid, or an empty string otherwise, and saves PlayerPrefs
    /// at once.
    /// </summary>
    public void setL()
    {
        if (paid)
            PlayerPrefs.SetString("l", Encrypt("removeads", getMagicKey()));
        else
            PlayerPrefs.SetString("l", string.Empty);
        PlayerPrefs.Save();
    }

    public void checkL()
    {
        // An empty value turns ads on; a value that does not decrypt to "removeads" leaves pub
        // unchanged.
        string s = PlayerPrefs.GetString("l", string.Empty);
        if (s != string.Empty)
        {
            if (Decrypt(s, getMagicKey()) == "removeads")
            {
                paid = true;

                // Hides fake ad objects in the scene as well as the plugin's real ads.
                RemoveAds();
                PluginScript.Instance.hidePub(PluginProps.AdProviders.ALL);
                PluginScript.Instance.pub = false;
            }
        }
        else
        {
            PluginScript.Instance.pub = true;
        }
    }


    public void PaidWP8InApp()
    {
      
        paid = true;

        setL();
        checkL();
    }

    public void RefundedWP8InApp()
    {
     
        // Clearing paid writes an empty string, so checkL takes the else branch and turns ads back
        // on.
        paid = false;
        setL();
        checkL();
    }
    

    #region scrambler_paid
    /// <summary>
    /// XORs each character with the key character at the same position, cycling the key, and writes
    /// each result as four decimal digits; for example 'r' (114) XOR '1' (49) = 67 gives "0067".
    /// </summary>
    public static string Encrypt(string strIn, string strKey)
    {
        string outvalue = string.Empty;
        for (int i = 0; i < strIn.Length; i++)
        {
            outvalue += string.Format("{0:0000}", (strIn[i] ^ strKey[i % strKey.Length]));
        }
        return outvalue;
    }

    /// <summary>
    /// Created once per device from Random.Range(1000000, 2000000) and saved, so later calls return
    /// the same key; if it is cleared, the stored marker no longer decrypts to "removeads".
    /// </summary>
    public static string getMagicKey()
    {
        string ret = PlayerPrefs.GetString("sesame", string.Empty);
        if (ret == string.Empty)
        {
            ret = UnityEngine.Random.Range(1000000, 2000000).ToString();
            PlayerPrefs.SetString("sesame", ret);
            PlayerPrefs.Save();
        }
        return ret;
    }

    /// <summary>
    /// Reverses Encrypt: each four-digit group is parsed as a byte and XORed with key character i/4
    /// cycling, so the input length must be a multiple of four.
    /// </summary>
    public static string Decrypt(string strIn, string strKey)
    {

        string outvalue = string.Empty;
        for (int i = 0; i < strIn.Length; i += 4)
        {
            byte K = Convert.ToByte(strIn.Substring(i, 4));
            outvalue += (char)(K ^ strKey[((i / 4) % strKey.Length)]);
        }
        return outvalue;
    }
    #endregion

	/// <summary>
	/// The done message is shown as soon as the restore request is made, whatever the outcome.
	/// </summary>
	public void RestorePurchase(){
		PluginScript.Instance.restorePurchases ();
		messageLabel.text = TextManager.translate ["restore_done" ];
		messagePopup.SetActive (true);
		StartCoroutine (closeMessage());
	}

    /// <summary>
    /// Only resets boost unlocks; gold already given and the paid flag are not changed.
    /// </summary>
    public void Refound(string itemId) {

        switch (itemId) {
            case "com.renrivan.game.magicmatch3.manaboost":
                Values.ManaboostUnlocked.val = false;
                break;
            case "com.renrivan.game.magicmatch3.goldboost":
                Values.GoldboostUnlocked.val = false;
                break;
                case "com.renrivan.game.magicmatch3.lifeboost":
                Values.LifeboostUnlocked.val = false;
                break;
        }
    }

    private void RemoveAds() {
        // FindObjectsOfType returns only active objects, so fake ads that are inactive now are not
        // hidden.
        PubFaker[] pubs = FindObjectsOfType<PubFaker>();
        for (int i = 0; i < pubs.Length; i++) {
            pubs[i].HidePub();
        }
    }
	

}
