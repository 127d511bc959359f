/*
 * Plays a bomb's explosion visuals at a board cell. Each Start method moves this object onto the
 * cell, hides the idle Bomb sprite, and replays the squareBomb animation at a size that depends on
 * the kind of blast. Line and column blasts also open a pair of lasers each, sizing them from the
 * board sprite, the grid border and the cell's distance from the grid midpoint, then run height,
 * colour and scale tweens over the shared duration. The Kill methods fade and narrow those lasers
 * from where the start tweens stop. Every Start method records startingTime, and Update destroys
 * the object eight seconds later.
 */
using UnityEngine;
using System.Collections;

public class Explosion : MonoBehaviour
{

    /// <summary>
    /// Idle bomb sprite; every Start method disables it and its sprite animation so only the blast
    /// shows.
    /// </summary>
    public UISprite Bomb;
    public UISprite laserTop;
    public UISprite laserBot;
    public UISprite laserLeft;
    public UISprite laserRight;
    /// <summary>
    /// Blast sprite shared by all explosion kinds; each Start method activates it, rescales it and
    /// restarts its animation from the first frame.
    /// </summary>
    public UISprite squareBomb;

    public TweenScale scalerVert;
    public TweenScale scalerHor;
    public TweenHeight HeighterVert;
    public TweenHeight HeighterHor;
    public TweenColor ColorerVert;
    public TweenColor ColorerHor;

    public bool playOnAwake;
    public bool destroyAtTheEnd;



    /// <summary>
    /// Time of the latest Start call; it stays 0 until one runs, which keeps Update from destroying
    /// the object before any explosion.
    /// </summary>
    float startingTime;
    /// <summary>
    /// Length in seconds of every laser tween, both when the lasers open and when they fade.
    /// </summary>
    float duration = 0.3f;

    // Use this for initialization
    protected void Awake()
    {


    }

    void Start()
    {

    }

    void Update()
    {

        // Self-destructs eight seconds after the latest explosion began; a later Start call moves
        // the deadline back because it overwrites startingTime.
        if (startingTime > 0 && Time.time - startingTime > 8.0f)
        {
            DestroyImmediate(gameObject);

        }
    }

    public void StartCrossExplosion(int mI, int mJ)
    {
        // Both calls place the object on the same cell; the column call restarts the square
        // animation and resets startingTime, so those count from the second call.
        StartLineExplosion(mI, mJ);
        StartCollumnExplosion(mI, mJ);
    }

