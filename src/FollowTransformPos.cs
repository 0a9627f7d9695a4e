/*
 * Keeps this object at tFollow's position plus offset, set once in Start and again every Update;
 * with no target it stays put.
 */
using UnityEngine;

public class FollowTransformPos : MonoBehaviour {
	public Transform tFollow;
	public Vector3 offset;

	protected Transform myTransform;

	void Start() {
		myTransform = this.transform;
		if(tFollow != null) {
			myTransform.position = tFollow.position+offset;
		}
	}

	void Update() {
		if(tFollow == null) return;
		myTransform.position = tFollow.position+offset;
	}
}
