using UnityEngine;

/// <summary>
/// The four control points of the cubic Bezier curve that DrawArrowLine bends the target arrow
/// along.
/// </summary>
public class BezierSpline : MonoBehaviour
{
	public Vector3[] points = new Vector3[4];
}
