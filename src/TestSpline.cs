/*
 * Moves a character marker along a RageSpline path between level buttons. A level is found by the
 * child name "btn_lvl" plus its number under the zones, then snapped to the nearest spline control
 * point. GetNearestSplinePoint turns that point into a spline position, and Update moves between
 * the start and destination positions linearly over MovementDuration seconds. Each placement adds
 * the spline's local offset and playerDiff and then pins z, at -450 for the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestSpline : MonoBehaviour
{
    public GameObject prefabPerso;
    public GameObject lvl1;
    public RageSpline spline; 
    public List<GameObject> zones;

    float MovementStart;
    float MovementDuration = 2f;
    bool move;
    float startingPoint;
    float destination;
    float distanceToMove;
    private Vector3 playerDiff = new Vector3(-30f,23f,0f);

    // Use this for initialization
    void Start()
    {

    }


    void Update()
    {
        if (move)
        {
            float timeNow = Time.time - MovementStart;
            // lerpTime runs as a percentage; example: 0.5 s into a 2 s move gives 25, so the
            // position is startingPoint + 0.25 × distanceToMove.
            float lerpTime = timeNow * 100f / MovementDuration;

            float distToMove = (startingPoint + (distanceToMove * lerpTime / 100f));
            Vector3 newPos = spline.spline.GetPoint(distToMove);
            newPos += this.spline.transform.localPosition;
            prefabPerso.transform.localPosition = (newPos + playerDiff);

            // lerpTime can pass 100 on the last frame, so the marker is snapped exactly onto the
            // destination.
            if (lerpTime >= 100f)
            {
                move = false;
                prefabPerso.transform.localPosition = (spline.spline.GetPoint(destination) + this.spline.transform.localPosition + playerDiff);
            }
            prefabPerso.transform.localPosition = new Vector3(prefabPerso.transform.localPosition.x, prefabPerso.transform.localPosition.y, -450f);
        }
    }

    void OnEnable()
    {
    }

    public void Test()
    {
        Vector3 nearestPoint = GetNearestPoint(prefabPerso.transform.localPosition);
        Vector3 nearestPointLvl1 = GetNearestPoint(lvl1.transform.localPosition);

        this.startingPoint = spline.spline.GetNearestSplinePoint(nearestPoint, 1000);
        this.destination = spline.spline.GetNearestSplinePoint(nearestPointLvl1, 1000);
        this.distanceToMove = (destination - startingPoint);
        MovementStart = Time.time;
        this.move = true;
    }

    /// <summary>
    /// Compares points after adding the spline offset but returns the point without it, so callers
    /// add the offset back. With no control points it returns Vector3.zero.
    /// </summary>
    public Vector3 GetNearestPoint(Vector3 Pos)
    {
        Vector3 res = Vector3.zero;
        float dist = 1e+11f;
        for (int i = 0; i < this.spline.spline.points.Length; i++)
        {
            Vector3 curPoint = this.spline.spline.points[i].point + this.spline.transform.localPosition;
            float curDist = Vector3.Distance(Pos, curPoint);
            if (curDist < dist)
            {
                dist = curDist;
                res = this.spline.spline.points[i].point;
            }
        }
        return res;
    }

    private GameObject getLevelObject(int lvlNumber)
    {
        foreach (GameObject zone in zones)
        {
            for (int i = 0; i < zone.transform.childCount; i++)
            {
                if (zone.transform.GetChild(i).gameObject.name == "btn_lvl" + lvlNumber)
                {
                    return zone.transform.GetChild(i).gameObject;
                }
            }
        }
        return null;
    }

    public void SetPlayerToLevel(int levelNumber)
    {
        Debug.Log("Set TO " + levelNumber);
        GameObject level = getLevelObject(levelNumber);
        // A button's own local position plus its zone's position puts it in the same space as the
        // offset spline points; an unknown level number makes getLevelObject return null, and this
        // line then throws.
        Vector3 nearestPointLvl = GetNearestPoint(level.transform.localPosition + level.transform.parent.localPosition);
        prefabPerso.transform.localPosition = (nearestPointLvl + this.spline.transform.localPosition + playerDiff);
        prefabPerso.transform.localPosition = new Vector3(prefabPerso.transform.localPosition.x, prefabPerso.transform.localPosition.y, -450f);
    }

    public void SetFriendToLevel(GameObject friend, int levelNumber)
    {
        GameObject level = getLevelObject(levelNumber);
        Vector3 nearestPointLvl = GetNearestPoint(level.transform.localPosition + level.transform.parent.localPosition);
        friend.transform.localPosition = (nearestPointLvl + this.spline.transform.localPosition + playerDiff);
        // Friends sit at -400 minus their own zOrderDif, so they stack apart from each other and
        // from the player at -450.
        friend.transform.localPosition = new Vector3(friend.transform.localPosition.x, friend.transform.localPosition.y, -400 - friend.GetComponent<PlayerLevel>().zOrderDif);
    }

    public void MovePlayerToLevel(int levelNumber)
    {
        Debug.Log("MOVE TO " + levelNumber);

        // playerDiff is taken off first to undo the display offset before snapping the current
        // position to the path.
        Vector3 nearestPoint = GetNearestPoint(prefabPerso.transform.localPosition - playerDiff);
        GameObject level = getLevelObject(levelNumber);
        Vector3 nearestPointLvl = GetNearestPoint(level.transform.localPosition + level.transform.parent.localPosition);

        this.startingPoint = spline.spline.GetNearestSplinePoint(nearestPoint, 1000);
        this.destination = spline.spline.GetNearestSplinePoint(nearestPointLvl, 1000);
        // A negative difference moves the marker backward along the spline.
        this.distanceToMove = (destination - startingPoint);
        this.MovementStart = Time.time;
        this.move = true;
    }
}
