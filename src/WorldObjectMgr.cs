using UnityEngine;
using System.Collections;

[System.Serializable]
public class WorldObjectInfo {
	public Transform t;
	public float radiusActive;
}

public class WorldObjectMgr : MonoBehaviour {

	public WorldObjectInfo[] worldObjects;

	// Use this for initialization
	void Start () {
		if (GameMgr.instance == null) {
			return;
		}
		StartCoroutine (doWorldObjectUpdate ());
	}

	/// <summary>
	/// Uses hysteresis, activating inside the radius and deactivating beyond radius+1. With radius
	/// 10, the object turns on under 10 and off over 11, so it does not flicker at the edge.
	/// </summary>
	IEnumerator doWorldObjectUpdate() {
		yield return null;	// Wait one frame, so it won't trigger at game start before player is ready
		yield return null;
		while (true) {
			for (int i = 0; i < worldObjects.Length; ++i) {
				// If enabled and far away then deactivate
				if (worldObjects [i].t.gameObject.activeInHierarchy) {		// Active?
					if(Vector3.Distance(PlayerInterface.instance.currentActor.myTransform.position, worldObjects[i].t.position) > worldObjects[i].radiusActive + 1f ) {
						// Deactivate?
						worldObjects [i].t.gameObject.SetActive (false);
					}
				} else { // Deactivated?
					if (Vector3.Distance (PlayerInterface.instance.currentActor.myTransform.position, worldObjects [i].t.position) < worldObjects [i].radiusActive) {
						// Activate?
						worldObjects [i].t.gameObject.SetActive (true);
					}
				}
			}
			// Distances are checked every 2 seconds, not every frame.
			yield return new WaitForSeconds(2f);
		}
	}
}
