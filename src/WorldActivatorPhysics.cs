/*
 * When a collider on one of the listed layers enters this trigger while the target Rigidbody is
 * still kinematic, it releases the body to physics, wakes it and plays any attached sound.
 */
using UnityEngine;

public class WorldActivatorPhysics : MonoBehaviour {

	public GameObject objTarget;
	public int[] triggerLayers = {
		8
	};

	void OnTriggerEnter(Collider other) {
		// Once the body has been released it stays non-kinematic here, so later entries return at
		// once.
		if (!objTarget.GetComponent<Rigidbody> ().isKinematic) {
			return;
		}
		foreach (int layer in triggerLayers) {
			if (other.gameObject.layer == layer) {
				objTarget.GetComponent<Rigidbody> ().isKinematic = false;
				objTarget.GetComponent<Rigidbody> ().WakeUp ();
				if (GetComponent<AudioSource> () != null) {
					GetComponent<AudioSource> ().Play ();
				}
				break;
			}
		}
	}
}
