/*
 * Settings panel with sound and music toggles and a Facebook logout button. Each toggle flips its
 * saved flag in Values and calls UpdateIcons, which draws an enabled option in white and a
 * disabled one dimmed; OnEnable repaints the icons the same way. Show reveals the logout button
 * only while the Facebook plugin reports a connection. Logging out hides the button again and
 * notifies the adventure panel.
 */
using UnityEngine;
using System.Collections;

public class Settings : Stage
{
    public UISprite sound;
    public UISprite music;

    public GameObject btn_Facebook;

    // Use this for initialization
    void Start()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    void OnEnable()
    {
        UpdateIcons();
    }

    private void UpdateIcons()
    {
        if (Values.musicEnabled.val)
        {
            music.color = new Color(1, 1, 1);
        }
        else
        {
            // A disabled option is tinted to a third of full brightness.
            music.color = new Color(0.33f, 0.33f, 0.33f);
        } 
        if (Values.soundEnabled.val)
        {
            sound.color = new Color(1, 1, 1);
        }
        else
        {
            sound.color = new Color(0.33f, 0.33f, 0.33f);
        }
    }

    public override void Show(bool doAlpha)
    {
        gameObject.SetActive(true);

        // The logout button's visibility is settled on each Show, from the plugin's state at that
        // moment.
        if (FacebookPlugin.Instance.isConnected)
        {
            btn_Facebook.SetActive(true);
        }
        else
        {
            btn_Facebook.SetActive(false);
        }
    }

    public override void Hide(Stage next, bool doAlpha)
    {
        gameObject.SetActive(false);

        if (next != null)
        {
            next.Show(doAlpha);
        }
    }

    public IEnumerator realhide()
    {
        yield return new WaitForSeconds(0.5f);

        gameObject.SetActive(false);
    }

    public void realHideV2()
    {
        gameObject.SetActive(false);
    }

    /*------------------------------------------------------- buttons */

    public void Btn_Sound()
    {
        Values.soundEnabled.val = !Values.soundEnabled.val;
        
		// The click plays after the flip, so it is heard only when sound has just been turned on.
		if (Values.soundEnabled.val)
        {
            SoundBank.Instance.PlayMenuClick();
        }
        UpdateIcons();
    }

    public void Btn_Music()
    {
        Values.musicEnabled.val = !Values.musicEnabled.val;

        // The click follows the sound flag, not the music flag, so toggling music is silent while
        // sound is off.
        if (Values.soundEnabled.val)
        {
            SoundBank.Instance.PlayMenuClick();
        }
        // Music starts or stops at once to match the new setting.
        if (Values.musicEnabled.val)
        {
            SoundBank.Instance.StartMenuMusic();
        }
        else
        {
            SoundBank.Instance.StopMenuMusic();            
        }
        UpdateIcons();
    }

    public void Btn_Logout_Clicked()
    {
        FacebookPlugin.Instance.Logout();
        btn_Facebook.gameObject.SetActive(false);
        // The adventure selector is reached through MenuManager's panelAventure and its
        // AdventureSelector component.
        MenuManager.Instance.panelAventure.GetComponent<AdventureSelector>().OnFacebookLogout();
    }
}