    public void StartLineExplosion(int mI, int mJ)
    {
        // Copies the cell's local position, which puts the blast on the cell only when this object
        // and the cell share the same parent space.
        transform.localPosition = GameManager.Instance.grid.board[mI, mJ].transform.localPosition;

        Bomb.GetComponent<UISprite>().enabled = false;
        Bomb.GetComponent<UISpriteAnimation>().enabled = false;

        squareBomb.gameObject.SetActive(true);
        squareBomb.GetComponent<UISpriteAnimation>().enabled = true;
        squareBomb.transform.localScale = new Vector3(1.3f, 1.3f, 1f);

        squareBomb.GetComponent<UISpriteAnimation>().ResetToBeginning();
        squareBomb.GetComponent<UISpriteAnimation>().Play();

        laserLeft.gameObject.SetActive(true);
        laserRight.gameObject.SetActive(true);

        // Half of the board width inside the border is the default length of each laser, e.g.
        // width 700 and borderCell 10 give (700 - 20) / 2 = 340.
        float widthLeft = GameManager.Instance.boardGo.GetComponent<UISprite>().width - GameManager.Instance.grid.borderCell * 2;
        widthLeft /= 2;

        float widthRight = GameManager.Instance.boardGo.GetComponent<UISprite>().width - GameManager.Instance.grid.borderCell * 2;
        widthRight /= 2;

        // Distance of the cell from the grid's horizontal midpoint; it is moved from one laser to
        // the other, so the two lengths always sum to the full inner width.
        float leftRightPos = Mathf.Abs(GameManager.Instance.grid.midPosition.x - transform.localPosition.x);

        // Column 3 counts as the middle and keeps both halves equal; below 3 the left laser
        // shortens, e.g. 340 with an offset of 150 gives left 190 and right 490, and above 3 the
        // reverse.
        if (mJ < 3)
        {
            widthLeft -= leftRightPos;
            widthRight += leftRightPos;
        }
        else if (mJ > 3)
        {
            widthLeft += leftRightPos;
            widthRight -= leftRightPos;
        }
        TweenHeight tw1 = laserLeft.GetComponent<TweenHeight>();

        tw1.from = 0;
        // The cast drops the fractional part of the length.
        tw1.to = (int)widthLeft;
        tw1.duration = duration;

        TweenHeight tw2 = laserRight.GetComponent<TweenHeight>();

        tw2.from = 0;
        tw2.to = (int)widthRight;
        tw2.duration = duration;

        TweenColor cgColor1 = laserLeft.GetComponent<TweenColor>();
        cgColor1.from = new Color(1f, 1f, 1f, 1f);
        // Goes from white to a warm tint of about (1, 0.93, 0.78); KillLaserHor starts from this
        // same tint, so there is no colour jump.
        cgColor1.to = new Color(255f / 255f, 238 / 255f, 200 / 255f, 1f);
        cgColor1.duration = duration;

        TweenColor cgColor2 = laserRight.GetComponent<TweenColor>();
        cgColor2.from = new Color(1f, 1f, 1f, 1f);
        cgColor2.to = new Color(255f / 255f, 238 / 255f, 200 / 255f, 1f);
        cgColor2.duration = duration;

        TweenScale ts1 = laserLeft.GetComponent<TweenScale>();
        // Horizontal scale narrows from 2 to 1.5, the value KillLaserHor continues from.
        ts1.from = new Vector3(2, 1, 1);
        ts1.to = new Vector3(1.5f, 1, 1);
        ts1.duration = duration;

        TweenScale ts2 = laserRight.GetComponent<TweenScale>();
        ts2.from = new Vector3(2, 1, 1);
        ts2.to = new Vector3(1.5f, 1, 1);
        ts2.duration = duration;



        // Each tween is rewound before it is enabled so a reused explosion replays from its from
        // values instead of staying at the previous end state.
        tw1.ResetToBeginning();
        tw2.ResetToBeginning();
        cgColor1.ResetToBeginning();
        cgColor2.ResetToBeginning();
        ts1.ResetToBeginning();
        ts2.ResetToBeginning();


        cgColor2.enabled = true;
        cgColor1.enabled = true;
        ts2.enabled = true;
        tw1.enabled = true;
        ts1.enabled = true;
        tw2.enabled = true;
        startingTime = Time.time;
    }


    /// <summary>
    /// Closes the horizontal lasers opened by StartLineExplosion: alpha goes from 1 to 0 and
    /// horizontal scale from 1.5 to 0 over duration. Height is not tweened here, so the lasers keep
    /// their length while they fade.
    /// </summary>
    public void KillLaserHor()
    {
        TweenColor cgColor1 = laserLeft.GetComponent<TweenColor>();
        cgColor1.from = new Color(255f / 255f, 238 / 255f, 200 / 255f, 1f);
        cgColor1.to = new Color(255f / 255f, 238 / 255f, 200 / 255f, 0f);
        cgColor1.duration = duration;

        TweenColor cgColor2 = laserRight.GetComponent<TweenColor>();
        cgColor2.from = new Color(255f / 255f, 238 / 255f, 200 / 255f, 1f);
        cgColor2.to = new Color(255f / 255f, 238 / 255f, 200 / 255f, 0f);
        cgColor2.duration = duration;

        TweenScale ts1 = laserLeft.GetComponent<TweenScale>();
        ts1.from = new Vector3(1.5f, 1f, 1f);
        ts1.to = new Vector3(0f, 1f, 1f);
        ts1.duration = duration;

        TweenScale ts2 = laserRight.GetComponent<TweenScale>();
        ts2.from = new Vector3(1.5f, 1f, 1f);
        ts2.to = new Vector3(0f, 1f, 1f);
        ts2.duration = duration;

        cgColor1.ResetToBeginning();
        cgColor2.ResetToBeginning();
        ts1.ResetToBeginning();
        ts2.ResetToBeginning();


        cgColor1.enabled = true;
        cgColor2.enabled = true;
        ts1.enabled = true;
        ts2.enabled = true;
    }

