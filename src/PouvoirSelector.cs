/*
 * Panel where the player fills one of three spell slots with one of six spells.
 * Values.pouvoirSelectIndex names the slot being edited, and Values.pouvoirSelected1 to 3 hold
 * each slot's spell. OnEnable shows that slot's icon, arrow and description, and Show greys out
 * spells that cannot be picked. SpellClicked writes the clicked spell into the slot and its saved
 * preference, and Update keeps the icons current and hides Done while two slots share a spell.
 * Btn_Done_Pressed hands the close to the menu or game manager, depending on the loaded scene.
 */
using UnityEngine;
using System.Collections;

public class PouvoirSelector : Stage
{
	/// <summary>
	/// Holds the description of the spell last shown or clicked, as its translated name and
	/// description joined by " : ".
	/// </summary>
	public UILabel pouvoirlabel;
	/// <summary>
	/// Icon sprites for slots 1 to 3; OnEnable moves each onto the position of its matching
	/// spellNRef sprite.
	/// </summary>
	public UISprite pouvoir1;
    public UISprite spell1Ref;
	public  UISprite pouvoir2;
    public UISprite spell2Ref;
	public  UISprite pouvoir3;
    public UISprite spell3Ref;

    /// <summary>
    /// Active only while the three slots hold three different spells, as Update decides each frame.
    /// </summary>
    public GameObject DoneBtn;

    /// <summary>
    /// Arrows marking the slot being edited; only the one for pouvoirSelectIndex is turned on.
    /// </summary>
    public GameObject arrow1;
	public GameObject arrow2;
	public GameObject arrow3;

    /// <summary>
    /// Selection markers for btn_Spell1 to btn_Spell6 in the order fioleExplosive, poudreExplosive,
    /// frogRain, supprCouleur, fioleTemporelle, moreMoveGem; SetSelectedForThisType and
    /// ActivateItems map each spell to its marker.
    /// </summary>
    public GameObject Selected1;
    public GameObject Selected2;
    public GameObject Selected3;
    public GameObject Selected4;
    public GameObject Selected5;
    public GameObject Selected6;

    void Start()
    {
    }
    
    void OnDisable()
    {
    }

    void OnEnable()
    {
        // Snap each icon onto its reference sprite so it starts at its slot's position whenever
        // the panel is enabled.
        pouvoir1.transform.localPosition = spell1Ref.transform.localPosition;
        pouvoir2.transform.localPosition = spell2Ref.transform.localPosition;
        pouvoir3.transform.localPosition = spell3Ref.transform.localPosition;

        // Only the edited slot's icon is visible; an index outside 1 to 3 hides all three.
        pouvoir1.gameObject.SetActive(Values.pouvoirSelectIndex == 1);
        pouvoir2.gameObject.SetActive(Values.pouvoirSelectIndex == 2);
        pouvoir3.gameObject.SetActive(Values.pouvoirSelectIndex == 3);

		// Default kept when pouvoirSelectIndex is not 1, 2 or 3; in that case no arrow changes and
		// the fioleExplosive text is shown.
		GlobalEnums.pouvoirType pSelected = GlobalEnums.pouvoirType.fioleExplosive;
	
        if (Values.pouvoirSelectIndex == 1)
        {
            pSelected = Values.pouvoirSelected1;
            arrow1.SetActive(true);
			arrow2.SetActive(false);
			arrow3.SetActive(false);
        }
        if (Values.pouvoirSelectIndex == 2)
        {
            pSelected = Values.pouvoirSelected2;
			arrow1.SetActive(false);
			arrow2.SetActive(true);
			arrow3.SetActive(false);
        }
        if (Values.pouvoirSelectIndex == 3)
        {
            pSelected = Values.pouvoirSelected3;
			arrow1.SetActive(false);
			arrow2.SetActive(false);
			arrow3.SetActive(true);
        }
 
        // Each case joins the spell's _name and _desc entries from TextManager.translate; a type
        // with no case, such as none, leaves the label unchanged.
        switch (pSelected)
        {
            case GlobalEnums.pouvoirType.fioleExplosive:
                // Translation keys use display names that differ from the enum names, e.g.
                // fioleExplosive reads Explosion and moreMoveGem reads Freeze; SpellClicked uses
                // the same pairs.
                pouvoirlabel.text = TextManager.translate["Explosion_name"] + " : " + TextManager.translate["Explosion_desc"];
                break;
            case GlobalEnums.pouvoirType.poudreExplosive:
                pouvoirlabel.text = TextManager.translate["MagicLine_name"] + " : " + TextManager.translate["MagicLine_desc"];
                break;
            case GlobalEnums.pouvoirType.frogRain:
			pouvoirlabel.text = TextManager.translate["MagicMissile_name"] + " : " + TextManager.translate["MagicMissile_desc"];
                break;
            case GlobalEnums.pouvoirType.supprCouleur:
			pouvoirlabel.text = TextManager.translate["ColorBomb_name"] + " : " + TextManager.translate["ColorBomb_desc"];
                break;
            case GlobalEnums.pouvoirType.fioleTemporelle:
			pouvoirlabel.text = TextManager.translate["TemporalDistortion_name"] + " : " + TextManager.translate["TemporalDistortion_desc"];
                break;
            case GlobalEnums.pouvoirType.moreMoveGem:
			pouvoirlabel.text = TextManager.translate["Freeze_name"] + " : " + TextManager.translate["Freeze_desc"];
                break;
        }
    }

