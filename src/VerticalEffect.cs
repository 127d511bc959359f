/*
 * Drives a two-part effect. Play and Stop activate or deactivate both tweened objects and track
 * _isPlaying, while SetDepth and AddDepth apply the same depth change to both sprites.
 */
using UnityEngine;

public class VerticalEffect : GemmeEffect
{
    public TweenScale tr1;
    public TweenScale tr2;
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

    }

    public override void Play()
    {
        tr1.gameObject.SetActive(true);
        tr2.gameObject.SetActive(true);
        _isPlaying = true;
    }
    public override void Stop()
    {
        tr1.gameObject.SetActive(false);
        tr2.gameObject.SetActive(false);
        _isPlaying = false;
    }

    public override void SetDepth(int d)
    {
        tr1.GetComponent<UISprite>().depth = d;
        tr2.GetComponent<UISprite>().depth = d;
    }

    public override void AddDepth(int d)
    {
        // Shifts relative to the current depths, so the two sprites keep their depth difference.
        tr1.GetComponent<UISprite>().depth += d;
        tr2.GetComponent<UISprite>().depth += d;
    }

    public override void FinishEvent()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
