/*
 * Orders transforms by squared distance from their renderer bounds to a fixed position, nearest
 * first, with transforms lacking a Renderer placed after all that have one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NodeStreamSorter : IComparer<Transform>
{
	protected Vector3 pos;

	public NodeStreamSorter(Vector3 sortPos)
	{
		pos = sortPos;
	}

	public int Compare(Transform t1, Transform t2)
	{
		if (t1.gameObject.GetComponent<Renderer>() == null)
		{
			if (t2.gameObject.GetComponent<Renderer>() == null)
			{
				return 0;
			}
			return 1;
		}
		if (t2.gameObject.GetComponent<Renderer>() == null)
		{
			return -1;
		}
		// SqrDistance is zero for a point inside the bounds, so such renderers sort first.
		if (t1.gameObject.GetComponent<Renderer>().bounds.SqrDistance(pos) > t2.gameObject.GetComponent<Renderer>().bounds.SqrDistance(pos))
		{
			return 1;
		}
		if (t1.gameObject.GetComponent<Renderer>().bounds.SqrDistance(pos) < t2.gameObject.GetComponent<Renderer>().bounds.SqrDistance(pos))
		{
			return -1;
		}
		// Equal distances return 0.
		return 0;
	}
}