    void Update () 
    {

		// The loop runs each of the three icon assignments once, so every frame the icons follow
		// the current Values.pouvoirSelected1 to 3.
		for (int i = 0; i < 3; i++) {
			if (i == 0) {
				pouvoir1.spriteName = Values.GetPouvoirIcon(Values.pouvoirSelected1);
			}
			if (i == 1) {
				pouvoir2.spriteName = Values.GetPouvoirIcon(Values.pouvoirSelected2);
			}
			if (i == 2) {
				pouvoir3.spriteName = Values.GetPouvoirIcon(Values.pouvoirSelected3);
			}
		}
        // Any two slots sharing a spell hide Done: slots holding frogRain, supprCouleur, frogRain
        // hide it, while frogRain, supprCouleur, fioleTemporelle show it; Btn_Done_Pressed repeats
        // the same test.
        if (Values.pouvoirSelected1 == Values.pouvoirSelected2 || Values.pouvoirSelected1 == Values.pouvoirSelected3 || Values.pouvoirSelected2 == Values.pouvoirSelected3)
        {
            DoneBtn.SetActive(false);
        }
        else
        {
            DoneBtn.SetActive(true);
        }
	}

    /// <summary>
    /// Deactivates the panel one second after being started as a coroutine.
    /// </summary>
    public IEnumerator realHide()
    {
        yield return new WaitForSeconds(1.0f);

        gameObject.SetActive(false);
    }

    public override void Show(bool doAlpha)
    {
        gameObject.SetActive(true);
        // Full scale is restored before the spell buttons are refreshed.
        transform.localScale = new Vector3(1,1,1);
        ActivateItems();
    }

