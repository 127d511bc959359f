/*
 * Drives the adventure level map. On each enable it waits until a level button exists, places the
 * player marker on the last level seen, then after 0.75 s moves it to the last unlocked level and
 * centres the scroll view once. Show and Hide switch the map, its collider and its scroll
 * container on and off together, and Show asks Facebook for details when connected. Level clicks
 * check lives and unlock state before opening the level-selected stage. Friend markers are kept in
 * a list matched by user id, reused when an id repeats and destroyed on logout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdventureSelector : Stage
{

    /// <summary>
    /// When true, OnLevelClicked lets any level through whatever LastLevelUnlocked holds.
    /// </summary>
    bool unLocked;

    public TestSpline splineManager;
    public GameObject prefabPlayerLevel;

    public PlayerLevel player;

    /// <summary>
    /// loaded, playerMoved and center are three steps that Update runs in order; OnEnable clears
    /// all three.
    /// </summary>
    bool loaded = false;

    bool playerMoved = false;

    public GameObject ScrollContainer;
    public Transform selectorContainerTransform;
    public GameObject targetCollider;
    /// <summary>
    /// Friend markers made by AddFriendLevel, matched by userId; the list's size also sets each new
    /// marker's zOrderDif.
    /// </summary>
    List<PlayerLevel> allFacebookFriends = new List<PlayerLevel>();

    /// <summary>
    /// Time.time when the buttons were found; Update waits 0.75 s past it before animating the
    /// move.
    /// </summary>
    float loadedTime;

    bool center = false;

    public List<UnitySpriteTweenAlpha> specialAlpha;


    // Use this for initialization
    void Start()
    {

    }


    void OnEnable()
    {
        // Clearing these makes Update redo placement, move and centring every time the map is
        // re-enabled.
        loaded = false;
        playerMoved = false;
        center = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!loaded)
        {
            // Polling for btn_lvl1 holds back placement until the level buttons exist; until then
            // playerMoved stays false, so centring waits too.
            if (GameObject.Find("btn_lvl1") != null)
            {
                splineManager.SetPlayerToLevel(Values.LastLevelSeenOnLevelSelector.val);
                loaded = true;
                loadedTime = Time.time;

                // No level unlocked since the last visit means no animated move: with unlocked 5
                // and seen 5, playerMoved is set at once and centring runs in this same frame.
                if (Values.LastLevelUnlocked.val <= Values.LastLevelSeenOnLevelSelector.val)
                {
                    playerMoved = true;
                }
            }
        }
        else if (loaded && !playerMoved && Time.time - loadedTime > 0.75f)
        {
            // The new level is recorded as seen before the move, so the next visit starts there;
            // e.g. seen 3, unlocked 4: placed on 3, then after 0.75 s moved to 4.
            Values.LastLevelSeenOnLevelSelector.val = Values.LastLevelUnlocked.val;
            splineManager.MovePlayerToLevel(Values.LastLevelUnlocked.val);
            playerMoved = true;
        }

        // Centring happens once each time the map is enabled.
        if (playerMoved && !center)
        {
            // Runs only after the move has been started or skipped, so it centres on the marker's
            // target level.
            ScrollContainer.GetComponent<ScrollViewEx>().CenterOnPlayer(splineManager.prefabPerso);
            center = true;
        }
    }

    public override void Show(bool doAlpha = false)
    {
        gameObject.SetActive(true);
        targetCollider.SetActive(true);
        ScrollContainer.SetActive(true);



        // The result goes to MenuManager's GetDetailsSuccess; with no failure callback, a failed
        // request does nothing here.
        if (FacebookPlugin.Instance.isConnected)
        {
            FacebookPlugin.Instance.getDetails(MenuManager.Instance.GetDetailsSuccess, null);
        }
    }

    public override void Hide(Stage next, bool doAlpha = false)
    {
        // Mirrors Show in reverse, then passes doAlpha on to the next stage.
        ScrollContainer.SetActive(false);
        targetCollider.SetActive(false);
        gameObject.SetActive(false);
        if (next != null)
        {
            next.Show(doAlpha);

        }
    }

    public void CheckIfInvitePlayerPlaed()
    {

    }

    /// <summary>
    /// Button names follow "btn_lvl&lt;N&gt;"; a button named "basique" parses as 0 and takes the
    /// override below.
    /// </summary>
    public void OnLevelClicked(GameObject go)
    {
        // With zero lives every level button opens the NoMoreLife stage instead.
        if (LifeManager.Instance.GetLifeNumber() > 0)
        {
            string goName = go.name;
            int levelWanted;
            // "btn_lvl12" becomes 12; a name holding no number leaves 0, which passes the unlock
            // test whenever LastLevelUnlocked.val is 0 or more.
            int.TryParse(goName.Replace("btn_lvl", string.Empty), out levelWanted);

            if (unLocked || levelWanted <= Values.LastLevelUnlocked.val)
            {
                SoundBank.Instance.PlayLevelSelected();
                Values.LevelSelected = levelWanted;
                if (go.name == "basique")
                {
                    Values.LevelSelected = 1;
                }

                MenuManager.Instance.Show(MenuManager.enumMenuStage.LevelSelected);
            }
            else
            {
                Debug.Log("Locked");
            }
        }
        else
        {
            MenuManager.Instance.Show(MenuManager.enumMenuStage.NoMoreLife);
        }

    }

    public void AddFriendLevel(string id, string name, int score)
    {

        // A known id updates that marker's name, score and place rather than adding a second
        // marker.
        foreach (PlayerLevel pl in allFacebookFriends)
        {
            if (pl.userId == id)
            {
                pl.FacebookLoggedIn(id, name);
                pl.SetScore(score);
                splineManager.SetFriendToLevel(pl.gameObject, score);
                return;
            }
        }


        // New markers sit under selectorContainerTransform at unit scale and local origin until
        // the spline places them.
        GameObject localObj = Instantiate(prefabPlayerLevel) as GameObject;
        localObj.transform.SetParent(selectorContainerTransform);
        localObj.transform.localScale = Vector3.one;
        localObj.transform.localPosition = Vector3.zero;

        allFacebookFriends.Add(localObj.GetComponent<PlayerLevel>());
        // Count is read after the Add, so the first friend gets 1 and the second 2.
        localObj.GetComponent<PlayerLevel>().zOrderDif = allFacebookFriends.Count;
        localObj.GetComponent<PlayerLevel>().FacebookLoggedIn(id, name);
        localObj.GetComponent<PlayerLevel>().SetScore(score);
        splineManager.SetFriendToLevel(localObj, score);
    }

    public void OnFacebookLogout()
    {
        foreach (PlayerLevel pl in allFacebookFriends)
        {
            Destroy(pl.gameObject);
        }
        // Clearing after destroying stops AddFriendLevel from matching ids against destroyed
        // markers.
        allFacebookFriends.Clear();
    }



    public void Life_Btn_Clicked()
    {
        Debug.Log("LIFE BUTTON CLICKED " + Time.time);
        // The life collector needs Facebook, so without a connection the login stage opens
        // instead.
        if (FacebookPlugin.Instance.isConnected)
        {
            MenuManager.Instance.Show(MenuManager.enumMenuStage.LifeCollector);
        }
        else
        {
            MenuManager.Instance.Show(MenuManager.enumMenuStage.FacebookLogin);
        }
    }

    public IEnumerator realhide()
    {
        // Same teardown as Hide, delayed 0.5 s and with no next stage; it only runs when started
        // as a coroutine.
        yield return new WaitForSeconds(0.5f);
        ScrollContainer.SetActive(false);
        targetCollider.SetActive(false);
        gameObject.SetActive(false);
    }
}
