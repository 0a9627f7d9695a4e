/*
 * Evaluates quadratic and cubic Bezier curves and their first derivatives in Bernstein form; both
 * point evaluators clamp t to 0..1 before blending the control points.
 */
using UnityEngine;

public static class Bezier
{
	public static Vector3 GetPoint (Vector3 p0, Vector3 p1, Vector3 p2, float t) 
	{
		t = Mathf.Clamp01(t);
		float invT = 1f - t;
		// The weights sum to one for any t; for example, t = 0.5 gives 0.25, 0.5 and 0.25 for p0,
		// p1 and p2.
		return invT * invT * p0 + 2f * invT * t * p1 + t * t * p2;
	}

	public static Vector3 GetFirstDerivative (Vector3 p0, Vector3 p1, Vector3 p2, float t) 
	{
		return 2f * (1f-t) * (p1-p0) + 2f * t * (p2-p1);
	}

	public static Vector3 GetPoint (Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) 
	{
		t = Mathf.Clamp01(t);
		float invT = 1f - t;
		return invT*invT*invT*p0 + 3f*invT*invT*t*p1 + 3f*invT*t*t*p2 + t*t*t*p3;
	}

	public static Vector3 GetFirstDerivative (Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) 
	{
		t = Mathf.Clamp01(t);
		float invT = 1f - t;
		// At t = 0 this gives 3(p1 - p0), so the curve leaves p0 heading toward p1.
		return 3f * invT * invT * (p1 - p0) + 6f * invT * t * (p2 - p1) + 3f * t * t * (p3 - p2);
	}
}
