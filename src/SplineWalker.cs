using UnityEngine;

/// <summary>
/// Moves the object along the spline by advancing progress by frame time divided by duration, and
/// can turn it to face the spline's direction.
/// </summary>
public class SplineWalker : MonoBehaviour 
{
	public BezierSpline spline;
	public float duration;
	public bool lookForward;
	public SplineWalkerMode mode;
	
	private float progress;
	private bool goingForward = true;
	
	private void Update () 
	{
		if (goingForward) {
			progress += Time.deltaTime / duration;
			if (progress > 1f) {
				if (mode == SplineWalkerMode.Once) {
					progress = 1f;
				} else if (mode == SplineWalkerMode.Loop) {
					progress -= 1f;
				} else {
					// Ping-pong reflects the overshoot, so progress 1.05 becomes 0.95 and the
					// walker turns back; at 0 it reflects forward again in the same way.
					progress = 2f - progress;
					goingForward = false;
				}
			}
		} else {
			progress -= Time.deltaTime / duration;
			if (progress < 0f) {
				progress = -progress;
				goingForward = true;
			}
		}
		Vector3 position = spline.GetPoint(progress);
		transform.localPosition = position;
		if (lookForward) {
			transform.LookAt(position + spline.GetDirection(progress));
		}
	}
}
