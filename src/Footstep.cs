/*
 * Plays footstep clips in rotation each time onFootstep is called, through a child audio source
 * created in Start. The child sits at this object's origin, is mostly 3D (spatial blend 0.8) and
 * fades logarithmically out to 500 units. ignoreFootsteps silences it.
 */
using UnityEngine;

public class Footstep : MonoBehaviour {
	public bool ignoreFootsteps = false;
	public AudioClip[] clipsFootstep;

	protected int nextFootstepIndex = 0;
	protected AudioSource audioFootstep;

	void Start () {
		GameObject objFootstepSource = new GameObject("Footsteps");
		objFootstepSource.transform.parent = this.transform;
		objFootstepSource.transform.localPosition = Vector3.zero;
		objFootstepSource.transform.localRotation = Quaternion.identity;
		audioFootstep = objFootstepSource.AddComponent<AudioSource>();
		audioFootstep.rolloffMode = AudioRolloffMode.Logarithmic;
		audioFootstep.maxDistance = 500;
		audioFootstep.volume = 1.0f;
		audioFootstep.spatialBlend = 0.8f;
		audioFootstep.playOnAwake = false;
	}

	void onFootstep() {
		if(ignoreFootsteps) return;
		// Wraps the index before use, so three clips play 0, 1, 2, 0; clipsFootstep needs at least
		// one entry.
		if(nextFootstepIndex >= clipsFootstep.Length) nextFootstepIndex = 0;
		audioFootstep.clip = clipsFootstep[nextFootstepIndex];
		nextFootstepIndex++;
		audioFootstep.Play();
	}
}
