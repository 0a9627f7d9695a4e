using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A marker point in the world (made by GameUtil.createTrackNode). Every enabled node is listed so
/// the nearest one to a position can be found; nodes may link to a next node to form a track.
/// </summary>
public class TrackNode : MonoBehaviour
{
	public static List<TrackNode> listNodes = new List<TrackNode>();

	public TrackNode nextNode;

	void OnEnable()
	{
		if (!listNodes.Contains(this)) {
			listNodes.Add(this);
		}
	}

	void OnDisable()
	{
		listNodes.Remove(this);
	}

	void OnDestroy()
	{
		listNodes.Remove(this);
	}

	public static TrackNode findNearest(Vector3 pos)
	{
		TrackNode nearest = null;
		float bestDist = float.MaxValue;
		foreach (TrackNode node in listNodes) {
			float dist = (node.transform.position - pos).sqrMagnitude;
			if (dist < bestDist) {
				bestDist = dist;
				nearest = node;
			}
		}
		return nearest;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawCube(transform.position, 0.25f * Vector3.one);
		if (nextNode != null) {
			Gizmos.DrawLine(transform.position, nextNode.transform.position);
		}
	}
}