    /// <summary>
    /// Vertical counterpart of StartLineExplosion, with the same steps using the top and bottom
    /// lasers, the board sprite height instead of its width, the midpoint's y instead of x, and the
    /// row mI instead of the column mJ.
    /// </summary>
    public void StartCollumnExplosion(int mI, int mJ)
    {
        transform.localPosition = GameManager.Instance.grid.board[mI, mJ].transform.localPosition;

        Bomb.GetComponent<UISprite>().enabled = false;
        Bomb.GetComponent<UISpriteAnimation>().enabled = false;

        squareBomb.gameObject.SetActive(true);
        squareBomb.GetComponent<UISpriteAnimation>().enabled = true;
        squareBomb.transform.localScale = new Vector3(1.3f, 1.3f, 1f);

        squareBomb.GetComponent<UISpriteAnimation>().ResetToBeginning();
        squareBomb.GetComponent<UISpriteAnimation>().Play();

        laserTop.gameObject.SetActive(true);
        laserBot.gameObject.SetActive(true);
        float widthTop = GameManager.Instance.boardGo.GetComponent<UISprite>().height - GameManager.Instance.grid.borderCell * 2;
        widthTop /= 2;

        float widthBot = GameManager.Instance.boardGo.GetComponent<UISprite>().height - GameManager.Instance.grid.borderCell * 2;
        widthBot /= 2;

        // Distance of the cell from the grid's vertical midpoint; as with the horizontal pair, the
        // two lengths always sum to the full inner height.
        float topBotPos = Mathf.Abs(GameManager.Instance.grid.midPosition.y - transform.localPosition.y);

        // Row 3 keeps both halves equal; rows below 3 shorten the top laser and lengthen the
        // bottom one by the offset, and rows above 3 do the reverse.
        if (mI < 3)
        {
            widthTop -= topBotPos;
            widthBot += topBotPos;
        }
        else if (mI > 3)
        {
            widthTop += topBotPos;
            widthBot -= topBotPos;
        }
        TweenHeight tw1 = laserTop.GetComponent<TweenHeight>();

        tw1.from = 0;
        tw1.to = (int)widthTop;
        tw1.duration = duration;

        TweenHeight tw2 = laserBot.GetComponent<TweenHeight>();

        tw2.from = 0;
        tw2.to = (int)widthBot;
        tw2.duration = duration;

        TweenColor cgColor1 = laserTop.GetComponent<TweenColor>();
        cgColor1.from = new Color(1f, 1f, 1f, 1f);
        cgColor1.to = new Color(255f / 255f, 238 / 255f, 200 / 255f, 1f);
        cgColor1.duration = duration;

        TweenColor cgColor2 = laserBot.GetComponent<TweenColor>();
        cgColor2.from = new Color(1f, 1f, 1f, 1f);
        cgColor2.to = new Color(255f / 255f, 238 / 255f, 200 / 255f, 1f);
        cgColor2.duration = duration;
        TweenScale ts1 = laserTop.GetComponent<TweenScale>();
        ts1.from = new Vector3(2, 1, 1);
        ts1.to = new Vector3(1.5f, 1, 1);
        ts1.duration = duration;

        TweenScale ts2 = laserBot.GetComponent<TweenScale>();
        ts2.from = new Vector3(2, 1, 1);
        ts2.to = new Vector3(1.5f, 1, 1);
        ts2.duration = duration;



        tw1.ResetToBeginning();
        tw2.ResetToBeginning();
        cgColor1.ResetToBeginning();
        cgColor2.ResetToBeginning();
        ts1.ResetToBeginning();
        ts2.ResetToBeginning();


        cgColor2.enabled = true;
        cgColor1.enabled = true;
        ts2.enabled = true;
        tw1.enabled = true;
        ts1.enabled = true;
        tw2.enabled = true;
        startingTime = Time.time;
    }

