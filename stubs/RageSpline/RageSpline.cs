// Stand-in for RageSpline: the map's path as points joined by straight segments, with a point at a fraction t of its length and the fraction nearest a point.
using System;
using UnityEngine;

public class RageSpline : MonoBehaviour
{
	public Spline spline = new Spline();
	public Color outlineColor1 = Color.black;

	public void RefreshMesh() { }
}

[Serializable]
public class SplinePoint
{
	public Vector3 point;

	public SplinePoint() { }
	public SplinePoint(Vector3 point) { this.point = point; }
}

[Serializable]
public class Spline
{
	public SplinePoint[] points = new SplinePoint[0];

	float Length()
	{
		float l = 0f;
		for (int i = 1; i < points.Length; i++)
			l += Vector3.Distance(points[i - 1].point, points[i].point);
		return l;
	}

	/// <summary>The point at fraction t (0 to 1) of the path's length.</summary>
	public Vector3 GetPoint(float t)
	{
		if (points.Length == 0)
			return Vector3.zero;
		float d = Mathf.Clamp01(t) * Length();
		for (int i = 1; i < points.Length; i++)
		{
			float seg = Vector3.Distance(points[i - 1].point, points[i].point);
			if (d <= seg && seg > 0f)
				return Vector3.Lerp(points[i - 1].point, points[i].point, d / seg);
			d -= seg;
		}
		return points[points.Length - 1].point;
	}

	/// <summary>The fraction of the path's length at the path's point nearest pos (exact on straight segments, so accuracy is not needed).</summary>
	public float GetNearestSplinePoint(Vector3 pos, int accuracy)
	{
		float total = Length();
		if (points.Length < 2 || total <= 0f)
			return 0f;
		float best = float.MaxValue, bestAt = 0f, along = 0f;
		for (int i = 1; i < points.Length; i++)
		{
			Vector3 a = points[i - 1].point, ab = points[i].point - a;
			float seg = ab.magnitude;
			float s = seg > 0f ? Mathf.Clamp01(Vector3.Dot(pos - a, ab) / (seg * seg)) : 0f;
			float dist = Vector3.Distance(pos, a + ab * s);
			if (dist < best)
			{
				best = dist;
				bestAt = along + s * seg;
			}
			along += seg;
		}
		return bestAt / total;
	}
}
