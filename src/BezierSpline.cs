using UnityEngine;

/// <summary>
/// A cubic Bezier curve given by four control points.
/// </summary>
public class BezierSpline : MonoBehaviour
{
	public Vector3[] points = new Vector3[4];

	public Vector3 GetPoint(float t)
	{
		t = Mathf.Clamp01(t);
		float u = 1f - t;
		return points[0] * (u * u * u) + points[1] * (3f * u * u * t) + points[2] * (3f * u * t * t) + points[3] * (t * t * t);
	}
}
