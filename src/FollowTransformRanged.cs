/*
 * Trails a point distanceForward ahead of tFollow, easing toward it only when farther than a
 * range. When tFollow becomes null, Update destroys this object. Until the object is gone,
 * targetPos falls back to its own position.
 */
using UnityEngine;

public class FollowTransformRanged : MonoBehaviour {
	public Transform tFollow;
	public float distanceForward = 2.0f;
	public float range = 2.0f;
	public float speed = 5.0f;
	
	protected Transform myTransform;
	protected Vector3 targetPos {
		get {
			if(tFollow == null) return myTransform.position;
			return tFollow.position+tFollow.forward*distanceForward;
		}
	}

	protected Vector3 dir;
	protected float targetRange;

	void Start() {
		myTransform = this.transform;
		if(tFollow != null) {
			myTransform.position = this.targetPos;
		}
		targetRange = range;
	}

	void Update() {
		if(tFollow == null) {
			Destroy(this.gameObject);
		}
		if(Vector3.Distance(myTransform.position, targetPos) > targetRange) {
			// Hysteresis: once it starts moving, it keeps moving until within range-1, then the
			// threshold returns to range. With range 2 it starts chasing beyond 2 and stops inside
			// 1.
			targetRange = range-1;
			dir = targetPos-myTransform.position;
			myTransform.position = Vector3.Lerp(myTransform.position, targetPos, Time.deltaTime*speed);
		} else {
			targetRange = range;
		}
	}
}
