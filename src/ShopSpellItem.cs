/*
 * Drives one spell entry in a carousel-style shop, where each entry occupies a slot held in
 * shPosition: Selected, SecondLeft/Right, ThirdLeft/Right or HideLeft/Right. MoveToRight and
 * MoveToLeft step the slot by one, apply that tier's draw depths through SetSelected, SetSecond or
 * SetThird, and then LaunchMovement tweens position, scale and tint from the old slot's values to
 * the new one. Entering the Selected slot writes pType into MenuManager.pouvoirSelectedInShop and
 * refreshes the shared explanation, upgrade and price labels. BumpText grows the star label, then
 * after a delay refreshes the level number and shrinks it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopSpellItem : MonoBehaviour {

    public UISprite spellIcon;
    public UISprite roundAlpha;
    public UITexture decorLeft;
    public UITexture decorRight;

    public GlobalEnums.pouvoirType pType;
    public GlobalEnums.shopPosition shPosition;

    public UILabel ExplanationLabel;
    public UILabel UpgradeLabel;

    public GameObject BuyButton;
    public UILabel BuyButtonPriceLabel;

    public UILabel StarLabel;
    public UISprite StarIcon;

    /// <summary>
    /// Depth bases for the three tiers; child widgets add +1 to +3 to order themselves within a
    /// tier, and the 10-point gap keeps tiers from overlapping.
    /// </summary>
    private int SelectedDepth = 30;
    private int SecondDepth = 20;
    private int ThirdDepth = 10;

    /// <summary>
    /// Second and third tiers share one RGB and differ only in alpha (0.7 vs 0.4); in ThirdColor,
    /// 192 / 255f still divides as float.
    /// </summary>
    private Color SelectedColor = new Color(1f, 1f, 1f, 1);
    private Color SecondColor = new Color(99f / 255f, 135f / 255f, 192f / 255f, 0.7f);
    private Color ThirdColor = new Color(99f / 255f, 135f / 255f, 192 / 255f, 0.4f);

	// Use this for initialization
	void Start () {

      
    }

    void OnEnable()
    {
        // Only the entry that starts in the Selected slot writes the shared selection and the
        // shared labels; the switch text is then written again with the same value by
        // UpdateUpgradeText.
        if (this.shPosition == GlobalEnums.shopPosition.Selected)
        {
            MenuManager.Instance.pouvoirSelectedInShop = this.pType;
            switch (this.pType)
            {
                case GlobalEnums.pouvoirType.fioleExplosive:
                    this.ExplanationLabel.text = TextManager.translate["Explosion_name"] + " : " + TextManager.translate["Explosion_desc"];
                    break;
                case GlobalEnums.pouvoirType.poudreExplosive:
                    this.ExplanationLabel.text = TextManager.translate["MagicLine_name"] + " : " + TextManager.translate["MagicLine_desc"];
                    break;
                case GlobalEnums.pouvoirType.frogRain:
                    this.ExplanationLabel.text = TextManager.translate["MagicMissile_name"] + " : " + TextManager.translate["MagicMissile_desc"];
                    break;
                case GlobalEnums.pouvoirType.supprCouleur:
                    this.ExplanationLabel.text = TextManager.translate["ColorBomb_name"] + " : " + TextManager.translate["ColorBomb_desc"];
                    break;
                case GlobalEnums.pouvoirType.fioleTemporelle:
                    this.ExplanationLabel.text = TextManager.translate["TemporalDistortion_name"] + " : " + TextManager.translate["TemporalDistortion_desc"];
                    break;
                case GlobalEnums.pouvoirType.moreMoveGem:
                    this.ExplanationLabel.text = TextManager.translate["Freeze_name"] + " : " + TextManager.translate["Freeze_desc"];
                    break;
                default:
                    break;
            }
            UpdateUpgradeText();
            int    priceForNextLvl = Values.GetPriceForNextLevel(this.pType);

            // A result of -1 hides the buy button; any other value is shown as the price.
            if (priceForNextLvl == -1)
            {
                this.BuyButton.SetActive(false);
            }
            else
            {
                this.BuyButton.SetActive(true);
                this.BuyButtonPriceLabel.text = "" + priceForNextLvl;
            }
        }


        // Runs for every slot, so each entry's star label shows its spell level whether or not it
        // is selected.
        this.StarLabel.text = "" + Values.GetSpellLevelAct(this.pType);
    }
	
	// Update is called once per frame
	void Update () {

	
	}

    /// <summary>
    /// Picks the icon sprite from pType; a type not listed leaves the current sprite as it is.
    /// </summary>
    public void SetPouvoirType()
    {
        switch (this.pType)
        {
            case GlobalEnums.pouvoirType.fioleExplosive:
                this.spellIcon.spriteName = "Magic_01";
                break;
            case GlobalEnums.pouvoirType.fioleTemporelle:
                this.spellIcon.spriteName = "Magic_05";
                break;
            case GlobalEnums.pouvoirType.frogRain:
                this.spellIcon.spriteName = "Magic_03";
                break;
            case GlobalEnums.pouvoirType.moreMoveGem:
                this.spellIcon.spriteName = "Magic_06";
                break;
            case GlobalEnums.pouvoirType.poudreExplosive:
                this.spellIcon.spriteName = "Magic_02";
                break;
            case GlobalEnums.pouvoirType.supprCouleur:
                this.spellIcon.spriteName = "Magic_04";
                break;
        }
    }

    /// <summary>
    /// Called by the move methods before the tween starts, so the selection and labels change at
    /// the start of the slide; the star widgets get fixed depths 42/43 instead of base offsets.
    /// </summary>
    public void SetSelected()
    {
        this.gameObject.GetComponent<UIWidget>().depth = this.SelectedDepth;
        this.spellIcon.depth = this.SelectedDepth + 2;
        this.roundAlpha.depth = this.SelectedDepth;
        this.decorLeft.depth = this.SelectedDepth + 1;
        this.decorRight.depth = this.SelectedDepth + 1;

        this.StarIcon.depth = 42;
        this.StarLabel.depth = 43;

        this.StarLabel.text = "" + Values.GetSpellLevelAct(this.pType);
        MenuManager.Instance.pouvoirSelectedInShop = this.pType;
        UpdateUpgradeText();
        int    priceForNextLvl = Values.GetPriceForNextLevel(this.pType);

        if (priceForNextLvl == -1)
        {
            this.BuyButton.SetActive(false);
        }
        else
        {
            this.BuyButton.SetActive(true);
            this.BuyButtonPriceLabel.text = "" + priceForNextLvl;
        }
    }

    /// <summary>
    /// Chooses one of three upgrade texts by spell level: below 1 shows the unlock text, 1 to 4
    /// shows the upgrade description, and 5 or more shows the max-level text; e.g. level 3 shows "-
    /// Upgrade : &lt;upgrade text&gt; -".
    /// </summary>
    public void UpdateUpgradeText()
    {
        switch (this.pType)
        {
            case GlobalEnums.pouvoirType.fioleExplosive:
                this.ExplanationLabel.text = TextManager.translate["Explosion_name"] + " : " + TextManager.translate["Explosion_desc"];
                if (Values.fioleExplosiveLevel.val < 1)
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Unlock Spell"] + " -";
                }
                else if (Values.fioleExplosiveLevel.val < 5)
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Upgrade"] + " : " + TextManager.translate["Explosion_Upgrade"] + " -";
                }
                else
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Level_Max"] + " -";
                }
                break;
            case GlobalEnums.pouvoirType.poudreExplosive:
                this.ExplanationLabel.text = TextManager.translate["MagicLine_name"] + " : " + TextManager.translate["MagicLine_desc"];
                if (Values.poudreExplosiveLevel.val < 1)
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Unlock Spell"] + " -";
                }
                else if (Values.poudreExplosiveLevel.val < 5)
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Upgrade"] + " : " + TextManager.translate["MagicLine_Upgrade"] + " -";
                }
                else
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Level_Max"] + " -";
                }
                break;
            case GlobalEnums.pouvoirType.frogRain:
                this.ExplanationLabel.text = TextManager.translate["MagicMissile_name"] + " : " + TextManager.translate["MagicMissile_desc"];
                if (Values.frogRainLevel.val < 1)
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Unlock Spell"] + " -";
                }
                else if (Values.frogRainLevel.val < 5)
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Upgrade"] + " : " + TextManager.translate["MagicMissile_Upgrade"] + " -";
                }
                else
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Level_Max"] + " -";
                }
                break;
            // This spell has only two states: any level of 1 or more shows the max-level text.
            case GlobalEnums.pouvoirType.supprCouleur:
                this.ExplanationLabel.text = TextManager.translate["ColorBomb_name"] + " : " + TextManager.translate["ColorBomb_desc"];
                if (Values.supprColorLevel.val < 1)
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Unlock Spell"] + " -";
                }
                else
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Level_Max"] + " -";
                }
                break;
            case GlobalEnums.pouvoirType.fioleTemporelle:
                this.ExplanationLabel.text = TextManager.translate["TemporalDistortion_name"] + " : " + TextManager.translate["TemporalDistortion_desc"];
                if (Values.fioleTemporelleLevel.val < 1)
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Unlock Spell"] + " -";
                }
                else if (Values.fioleTemporelleLevel.val < 5)
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Upgrade"] + " : " + TextManager.translate["TemporalDistortion_Upgrade"] + " -";
                }
                else
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Level_Max"] + " -";
                }
                break;
            case GlobalEnums.pouvoirType.moreMoveGem:
                this.ExplanationLabel.text = TextManager.translate["Freeze_name"] + " : " + TextManager.translate["Freeze_desc"];
                if (Values.moreMoveTimeLevel.val < 1)
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Unlock Spell"] + " -";
                }
                else if (Values.moreMoveTimeLevel.val < 5)
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Upgrade"] + " : " + TextManager.translate["Freeze_Upgrade"] + " -";
                }
                else
                {
                    this.UpgradeLabel.text = "- " + TextManager.translate["Level_Max"] + " -";
                }
                break;
           default:
                break;
        }
    }


    /// <summary>
    /// Star icon and label share base + 3 here, so in this tier they sit above the spell icon at +
    /// 2.
    /// </summary>
    public void SetSecond(bool Right)
    {
        this.gameObject.GetComponent<UIWidget>().depth = this.SecondDepth;
        this.spellIcon.depth = this.SecondDepth + 2;
        this.roundAlpha.depth = this.SecondDepth;
        this.decorLeft.depth = this.SecondDepth + 1;
        this.decorRight.depth = this.SecondDepth + 1;

        this.StarIcon.depth = this.SecondDepth + 3;
        this.StarLabel.depth = this.SecondDepth + 3;
    }

    public void SetThird(bool Right)
    {
        this.gameObject.GetComponent<UIWidget>().depth = this.ThirdDepth;
        this.spellIcon.depth = this.ThirdDepth + 2;
        this.roundAlpha.depth = this.ThirdDepth;
        this.decorLeft.depth = this.ThirdDepth + 1;
        this.decorRight.depth = this.ThirdDepth + 1;

        this.StarIcon.depth = this.ThirdDepth + 3;
        this.StarLabel.depth = this.ThirdDepth + 3;
    }

    /// <summary>
    /// Slot coordinates mirrored in x; the hidden slots lie at ±1000, off to the sides.
    /// </summary>
    private Vector3 SelectedPosition = new Vector3(0f, -255f, 0f);
    private Vector3 SecondRightPosition = new Vector3(262f, -195f, 0f);
    private Vector3 ThirdRightPosition = new Vector3(360f, -135f, 0f);
    private Vector3 SecondLeftPosition = new Vector3(-262f, -195f, 0f);
    private Vector3 ThirdLeftPosition = new Vector3(-360f, -135f, 0f);
    private Vector3 HiddenRightposition = new Vector3(1000f, -100f, 0f);
    private Vector3 HiddenLeftposition = new Vector3(-1000f, -100f, 0f);

    private Vector3 SelectedScale = new Vector3(1f, 1f, 1f);
    private Vector3 SecondScale = new Vector3(0.8f, 0.8f, 1f);
    private Vector3 ThirdScale = new Vector3(0.6f, 0.6f, 1f);

	/// <summary>
	/// Slot order going right: HideLeft → ThirdLeft → SecondLeft → Selected → SecondRight →
	/// ThirdRight → HideRight; HideRight wraps to ThirdLeft, starting the tween at the hidden left
	/// position so the entry comes back in from the left.
	/// </summary>
	public void MoveToRight()
    {
        Vector3 initialPos = new Vector3();
        Vector3 destinationPos = new Vector3();
        Color colorInit = new Color();
        Color colorDest = new Color();
        Vector3 scaleInit = new Vector3();
        Vector3 scaleDest = new Vector3();
        if (shPosition == GlobalEnums.shopPosition.Selected)
        {
            initialPos = SelectedPosition;
            destinationPos = SecondRightPosition;
            colorInit = SelectedColor;
            colorDest = SecondColor;
            scaleInit = SelectedScale;
            scaleDest = SecondScale;
            this.shPosition = GlobalEnums.shopPosition.SecondRight;
            this.SetSecond(true);
        }
        else if (shPosition == GlobalEnums.shopPosition.SecondLeft)
        {
            initialPos = SecondLeftPosition;
            destinationPos = SelectedPosition;
            colorInit = SecondColor;
            colorDest = SelectedColor;
            scaleInit = SecondScale;
            scaleDest = SelectedScale;
            this.shPosition = GlobalEnums.shopPosition.Selected;
            this.SetSelected();
        }
        else if (shPosition == GlobalEnums.shopPosition.SecondRight)
        {
            initialPos = SecondRightPosition;
            destinationPos = ThirdRightPosition;
            colorInit = SecondColor;
            colorDest = ThirdColor;
            scaleInit = SecondScale;
            scaleDest = ThirdScale;
            this.shPosition = GlobalEnums.shopPosition.ThirdRight;
            this.SetThird(true);
        }
        else if (shPosition == GlobalEnums.shopPosition.ThirdLeft)
        {
            initialPos = ThirdLeftPosition;
            destinationPos = SecondLeftPosition;
            colorInit = ThirdColor;
            colorDest = SecondColor;
            scaleInit = ThirdScale;
            scaleDest = SecondScale;
            this.shPosition = GlobalEnums.shopPosition.SecondLeft;
            this.SetSecond(false);
        }
        else if (shPosition == GlobalEnums.shopPosition.ThirdRight)
        {
            initialPos = ThirdRightPosition;
            destinationPos = HiddenRightposition;
            colorInit = ThirdColor;
            colorDest = ThirdColor;
            scaleInit = ThirdScale;
            scaleDest = ThirdScale;
            // Moving into a hidden slot leaves the Third depths in place; only position changes,
            // with scale and tint held at the third-tier values.
            this.shPosition = GlobalEnums.shopPosition.HideRight;
        }
        else if (shPosition == GlobalEnums.shopPosition.HideLeft)
        {
            initialPos = HiddenLeftposition;
            destinationPos = ThirdLeftPosition;
            colorInit = ThirdColor;
            colorDest = ThirdColor;
            scaleInit = ThirdScale;
            scaleDest = ThirdScale;
            this.shPosition = GlobalEnums.shopPosition.ThirdLeft;
            this.SetThird(false);
        }
        else if (shPosition == GlobalEnums.shopPosition.HideRight)
        {
            initialPos = HiddenLeftposition;
            destinationPos = ThirdLeftPosition;
            colorInit = ThirdColor;
            colorDest = ThirdColor;
            scaleInit = ThirdScale;
            scaleDest = ThirdScale;
            this.shPosition = GlobalEnums.shopPosition.ThirdLeft;
            this.SetThird(false);
        }

        this.LaunchMovement(initialPos, destinationPos,colorInit, colorDest, scaleInit, scaleDest);
    }

    /// <summary>
    /// Duration in seconds for each slot tween, not a rate.
    /// </summary>
    private float tweenSpeed = 0.5f;
	 /// <summary>
	 /// Mirror of MoveToRight: going left, HideRight and HideLeft both re-enter at ThirdRight from
	 /// the hidden right position.
	 /// </summary>
	 public void MoveToLeft()
    {
        Vector3 initialPos = new Vector3();
        Vector3 destinationPos = new Vector3();
        Color colorInit = new Color();
        Color colorDest = new Color();
        Vector3 scaleInit = new Vector3();
        Vector3 scaleDest = new Vector3();
        if (shPosition == GlobalEnums.shopPosition.Selected)
        {
            initialPos = SelectedPosition;
            destinationPos = SecondLeftPosition;
            colorInit = SelectedColor;
            colorDest = SecondColor;
            scaleInit = SelectedScale;
            scaleDest = SecondScale;
            this.shPosition = GlobalEnums.shopPosition.SecondLeft;
            this.SetSecond(false);
        }
        else if (shPosition == GlobalEnums.shopPosition.SecondLeft)
        {
            initialPos = SecondLeftPosition;
            destinationPos = ThirdLeftPosition;
            colorInit = SecondColor;
            colorDest = ThirdColor;
            scaleInit = SecondScale;
            scaleDest = ThirdScale;
            this.shPosition = GlobalEnums.shopPosition.ThirdLeft;
            this.SetThird(false);
        }
        else if (shPosition == GlobalEnums.shopPosition.SecondRight)
        {
            initialPos = SecondRightPosition;
            destinationPos = SelectedPosition;
            colorInit = SecondColor;
            colorDest = SelectedColor;
            scaleInit = SecondScale;
            scaleDest = SelectedScale;
            this.shPosition = GlobalEnums.shopPosition.Selected;
            this.SetSelected();
        }
        else if (shPosition == GlobalEnums.shopPosition.ThirdLeft)
        {
            initialPos = ThirdLeftPosition;
            destinationPos = HiddenLeftposition;
            colorInit = ThirdColor;
            colorDest = ThirdColor;
            scaleInit = ThirdScale;
            scaleDest = ThirdScale;
            this.shPosition = GlobalEnums.shopPosition.HideLeft;
        }
        else if (shPosition == GlobalEnums.shopPosition.ThirdRight)
        {
            initialPos = ThirdRightPosition;
            destinationPos = SecondRightPosition;
            colorInit = ThirdColor;
            colorDest = SecondColor;
            scaleInit = ThirdScale;
            scaleDest = SecondScale;
            this.shPosition = GlobalEnums.shopPosition.SecondRight;
            this.SetSecond(true);
        }
        else if (shPosition == GlobalEnums.shopPosition.HideLeft)
        {
            initialPos = HiddenRightposition;
            destinationPos = ThirdRightPosition;
            colorInit = ThirdColor;
            colorDest = ThirdColor;
            scaleInit = ThirdScale;
            scaleDest = ThirdScale;
            this.shPosition = GlobalEnums.shopPosition.ThirdRight;
            this.SetThird(true);
        }
        else if (shPosition == GlobalEnums.shopPosition.HideRight)
        {
            initialPos = HiddenRightposition;
            destinationPos = ThirdRightPosition;
            colorInit = ThirdColor;
            colorDest = ThirdColor;
            scaleInit = ThirdScale;
            scaleDest = ThirdScale;
            this.shPosition = GlobalEnums.shopPosition.ThirdRight;
            this.SetThird(true);
        }

        this.LaunchMovement(initialPos, destinationPos, colorInit, colorDest, scaleInit, scaleDest);
    }

    /// <summary>
    /// Every tweener gets its from, to and duration set and is rewound with ResetToBeginning before
    /// any is enabled, so all seven start in the same frame and finish together. TweenPosition and
    /// TweenScale must be on this object and TweenColor on each of the five widgets, or
    /// GetComponent returns null and the first property set throws.
    /// </summary>
    public void LaunchMovement(Vector3 positionInit, Vector3 positionDest, Color colorInit, Color colorDest, Vector3 scaleInit, Vector3 scaleDest)
    {
        TweenPosition tweenPos = this.gameObject.GetComponent<TweenPosition>();
        tweenPos.from = positionInit;
        tweenPos.to = positionDest;
        tweenPos.duration = tweenSpeed;
        tweenPos.ResetToBeginning();


        TweenScale tweenScale = this.gameObject.GetComponent<TweenScale>();
        tweenScale.from = scaleInit;
        tweenScale.to = scaleDest;
        tweenScale.duration = tweenSpeed;
        tweenScale.ResetToBeginning();

        TweenColor tweenColorDecorLeft = this.decorLeft.GetComponent<TweenColor>();
        tweenColorDecorLeft.from = colorInit;
        tweenColorDecorLeft.to = colorDest;
        tweenColorDecorLeft.duration = tweenSpeed;
        tweenColorDecorLeft.ResetToBeginning();

        TweenColor tweenColorDecorRight = this.decorRight.GetComponent<TweenColor>();
        tweenColorDecorRight.from = colorInit;
        tweenColorDecorRight.to = colorDest;
        tweenColorDecorRight.duration = tweenSpeed;
        tweenColorDecorRight.ResetToBeginning();

        TweenColor tweenRoundAlpha = this.roundAlpha.GetComponent<TweenColor>();
        tweenRoundAlpha.from = colorInit;
        tweenRoundAlpha.to = colorDest;
        tweenRoundAlpha.duration = tweenSpeed;
        tweenRoundAlpha.ResetToBeginning();

        TweenColor tweenSpell = this.spellIcon.GetComponent<TweenColor>();
        tweenSpell.from = colorInit;
        tweenSpell.to = colorDest;
        tweenSpell.duration = tweenSpeed;
        tweenSpell.ResetToBeginning();

        TweenColor tweenStarIcon = this.StarIcon.GetComponent<TweenColor>();
        tweenStarIcon.from = colorInit;
        tweenStarIcon.to = colorDest;
        tweenStarIcon.duration = tweenSpeed;
        tweenStarIcon.ResetToBeginning();

        tweenPos.enabled = true;
        tweenScale.enabled = true;
        tweenColorDecorLeft.enabled = true;
        tweenColorDecorRight.enabled = true;
        tweenRoundAlpha.enabled = true;
        tweenSpell.enabled = true;
        tweenStarIcon.enabled = true;
    }

    /// <summary>
    /// Plays the star label's scale from 1 to 1.5 once over 0.5 s, then hands off to DeBumpText for
    /// the return.
    /// </summary>
    public void BumpText()
    {
        Debug.Log("BUMP");
        TweenScale tweenScale = this.StarLabel.GetComponent<TweenScale>();
        tweenScale.from = new Vector3(1f, 1f, 1f);
        tweenScale.to = new Vector3(1.5f, 1.5f, 1f);
        tweenScale.duration = 0.5f;
        tweenScale.style = UITweener.Style.Once;
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;
        StartCoroutine(DeBumpText());
    }

    /// <summary>
    /// Waits 0.6 s, which is 0.1 s after the grow tween ends, then writes the current level so the
    /// new number shows at full size before shrinking back to 1.
    /// </summary>
    IEnumerator DeBumpText()
    {
        yield return new WaitForSeconds(0.6f);
        this.StarLabel.text = "" + Values.GetSpellLevelAct(this.pType);
        TweenScale tweenScale = this.StarLabel.GetComponent<TweenScale>();
        tweenScale.to = new Vector3(1f, 1f, 1f); ;
        tweenScale.from = new Vector3(1.5f, 1.5f, 1f);
        tweenScale.duration = 0.5f;
        tweenScale.style = UITweener.Style.Once;
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;
    }
}
