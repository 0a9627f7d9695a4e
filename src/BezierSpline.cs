using UnityEngine;

/// <summary>
/// A chain of cubic Bezier curves sharing their end points: points holds 3 * CurveCount + 1 local
/// positions. t runs from 0 to 1 over the whole spline. A looping spline ends where it starts.
/// </summary>
public class BezierSpline : MonoBehaviour
{
	public Vector3[] points;

	private bool loop;

	public bool Loop
	{
		get { return loop; }
		set
		{
			loop = value;
			if (value && points != null && points.Length > 0) {
				points[points.Length - 1] = points[0];
			}
		}
	}

	public int ControlPointCount
	{
		get { return points == null ? 0 : points.Length; }
	}

	public int CurveCount
	{
		get { return points == null ? 0 : (points.Length - 1) / 3; }
	}

	public Vector3 GetControlPoint(int index)
	{
		return points[index];
	}

	public void SetControlPoint(int index, Vector3 point)
	{
		points[index] = point;
		if (loop) {
			if (index == 0) {
				points[points.Length - 1] = point;
			}
			else if (index == points.Length - 1) {
				points[0] = point;
			}
		}
	}

	/// <summary>
	/// Maps the spline's t to one curve and the t within it; t 1 gives the end of the last curve.
	/// </summary>
	private int getCurveIndex(ref float t)
	{
		int i;
		if (t >= 1f) {
			t = 1f;
			i = points.Length - 4;
		}
		else {
			t = Mathf.Clamp01(t) * CurveCount;
			i = (int)t;
			t -= i;
			i *= 3;
		}
		return i;
	}

	public Vector3 GetPoint(float t)
	{
		int i = getCurveIndex(ref t);
		return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
	}

	public Vector3 GetVelocity(float t)
	{
		int i = getCurveIndex(ref t);
		return transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
	}

	public Vector3 GetDirection(float t)
	{
		return GetVelocity(t).normalized;
	}

	/// <summary>
	/// Appends a curve continuing straight on from the last point.
	/// </summary>
	public void AddCurve()
	{
		Vector3 point = points[points.Length - 1];
		Vector3[] next = new Vector3[points.Length + 3];
		System.Array.Copy(points, next, points.Length);
		for (int i = 0; i < 3; i++) {
			point.x += 1f;
			next[points.Length + i] = point;
		}
		points = next;
		if (loop) {
			points[points.Length - 1] = points[0];
		}
	}

	public void Reset()
	{
		points = new Vector3[] {
			new Vector3(1f, 0f, 0f),
			new Vector3(2f, 0f, 0f),
			new Vector3(3f, 0f, 0f),
			new Vector3(4f, 0f, 0f)
		};
		loop = false;
	}
}
