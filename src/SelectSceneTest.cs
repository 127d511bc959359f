/*
 * A Stage that shows and hides itself by toggling its GameObject, and turns a level-button click
 * into Values.LevelSelected before opening the LevelSelected stage.
 */
using System;
using UnityEngine;

public class SelectSceneTest : Stage {

	// Use this for initialization
    void Start()
    {
	
	}
	
	// Update is called once per frame
    void Update()
    {
	
	}

    public override void Show(bool doAlpha = false)
    {
        this.gameObject.SetActive(true);

    }

    public override void Hide(Stage next, bool doAlpha = false)
    {
        this.gameObject.SetActive(false);
        if (next != null)
        {
            next.Show();
        }
    }

    public void OnLevelClicked(GameObject go)
    {
        // The button named "basique" maps to level 1.
        if(go.name == "basique"){
            Values.LevelSelected = 1;
        }
        else{
            string str = go.name;
            Debug.Log("OOO = " + str);
            // Example: "btn12" becomes "12", so the level is 12; a remainder that is not a number
            // makes int.Parse throw.
            str = str.Replace("btn", string.Empty);
            Debug.Log("!!! = " + str);
            Values.LevelSelected = int.Parse(str);
        }
        MenuManager.Instance.Show(MenuManager.enumMenuStage.LevelSelected);
    }
}
