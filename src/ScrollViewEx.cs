/*
 * Lets the player drag the camera up and down by pointer, with a flick carrying on as inertia
 * after release. A press starts a drag only if its ray hits this object's Collider2D bounds. While
 * the button is held, each frame moves the camera by the pointer's pixel change since the last
 * applied move. On release, a long enough stroke sets a per-frame velocity that decays until it is
 * tiny or would cross a bound. Moves happen only while the menu stage is Aventure, and the camera
 * y stays between 0 and camLimit.
 */
using UnityEngine;

public class ScrollViewEx : MonoBehaviour
{
    public UITexture _vignette;
    public UIAtlas _atlas;
    public UISprite _scrollBar;
    public UISprite _sbBack;
    private UITexture[] _cache;
    bool _hook;
    Camera _cam;
    Vector2 _pos;
    float _startX, _startY, _offset, _elementWidth, _elementHeight;
    int _rowCount;
    float _minSB, _maxSB, _offsetMin;
    float _boundLeft;
    float _boundRight;

    public GameObject BottomBg;
    public GameObject TopBg;
    /// <summary>
    /// Upper bound for the camera's local y, computed in SetUpPortrait; the lower bound is 0.
    /// </summary>
    float camLimit;

    //inertia
    Vector3 lastPos;
    /// <summary>
    /// Inertia state: lastPos is the pointer at the last applied move, firstPos is where the
    /// current stroke is measured from, and allDelta/cptDelta sum and count the applied moves.
    /// </summary>
    Vector3 firstPos;
    float allDelta;
    float deltaInert;
    int cptDelta;
    bool easing;



    public void OnEnable()
    {
        SetUpPortrait();
    }

    void OnDisable()
    {
    }


    public void CenterOnPlayer(GameObject player)
    {
        // A player outside [0, camLimit] leaves the camera where it is rather than clamping it;
        // e.g. with camLimit 500, a player at y 700 causes no move.
        if (player.transform.localPosition.y >= 0)
        {
            if (player.transform.localPosition.y <= camLimit)
            {
                _cam.transform.localPosition = new Vector3(0f, player.transform.localPosition.y, 0f);
            }
        }
        
    }

    void SetUpPortrait()
    {
        _cam = GameObject.Find("Camera").GetComponent<Camera>();
        // Example: InnerHeight 200 gives 1800, and with a 1280-pixel screen camLimit is 520.
        camLimit = BottomBg.GetComponent<GUI_Texture>().InnerHeight * 9f - Screen.height;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            float dist = Mathf.Infinity;
            Ray ray = _cam.ScreenPointToRay(Input.mousePosition);
            if (GetComponent<Collider2D>().bounds.IntersectRay(ray, out dist))
            {
                _pos = ray.origin;
                _hook = true;
                allDelta = 0f;
                deltaInert = 0f;
                cptDelta = 0;
                easing = false;
                lastPos = Input.mousePosition;
                firstPos = Input.mousePosition;
            }
            else if (Physics.Raycast(ray))
            {
                RaycastHit[] hits = Physics.RaycastAll(ray);
                foreach (RaycastHit hit in hits)
                {
                    if (hit.collider.name == "Foreground")
                    {
                        _pos = ray.origin;
                        return;
                    }
                }
            }
        }

        if (Input.GetMouseButtonUp(0) && _hook)
        {
            // Releasing without any applied move ends the drag here, with no inertia.
            if (cptDelta == 0)
            {
                _hook = false;
                return;
            }
            Vector3 newPos = Input.mousePosition;
            // Measured from firstPos, which the pause check below keeps resetting, so only the
            // last unbroken stroke counts.
            float dist = newPos.y - firstPos.y;
            _hook = false;
            float delta = dist / Screen.height;

            // Example: screen height 1000 and a 450-pixel stroke give 0.45, so easing starts at
            // allDelta / cptDelta, e.g. 450 / 15 = 30 per frame.
            if (Mathf.Abs(delta) > 0.4f)
            {
                easing = true;
                deltaInert = allDelta / cptDelta;
            }
            else
            {
                easing = false;
                deltaInert = 0f;
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (_hook)
            {
                Vector2 p = _cam.ScreenPointToRay(Input.mousePosition).origin;
                float deltaY = p.y - _pos.y;
                // A frame with no pointer movement zeroes allDelta and restarts the stroke at the
                // current pointer, so holding still before release cancels most of the fling.
                if (lastPos.y == Input.mousePosition.y)
                {
                    allDelta = 0f;
                    firstPos = Input.mousePosition;
                }
                if (deltaY >= 0.02f || deltaY <= -0.02f)
                {
                    // Pixel delta applied straight to camera y and subtracted, so dragging upward
                    // lowers the camera.
                    float delta = Input.mousePosition.y - lastPos.y;
                    lastPos = Input.mousePosition;
                    // A step that would leave [0, camLimit] is dropped whole, not clamped.
                    if (_cam.transform.localPosition.y - delta >= 0)
                    {
                        if (_cam.transform.localPosition.y - delta <= camLimit && (MenuManager.Instance.currentStage == MenuManager.enumMenuStage.Aventure) )
                        {
                            Vector3 newPos = new Vector3(_cam.transform.localPosition.x, _cam.transform.localPosition.y - delta, _cam.transform.localPosition.z);
                            _cam.transform.localPosition = newPos;
                            allDelta += delta;
                            cptDelta++;
                        }
                    }
                }
            }
        }

        if (easing)
        {
            
            Vector3 newPos = new Vector3(_cam.transform.localPosition.x, _cam.transform.localPosition.y - deltaInert, _cam.transform.localPosition.z);
            if (_cam.transform.localPosition.y - deltaInert >= 0)
            {
                if (_cam.transform.localPosition.y - deltaInert <= camLimit && (MenuManager.Instance.currentStage == MenuManager.enumMenuStage.Aventure) )
                {
                    _cam.transform.localPosition = newPos;
                    // Example: 30 decays as 30 × 0.99^n and falls below 0.001 after about 1026
                    // frames.
                    deltaInert *= 0.99f;
                    if (Mathf.Abs(deltaInert) < 0.001f)
                    {
                        easing = false;
                    }
                }
                else
                {
                    // Stops at once when the next step would pass camLimit or the stage is no
                    // longer Aventure.
                    easing = false;
                }
            }
            else
            {
                easing = false;
            }
        }
    }
}