    /// <summary>
    /// For each of the six spells, greys out and disables its button and hides its marker when
    /// GetSpellLevelAct gives zero or less or another slot already holds it. Otherwise the button
    /// is enabled, and its marker shows only when the edited slot holds that spell. Example:
    /// editing slot 2 with slots frogRain, poudreExplosive, supprCouleur disables frogRain and
    /// supprCouleur, and enables and marks poudreExplosive. The other three spells are enabled and
    /// unmarked if their level is above zero.
    /// </summary>
    public void ActivateItems() 
    {
        // A spell held by the edited slot itself does not count as taken, so it stays pickable and
        // can be marked.
        if(Values.GetSpellLevelAct(GlobalEnums.pouvoirType.fioleExplosive) <= 0 || 
            (Values.pouvoirSelected1 == GlobalEnums.pouvoirType.fioleExplosive && Values.pouvoirSelectIndex != 1) ||
            (Values.pouvoirSelected2 == GlobalEnums.pouvoirType.fioleExplosive && Values.pouvoirSelectIndex != 2)||
            (Values.pouvoirSelected3 == GlobalEnums.pouvoirType.fioleExplosive && Values.pouvoirSelectIndex != 3))
        {
            // Buttons are looked up by scene name, and GameObject.Find returns only active
            // objects, so these buttons must be active when this runs.
            GameObject spell1 = GameObject.Find("btn_Spell1");
            // The disabled look is 40% grey at 40% alpha, and disabling the UIButton stops clicks.
            spell1.GetComponent<UISprite>().color =  new Color(0.4f, 0.4f, 0.4f, 0.4f);
            spell1.GetComponent<UIButton>().enabled = false;

            // An unavailable spell never shows its selection marker.
            Selected1.SetActive(false);
        }
        else
        {
            GameObject spell1 = GameObject.Find("btn_Spell1");
            // Full white at full alpha restores the normal look.
            spell1.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
            spell1.GetComponent<UIButton>().enabled = true;

            // The marker shows only when the slot being edited holds this spell.
            if ((Values.pouvoirSelectIndex == 1 && Values.pouvoirSelected1 == GlobalEnums.pouvoirType.fioleExplosive) ||
                (Values.pouvoirSelectIndex == 2 && Values.pouvoirSelected2 == GlobalEnums.pouvoirType.fioleExplosive) ||
                (Values.pouvoirSelectIndex == 3 && Values.pouvoirSelected3 == GlobalEnums.pouvoirType.fioleExplosive))
            {
                Selected1.SetActive(true);
            }
            else 
            {
                Selected1.SetActive(false);
            }
        }
        // Same rule for poudreExplosive, on btn_Spell2 with Selected2.
        if (Values.GetSpellLevelAct(GlobalEnums.pouvoirType.poudreExplosive) <= 0 ||
            (Values.pouvoirSelected1 == GlobalEnums.pouvoirType.poudreExplosive && Values.pouvoirSelectIndex != 1) ||
            (Values.pouvoirSelected2 == GlobalEnums.pouvoirType.poudreExplosive && Values.pouvoirSelectIndex != 2) ||
            (Values.pouvoirSelected3 == GlobalEnums.pouvoirType.poudreExplosive && Values.pouvoirSelectIndex != 3))
        {
            GameObject spell1 = GameObject.Find("btn_Spell2");
            spell1.GetComponent<UISprite>().color = new Color(0.4f, 0.4f, 0.4f, 0.4f);
            spell1.GetComponent<UIButton>().enabled = false;

            Selected2.SetActive(false);
        }
        else
        {
            GameObject spell1 = GameObject.Find("btn_Spell2");
            spell1.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
            spell1.GetComponent<UIButton>().enabled = true;
            if ((Values.pouvoirSelectIndex == 1 && Values.pouvoirSelected1 == GlobalEnums.pouvoirType.poudreExplosive) ||
                (Values.pouvoirSelectIndex == 2 && Values.pouvoirSelected2 == GlobalEnums.pouvoirType.poudreExplosive) ||
                (Values.pouvoirSelectIndex == 3 && Values.pouvoirSelected3 == GlobalEnums.pouvoirType.poudreExplosive))
            {
                Selected2.SetActive(true);
            }
            else
            {
                Selected2.SetActive(false);
            }
        }

        // Same rule for frogRain, on btn_Spell3 with Selected3.
        if (Values.GetSpellLevelAct(GlobalEnums.pouvoirType.frogRain) <= 0 ||
            (Values.pouvoirSelected1 == GlobalEnums.pouvoirType.frogRain && Values.pouvoirSelectIndex != 1) ||
            (Values.pouvoirSelected2 == GlobalEnums.pouvoirType.frogRain && Values.pouvoirSelectIndex != 2) ||
            (Values.pouvoirSelected3 == GlobalEnums.pouvoirType.frogRain && Values.pouvoirSelectIndex != 3))
        {
            GameObject spell1 = GameObject.Find("btn_Spell3");
            spell1.GetComponent<UISprite>().color = new Color(0.4f, 0.4f, 0.4f, 0.4f);
            spell1.GetComponent<UIButton>().enabled = false;

            Selected3.SetActive(false);
        }
        else
        {
            GameObject spell1 = GameObject.Find("btn_Spell3");
            spell1.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
            spell1.GetComponent<UIButton>().enabled = true;
            if ((Values.pouvoirSelectIndex == 1 && Values.pouvoirSelected1 == GlobalEnums.pouvoirType.frogRain) ||
                (Values.pouvoirSelectIndex == 2 && Values.pouvoirSelected2 == GlobalEnums.pouvoirType.frogRain) ||
                (Values.pouvoirSelectIndex == 3 && Values.pouvoirSelected3 == GlobalEnums.pouvoirType.frogRain))
            {
                Selected3.SetActive(true);
            }
            else
            {
                Selected3.SetActive(false);
            }
        }
        // Same rule for supprCouleur, on btn_Spell4 with Selected4.
        if (Values.GetSpellLevelAct(GlobalEnums.pouvoirType.supprCouleur) <= 0 ||
            (Values.pouvoirSelected1 == GlobalEnums.pouvoirType.supprCouleur && Values.pouvoirSelectIndex != 1) ||
            (Values.pouvoirSelected2 == GlobalEnums.pouvoirType.supprCouleur && Values.pouvoirSelectIndex != 2) ||
            (Values.pouvoirSelected3 == GlobalEnums.pouvoirType.supprCouleur && Values.pouvoirSelectIndex != 3))
        {
            GameObject spell1 = GameObject.Find("btn_Spell4");
            spell1.GetComponent<UISprite>().color = new Color(0.4f, 0.4f, 0.4f, 0.4f);
            spell1.GetComponent<UIButton>().enabled = false;

            Selected4.SetActive(false);
        }
        else
        {
            GameObject spell1 = GameObject.Find("btn_Spell4");
            spell1.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
            spell1.GetComponent<UIButton>().enabled = true;
            if ((Values.pouvoirSelectIndex == 1 && Values.pouvoirSelected1 == GlobalEnums.pouvoirType.supprCouleur) ||
                (Values.pouvoirSelectIndex == 2 && Values.pouvoirSelected2 == GlobalEnums.pouvoirType.supprCouleur) ||
                (Values.pouvoirSelectIndex == 3 && Values.pouvoirSelected3 == GlobalEnums.pouvoirType.supprCouleur))
            {
                Selected4.SetActive(true);
            }
            else
            {
                Selected4.SetActive(false);
            }
        }
        // Same rule for fioleTemporelle, on btn_Spell5 with Selected5.
        if (Values.GetSpellLevelAct(GlobalEnums.pouvoirType.fioleTemporelle) <= 0 ||
            (Values.pouvoirSelected1 == GlobalEnums.pouvoirType.fioleTemporelle && Values.pouvoirSelectIndex != 1) ||
            (Values.pouvoirSelected2 == GlobalEnums.pouvoirType.fioleTemporelle && Values.pouvoirSelectIndex != 2) ||
            (Values.pouvoirSelected3 == GlobalEnums.pouvoirType.fioleTemporelle && Values.pouvoirSelectIndex != 3))
        {
            GameObject spell1 = GameObject.Find("btn_Spell5");
            spell1.GetComponent<UISprite>().color = new Color(0.4f, 0.4f, 0.4f, 0.4f);
            spell1.GetComponent<UIButton>().enabled = false;

            Selected5.SetActive(false);
        }
        else
        {
            GameObject spell1 = GameObject.Find("btn_Spell5");
            spell1.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
            spell1.GetComponent<UIButton>().enabled = true;
            if ((Values.pouvoirSelectIndex == 1 && Values.pouvoirSelected1 == GlobalEnums.pouvoirType.fioleTemporelle) ||
                (Values.pouvoirSelectIndex == 2 && Values.pouvoirSelected2 == GlobalEnums.pouvoirType.fioleTemporelle) ||
                (Values.pouvoirSelectIndex == 3 && Values.pouvoirSelected3 == GlobalEnums.pouvoirType.fioleTemporelle))
            {
                Selected5.SetActive(true);
            }
            else
            {
                Selected5.SetActive(false);
            }
        }
        // Same rule for moreMoveGem, on btn_Spell6 with Selected6.
        if (Values.GetSpellLevelAct(GlobalEnums.pouvoirType.moreMoveGem) <= 0 ||
            (Values.pouvoirSelected1 == GlobalEnums.pouvoirType.moreMoveGem && Values.pouvoirSelectIndex != 1) ||
            (Values.pouvoirSelected2 == GlobalEnums.pouvoirType.moreMoveGem && Values.pouvoirSelectIndex != 2) ||
            (Values.pouvoirSelected3 == GlobalEnums.pouvoirType.moreMoveGem && Values.pouvoirSelectIndex != 3))
        {
            GameObject spell1 = GameObject.Find("btn_Spell6");
            spell1.GetComponent<UISprite>().color = new Color(0.4f, 0.4f, 0.4f, 0.4f);
            spell1.GetComponent<UIButton>().enabled = false;

            Selected6.SetActive(false);
        }
        else
        {
            GameObject spell1 = GameObject.Find("btn_Spell6");
            spell1.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
            spell1.GetComponent<UIButton>().enabled = true;
            if ((Values.pouvoirSelectIndex == 1 && Values.pouvoirSelected1 == GlobalEnums.pouvoirType.moreMoveGem) ||
                (Values.pouvoirSelectIndex == 2 && Values.pouvoirSelected2 == GlobalEnums.pouvoirType.moreMoveGem) ||
                (Values.pouvoirSelectIndex == 3 && Values.pouvoirSelected3 == GlobalEnums.pouvoirType.moreMoveGem))
            {
                Selected6.SetActive(true);
            }
            else
            {
                Selected6.SetActive(false);
            }
        }
    }

