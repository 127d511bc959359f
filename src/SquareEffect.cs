/*
 * Runs a group of tweened sprites as one effect. Init snaps each object to its tween's start
 * scale, Play and Stop switch all of them on or off while keeping _isPlaying in step, and the
 * depth methods set or shift every sprite's draw depth.
 */
using System.Collections.Generic;
using UnityEngine;

public class SquareEffect : GemmeEffect
{
    public List<TweenScale> tss;
    // Use this for initialization
    void Awake()
    {
        _isPlaying = false;
    }

    void Start()
    {

    }

    public override void Init()
    {
        foreach (TweenScale ts in tss)
        {
            // Setting the scale directly means Play shows the start size rather than a leftover
            // end size.
            ts.transform.localScale = ts.from;
        }
    }

    public override void Play()
    {
        foreach (TweenScale ts in tss)
        {
            ts.gameObject.SetActive(true);
        }
        _isPlaying = true;
    }
    public override void Stop()
    {
        foreach (TweenScale ts in tss)
        {
            ts.gameObject.SetActive(false);
        }
        _isPlaying = false;
    }
    public override void SetDepth(int d)
    {
        foreach (TweenScale ts in tss)
        {
            // Each entry needs a UISprite on the same GameObject.
            ts.GetComponent<UISprite>().depth = d;
        }
    }

    public override void AddDepth(int d)
    {
        foreach (TweenScale ts in tss)
        {
            ts.GetComponent<UISprite>().depth += d;
        }
    }

    public override void FinishEvent()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
