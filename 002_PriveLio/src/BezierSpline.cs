/*
 * A path of cubic Bezier curves through its control points, 3 per curve after the first point.
 * GetPointByDistance walks it by length, not by curve.
 */
using UnityEngine;

public class BezierSpline : MonoBehaviour
{
	const int STEPS_PER_CURVE = 20;

	public Vector3[] points = new Vector3[0];

	/// <summary>
	/// The world point at fraction t (0 to 1) of the path's length.
	/// </summary>
	public Vector3 GetPointByDistance(float t)
	{
		int curves = (points.Length - 1) / 3;
		if (curves < 1) {
			return transform.TransformPoint(points.Length > 0 ? points[0] : Vector3.zero);
		}
		int steps = curves * STEPS_PER_CURVE;
		float[] lengths = new float[steps + 1];
		for (int i = 1; i <= steps; i++) {
			lengths[i] = lengths[i - 1] + Vector3.Distance(GetPoint((i - 1) / (float)steps), GetPoint(i / (float)steps));
		}
		float target = Mathf.Clamp01(t) * lengths[steps];
		for (int i = 1; i <= steps; i++) {
			if (lengths[i] >= target) {
				float part = lengths[i] > lengths[i - 1] ? (target - lengths[i - 1]) / (lengths[i] - lengths[i - 1]) : 0f;
				return transform.TransformPoint(GetPoint((i - 1 + part) / steps));
			}
		}
		return transform.TransformPoint(points[points.Length - 1]);
	}

	Vector3 GetPoint(float t)
	{
		int curves = (points.Length - 1) / 3;
		int i = Mathf.Min((int)(t * curves), curves - 1);
		t = t * curves - i;
		Vector3 p0 = points[i * 3], p1 = points[i * 3 + 1], p2 = points[i * 3 + 2], p3 = points[i * 3 + 3];
		float u = 1f - t;
		return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
	}
}
