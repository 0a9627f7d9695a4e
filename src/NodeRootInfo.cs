/*
 * restoreColliders starts a coroutine that waits half a second per entry in
 * objRestoreMeshCollider, then one more frame; four entries take two seconds.
 */
using System.Collections;
using UnityEngine;

public class NodeRootInfo : MonoBehaviour
{
	public GameObject[] objRestoreMeshCollider;

	private void Start()
	{
	}

	public void restoreColliders(NodeStream ns)
	{
		StartCoroutine(doRestoreColliders(ns));
	}

	private IEnumerator doRestoreColliders(NodeStream ns)
	{
		int i = 0;
		while (i < objRestoreMeshCollider.Length)
		{
			yield return new WaitForSeconds(0.5f);
			i++;
		}
		yield return null;
	}
}