    /// <summary>
    /// Fades and narrows the top and bottom lasers with the same values KillLaserHor uses for the
    /// horizontal pair.
    /// </summary>
    public void KillLaserVert()
    {
        TweenColor cgColor1 = laserTop.GetComponent<TweenColor>();
        cgColor1.from = new Color(255f / 255f, 238 / 255f, 200 / 255f, 1f);
        cgColor1.to = new Color(255f / 255f, 238 / 255f, 200 / 255f, 0f);
        cgColor1.duration = duration;

        TweenColor cgColor2 = laserBot.GetComponent<TweenColor>();
        cgColor2.from = new Color(255f / 255f, 238 / 255f, 200 / 255f, 1f);
        cgColor2.to = new Color(255f / 255f, 238 / 255f, 200 / 255f, 0f);
        cgColor2.duration = duration;
        TweenScale ts1 = laserTop.GetComponent<TweenScale>();
        ts1.from = new Vector3(1.5f, 1f, 1f);
        ts1.to = new Vector3(0f, 1f, 1f);
        ts1.duration = duration;

        TweenScale ts2 = laserBot.GetComponent<TweenScale>();
        ts2.from = new Vector3(1.5f, 1f, 1f);
        ts2.to = new Vector3(0f, 1f, 1f);
        ts2.duration = duration;

        cgColor1.ResetToBeginning();
        cgColor2.ResetToBeginning();
        ts1.ResetToBeginning();
        ts2.ResetToBeginning();


        cgColor1.enabled = true;
        cgColor2.enabled = true;
        ts1.enabled = true;
        ts2.enabled = true;
    }

    /// <summary>
    /// Blast with no lasers, drawn at 1.5 times scale, larger than the 1.3 used by line and column
    /// blasts.
    /// </summary>
    public void StartSquareExplosion(int mI, int mJ)
    {

        Bomb.GetComponent<UISprite>().enabled = false;
        Bomb.GetComponent<UISpriteAnimation>().enabled = false;

        squareBomb.gameObject.SetActive(true);
        transform.localPosition = GameManager.Instance.grid.board[mI, mJ].transform.localPosition;
        squareBomb.GetComponent<UISpriteAnimation>().enabled = true;
        squareBomb.transform.localScale = new Vector3(1.5f, 1.5f, 1f);

        squareBomb.GetComponent<UISpriteAnimation>().ResetToBeginning();
        squareBomb.GetComponent<UISpriteAnimation>().Play();


        startingTime = Time.time;
    }

    public void StartFioleExplosion(int mI, int mJ, int level)
    {

        Bomb.GetComponent<UISprite>().enabled = false;
        Bomb.GetComponent<UISpriteAnimation>().enabled = false;

        squareBomb.gameObject.SetActive(true);
        transform.localPosition = GameManager.Instance.grid.board[mI, mJ].transform.localPosition;
        squareBomb.GetComponent<UISpriteAnimation>().enabled = true;

        // Scale grows by 0.25 per level, from 1 at level 1 to 2 at level 5; any other level keeps
        // whatever scale squareBomb already had.
        if (level == 1)
        {
            squareBomb.transform.localScale = new Vector3(1f, 1f, 1f);

        }
        else if (level == 2)
        {
            squareBomb.transform.localScale = new Vector3(1.25f, 1.25f, 1f);


        }
        else if (level == 3)
        {
            squareBomb.transform.localScale = new Vector3(1.5f, 1.5f, 1f);


        }
        else if (level == 4)
        {
            squareBomb.transform.localScale = new Vector3(1.75f, 1.75f, 1f);


        }
        else if (level == 5)
        {
            squareBomb.transform.localScale = new Vector3(2f, 2f, 1f);
        }


        squareBomb.GetComponent<UISpriteAnimation>().ResetToBeginning();
        squareBomb.GetComponent<UISpriteAnimation>().Play();




        startingTime = Time.time;
    }

    /// <summary>
    /// Coroutine that only waits 0.15 seconds and then ends.
    /// </summary>
    public IEnumerator FadeLaser()
    {
        yield return new WaitForSeconds(0.15f);
    }
}