    public override void Hide(Stage next, bool doAlpha)
    {
        // Deactivates at once, with no tween or delay.
        gameObject.SetActive(false);

        if (next != null)
        {
            // The next stage is always shown without alpha, whatever doAlpha is.
            next.Show(false);
        }
    }

    public void ShowAnim()
    {
        // Does the same as Show: activate, restore full scale and refresh the spell buttons.
        gameObject.SetActive(true);
        transform.localScale = new Vector3(1, 1, 1);
        ActivateItems();
    }

    public void hideAnim()
    {
        gameObject.SetActive(false);
    }

    public void SpellClicked(GameObject go)
    {
        // The spell number comes from the clicked button's name after btn_Spell, e.g. btn_Spell4
        // gives 4, which selects supprCouleur.
        string strBtn = go.name.Replace("btn_Spell", string.Empty);
        // int.Parse throws if the rest of the name is not a number; a number outside 1 to 6 leaves
        // newType as none and the label unchanged.
        int iBtn = int.Parse(strBtn);

        GlobalEnums.pouvoirType newType = GlobalEnums.pouvoirType.none;
        switch (iBtn)
        {
            case 1:
                newType = GlobalEnums.pouvoirType.fioleExplosive;
                pouvoirlabel.text = TextManager.translate["Explosion_name"] + " : " + TextManager.translate["Explosion_desc"];
                break;
            case 2:
                newType = GlobalEnums.pouvoirType.poudreExplosive;
                pouvoirlabel.text = TextManager.translate["MagicLine_name"] + " : " + TextManager.translate["MagicLine_desc"];

                break;
            case 3:
                newType = GlobalEnums.pouvoirType.frogRain;
			pouvoirlabel.text = TextManager.translate["MagicMissile_name"] + " : " + TextManager.translate["MagicMissile_desc"];
                break;
            case 4:
                newType = GlobalEnums.pouvoirType.supprCouleur;
			pouvoirlabel.text = TextManager.translate["ColorBomb_name"] + " : " + TextManager.translate["ColorBomb_desc"];
                break;
            case 5:
                newType = GlobalEnums.pouvoirType.fioleTemporelle;
			pouvoirlabel.text = TextManager.translate["TemporalDistortion_name"] + " : " + TextManager.translate["TemporalDistortion_desc"];
                break;
            case 6:
                newType = GlobalEnums.pouvoirType.moreMoveGem;
			pouvoirlabel.text = TextManager.translate["Freeze_name"] + " : " + TextManager.translate["Freeze_desc"];
                break;
        }

        // For the edited slot, unmark the spell leaving it, store the new spell, then mark it;
        // re-clicking the slot's current spell unmarks and then re-marks the same marker.
        if (Values.pouvoirSelectIndex == 1)
        {
            SetSelectedForThisType(false, Values.pouvoirSelected1);
            pouvoir1.spriteName = Values.GetPouvoirIcon(newType);
            Values.pouvoirSelected1 = newType;
            SetSelectedForThisType(true, Values.pouvoirSelected1);
            // The choice is also saved in the slot's preference as the enum's integer value.
            Values.pouvoirSelected1Pref.val = (int)newType;

        }
        if (Values.pouvoirSelectIndex == 2)
        {
            SetSelectedForThisType(false, Values.pouvoirSelected2);
            pouvoir2.spriteName = Values.GetPouvoirIcon(newType);
            Values.pouvoirSelected2 = newType;
            SetSelectedForThisType(true, Values.pouvoirSelected2);
            Values.pouvoirSelected2Pref.val = (int)newType;

        }
        if (Values.pouvoirSelectIndex == 3)
        {
            SetSelectedForThisType(false, Values.pouvoirSelected3);
            pouvoir3.spriteName = Values.GetPouvoirIcon(newType);
            Values.pouvoirSelected3 = newType;
            SetSelectedForThisType(true, Values.pouvoirSelected3);
            Values.pouvoirSelected3Pref.val = (int)newType;
        }
        
    }

