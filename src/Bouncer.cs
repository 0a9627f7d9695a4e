/*
 * Moves the object along bounceOffset on a sine wave at angular rate speed, reaching half the
 * offset each way.
 */
using UnityEngine;

public class Bouncer : MonoBehaviour 
{
	protected Transform myTransform;
	
	public Vector3 bounceOffset = Vector3.up;
	public float speed = 1f;
	
	void Start ()
	{
		myTransform = transform;
	}
	
	void Update ()
	{
		float factor = Mathf.Sin(speed * Time.time) / 2f;
		myTransform.localPosition = bounceOffset * factor;
	}
}
