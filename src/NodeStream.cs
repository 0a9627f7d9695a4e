using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Streams the child roots of this object (chunks of a level) by distance to the player: children
/// within activeRadius are switched on, nearest first and a few per check, and children beyond the
/// radius plus a margin are switched off. A child with a NodeRootInfo gets its colliders restored
/// when it comes back on.
/// </summary>
public class NodeStream : MonoBehaviour
{
	public float activeRadius = 60f;
	public float hysteresis = 5f;
	public float checkInterval = 1f;
	public int maxActivatePerCheck = 2;

	protected List<Transform> listNodes = new List<Transform>();

	void Start()
	{
		foreach (Transform child in transform) {
			listNodes.Add(child);
		}
		InvokeRepeating("updateNodes", 0f, checkInterval);
	}

	/// <summary>
	/// Distance from a node to a position: to its renderer's bounds when it has one, else to its
	/// origin.
	/// </summary>
	protected float getDistance(Transform t, Vector3 pos)
	{
		Renderer r = t.gameObject.GetComponent<Renderer>();
		if (r != null) {
			return Mathf.Sqrt(r.bounds.SqrDistance(pos));
		}
		return Vector3.Distance(t.position, pos);
	}

	public void updateNodes()
	{
		if (PlayerInterface.instance == null || PlayerInterface.instance.currentActor == null) {
			return;
		}
		Vector3 pos = PlayerInterface.instance.currentActor.myTransform.position;

		listNodes.RemoveAll(t => t == null);
		listNodes.Sort(new NodeStreamSorter(pos));

		int activated = 0;
		foreach (Transform t in listNodes) {
			float dist = getDistance(t, pos);
			if (dist <= activeRadius) {
				if (!t.gameObject.activeSelf && activated < maxActivatePerCheck) {
					t.gameObject.SetActive(true);
					activated++;
					NodeRootInfo info = t.gameObject.GetComponent<NodeRootInfo>();
					if (info != null) {
						info.restoreColliders(this);
					}
				}
			}
			else if (dist > activeRadius + hysteresis && t.gameObject.activeSelf) {
				t.gameObject.SetActive(false);
			}
		}
	}
}
