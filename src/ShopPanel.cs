/*
 * Shop panel that shows spells as a carousel of ShopSpellItem entries. Arrow buttons and
 * horizontal touch swipes move every item one step right or left, unless blockedForTuto is set.
 * The item in the Selected position receives the refresh and text bump calls. Show and Hide fade
 * the panel with its TweenAlpha over half a second, and Hide deactivates it by a coroutine once
 * the fade has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopPanel : Stage
{

    public List<ShopSpellItem> allSpells;
    public UILabel labelPrice;
    /// <summary>
    /// While set, both scroll buttons and swipes do nothing; RefreshAfterBuy clears it.
    /// </summary>
    public bool blockedForTuto;

    /// <summary>
    /// Set on the first frame the first touch moves, at which point lastPosition records that
    /// touch's position.
    /// </summary>
    private bool swiping;
    /// <summary>
    /// Limits each swipe to one scroll, however long the finger keeps moving.
    /// </summary>
    private bool eventSent;
    private Vector2 lastPosition;
    
    void Start()
    {
    }
    
    void Update()
    {
        // With no touches the method returns early, so the swipe state stays as it was until a
        // still touch resets it.
        if (Input.touchCount <= 0)
        {
            return;
        }

        // A frame in which the first touch does not move ends the swipe and allows a new one.
        if (Input.GetTouch(0).deltaPosition.sqrMagnitude != 0)
        {
            if (!swiping)
            {
                swiping = true;
                lastPosition = Input.GetTouch(0).position;
                return;
            }
            if (!eventSent)
            {
                // Only mostly horizontal motion scrolls: a move of (+60, -20) calls
                // Btn_Right_Clicked, while (10, 40) scrolls nothing but still uses up the swipe's
                // one event.
                Vector2 d = Input.GetTouch(0).position - lastPosition;
                if (Mathf.Abs(d.x) > Mathf.Abs(d.y))
                {
                    if (d.x > 0)
                    {
                        Btn_Right_Clicked();
                    }
                    else
                    {
                        Btn_Left_Clicked();
                    }
                }
                eventSent = true;         
            }
        }
        else
        {
            swiping = false;
            eventSent = false;
        }
    }

    public override void Show(bool doAlpha)
    {
        if (doAlpha)
        {
            TweenAlpha externalTween = GetComponent<TweenAlpha>();
            externalTween.from = 0;
            externalTween.to = 1;
            externalTween.duration = 0.5f;
            externalTween.ResetToBeginning();
            externalTween.enabled = true;
        }
        else
        {
            // Without a fade, the panel is made fully opaque at once.
            GetComponent<TweenAlpha>().value = 1;
        }

        // Cancels a realhide still pending from an earlier Hide, so it does not deactivate the
        // panel after it is shown again.
        StopAllCoroutines();

        gameObject.SetActive(true);
    }

    public override void Hide(Stage next, bool doAlpha)
    {
        TweenAlpha externalTween = GetComponent<TweenAlpha>();
        externalTween.from = 1;
        externalTween.to = 0;
        externalTween.duration = 0.5f;
        externalTween.ResetToBeginning();
        externalTween.enabled = true;
        // Deactivation waits 0.5 s, the length of the fade out.
        StartCoroutine(realhide());

        if (next != null)
        {
            // The next stage is shown right away, so its appearance overlaps this fade out.
            next.Show(doAlpha);
        }
    }

    public IEnumerator realhide()
    {
        yield return new WaitForSeconds(0.5f);

        gameObject.SetActive(false);
    }

    public void RefreshAfterBuy()
    {
        // Buying lifts the tutorial block before the Selected item is refreshed.
        this.blockedForTuto = false;
        foreach (ShopSpellItem sp in allSpells)
        {
            if (sp.shPosition == GlobalEnums.shopPosition.Selected)
            {
                sp.SetSelected();
            }
        }
    }

    public void Btn_Right_Clicked()
    {
        if (this.blockedForTuto)
        {
            return;
        }
        SoundBank.Instance.PlaySpellScroll();
        foreach (ShopSpellItem sp in allSpells)
        {
            sp.MoveToRight();
        }
    }
    public void Btn_Left_Clicked()
    {
        if (this.blockedForTuto)
        {
            return;
        }
        SoundBank.Instance.PlaySpellScroll();
        foreach (ShopSpellItem sp in allSpells)
        {
            sp.MoveToLeft();
        }
    }

    public void BumpCurrentText()
    {
        foreach(ShopSpellItem sp in allSpells)
        {
            if (sp.shPosition == GlobalEnums.shopPosition.Selected)
            {
                sp.BumpText();
            }
        }
    }
}
