/*
 * On Awake, places clones of the items along the spline at equal parameter steps, cycling through
 * the items frequency times, and parents each clone to this object.
 */
using UnityEngine;

public class SplineDecorator : MonoBehaviour 
{
	public BezierSpline spline;
	public int frequency;
	public bool lookForward;
	public Transform[] items;

	private void Awake () 
	{
		if (frequency<=0 || items==null || items.Length==0) {
			return;
		}
		float stepSize = frequency * items.Length;
		// A looping spline needs no clone at t = 1 because that point equals t = 0, so it divides
		// by the count. An open spline divides by count - 1 so the last clone lands on the end;
		// for example, 2 items with frequency 2 give steps of 1/3.
		if (spline.Loop || stepSize==1) {
			stepSize = 1f / stepSize;
		} else {
			stepSize = 1f / (stepSize - 1);
		}
		int ii = 0;
		for (int j = 0;j<frequency;j++) {
			for (int i = 0;i<items.Length;i++) {
                Transform tNew = (Transform)Instantiate(items[i]);
				Vector3 position = spline.GetPoint(ii * stepSize);
				tNew.transform.localPosition = position;
				if (lookForward) {
					tNew.transform.LookAt(position + spline.GetDirection(ii * stepSize));
				}
				tNew.transform.parent = transform;
				ii ++;
			}
		}
	}
}
