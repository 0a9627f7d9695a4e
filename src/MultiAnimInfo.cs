/*
 * Plain holder pairing a transform with a time value.
 */
using UnityEngine;

public class MultiAnimInfo
{
	// ctor
	public MultiAnimInfo(Transform t, float time)
	{
		this.t = t;
		this.time = time;
	}
	
	//------------------
	// vars
	
	public Transform	t;
	public float		time;
}