    /// <summary>
    /// Toggles the marker of one spell; none or any type without a case changes nothing.
    /// </summary>
    public void SetSelectedForThisType(bool selected, GlobalEnums.pouvoirType pType)
    {
        switch (pType)
        {
            case GlobalEnums.pouvoirType.fioleExplosive:
                Selected1.SetActive(selected);
                break;
            case GlobalEnums.pouvoirType.poudreExplosive:
                Selected2.SetActive(selected);
                break;
            case GlobalEnums.pouvoirType.frogRain:
                Selected3.SetActive(selected);
                break;
            case GlobalEnums.pouvoirType.supprCouleur:
                Selected4.SetActive(selected);
                break;
            case GlobalEnums.pouvoirType.fioleTemporelle:
                Selected5.SetActive(selected);
                break;
            case GlobalEnums.pouvoirType.moreMoveGem:
                Selected6.SetActive(selected);
                break;

        }
    }

    public void Btn_Done_Pressed()
    {
        // Refuse to close while two slots share a spell, matching Done's visibility in Update.
        if (Values.pouvoirSelected1 == Values.pouvoirSelected2 || Values.pouvoirSelected1 == Values.pouvoirSelected3 || Values.pouvoirSelected2 == Values.pouvoirSelected3)
        { 
            return; 
        }
        // In the menu, menu selector and shop scenes the close goes through MenuManager's back
        // action, and in the game scene through GameManager; any other scene does nothing.
        if (Application.loadedLevel == Values.SCENE_MENU || Application.loadedLevel == Values.SCENE_MENU_SELECTOR || Application.loadedLevel == Values.SCENE_MENU_SHOP)
        {
            MenuManager.Instance.Btn_Back_Pressed();
        }
        else if (Application.loadedLevel == Values.SCENE_GAME)
        {
            GameManager.Instance.HidePouvoirSelectPannel();
        }
    }
}
