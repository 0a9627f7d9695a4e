/*
 * Carries actors inside a moving trigger volume along with it. Each actor inside gets a tracker
 * object parented to the platform. Every frame, the distance the platform carried the tracker
 * since the last frame becomes the actor's platformMove, and any yaw change is applied to the
 * actor directly. Entering creates the tracker, and exiting destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TransformTrackInfo {
	public Transform t;
	public Vector3 lastPos;
	public Quaternion lastRot;
}

public class WorldPlatform : MonoBehaviour {

	protected Transform myTransform;
	/// <summary>
	/// Kept in step with the dictionary, but only the dictionary drives Update.
	/// </summary>
	List<GameActor> listGameActors = new List<GameActor>();
	Dictionary<GameActor, TransformTrackInfo> dictTrackTransform = new Dictionary<GameActor, TransformTrackInfo>();

	/// <summary>
	/// Scratch fields are shared by all methods and overwritten on each use, so they hold meaning
	/// only within one call.
	/// </summary>
	Vector3 posDelta;
	TransformTrackInfo scratchTrackInfo;
	float deltaY;

	void Awake() {
		myTransform = transform;
	}

	void OnTriggerEnter(Collider other) {
		// Only actor-layer colliders that have a GameActor count. Re-entering reuses the existing
		// tracker.
		if (other.gameObject.layer != MyGameMgr.LAYER_ACTOR) {
			return;
		}
		GameActor gameActor = other.GetComponent<GameActor>();
		if (gameActor == null) {	// What hit me?
			return;
		}
		if (!listGameActors.Contains (gameActor)) {
			listGameActors.Add(gameActor);
		}

		if(!dictTrackTransform.TryGetValue(gameActor, out scratchTrackInfo)) {
			GameObject trackerObj = new GameObject("TransformTracker");
			scratchTrackInfo = new TransformTrackInfo();
			scratchTrackInfo.t = trackerObj.transform;
			dictTrackTransform.Add(gameActor, scratchTrackInfo);
		}
		scratchTrackInfo.t.position = gameActor.myTransform.position;
		scratchTrackInfo.lastPos = gameActor.myTransform.position;
		scratchTrackInfo.t.rotation = gameActor.myTransform.rotation;
		scratchTrackInfo.lastRot = gameActor.myTransform.rotation;
		// Parenting comes after the pose is set, so the tracker starts exactly on the actor and
		// then moves with the platform.
		scratchTrackInfo.t.parent = myTransform;
	}

	void OnTriggerExit(Collider other) {
		// Exit checks only for a GameActor, not the layer.
		GameActor gameActor = other.GetComponent<GameActor>();
		if (gameActor == null) {	// What hit me?
			return;
		}
		listGameActors.Remove(gameActor);
		if(dictTrackTransform.TryGetValue(gameActor, out scratchTrackInfo)) {
			Destroy(scratchTrackInfo.t.gameObject);
			dictTrackTransform.Remove(gameActor);
		}
	}

	void Update() {
		foreach (KeyValuePair<GameActor, TransformTrackInfo> item in dictTrackTransform) {
			scratchTrackInfo = item.Value;
			// The offset the platform carried the tracker since the last frame. For example, if
			// the platform moves 0.1 on x, posDelta is (0.1, 0, 0).
			posDelta = scratchTrackInfo.t.position - scratchTrackInfo.lastPos;
			// Re-seats the tracker on the actor so the next frame measures only new platform
			// motion.
			scratchTrackInfo.lastPos = item.Key.myTransform.position;
			scratchTrackInfo.t.position = item.Key.myTransform.position;
			item.Key.platformMove = posDelta;

			// Do rotation
			deltaY = scratchTrackInfo.t.rotation.eulerAngles.y - scratchTrackInfo.lastRot.eulerAngles.y;
			scratchTrackInfo.lastRot = item.Key.myTransform.rotation;
			scratchTrackInfo.t.rotation = item.Key.myTransform.rotation;
			if (deltaY != 0d) {
				item.Key.myTransform.Rotate (Vector3.up, deltaY);
			}
		}
	}
}
