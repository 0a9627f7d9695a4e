/*
 * Plays a looping clip by hand, moving its time each frame by SimpleGUI.instance.timeDeltaReal
 * rather than by the Animation component's own clock. playOnce runs a coroutine that pauses the
 * loop, steps another clip through its full length on the same delta, then blends back over 0.3
 * seconds and turns the one-shot clip off.
 */
using UnityEngine;
using System.Collections;

public class ManualAnimator : MonoBehaviour {

	public string animToPlay = "idle";
	
	void Start () {
		GetComponent<Animation>()[animToPlay].wrapMode = WrapMode.Loop;
		GetComponent<Animation>()[animToPlay].enabled = true;
		GetComponent<Animation>().CrossFade(animToPlay, 0);
	}
	
	void Update () {
		GetComponent<Animation>()[animToPlay].time += SimpleGUI.instance.timeDeltaReal;
	}
	
	public void playOnce(string animName) {
		StartCoroutine(doPlayOnce(animName));
	}
	
	private IEnumerator doPlayOnce(string animName) {
		//Pause current animations
		GetComponent<Animation>()[animToPlay].enabled = false;
		
		//Play found animation once
		float len = GetComponent<Animation>()[animName].length;
		float currentTime = 0;
		bool done = false;
		GetComponent<Animation>()[animName].time = 0;
		// When currentTime reaches len it is set to len, and one more frame at len plus that
		// frame's delta is applied before the loop ends.
		while (!done) {
			if (currentTime >= len) {
				done = true;
				currentTime = len;
			}
			currentTime += SimpleGUI.instance.timeDeltaReal;
			GetComponent<Animation>()[animName].enabled = true;
			GetComponent<Animation>()[animName].weight = 1;
			GetComponent<Animation>()[animName].time = currentTime;
			yield return null;
		}
		print ("finished playing: "+animName);
		
		//Reset to old animation
		GetComponent<Animation>()[animToPlay].enabled = true;
		
		//Crossfade existing and new playing animations
		float t = 0;
		currentTime = 0;
		done = false;
		while (!done) {
			currentTime += SimpleGUI.instance.timeDeltaReal;
			// Blend ratio over 0.3 s: after 0.15 s both weights are 0.5, and at 1 the one-shot
			// clip's weight is 0.
			t = currentTime/0.3f;
			if (t >= 1) {
				t = 1;
				done = true;
			}
			GetComponent<Animation>()[animName].weight = Mathf.Lerp(1, 0, t);
			GetComponent<Animation>()[animToPlay].weight = Mathf.Lerp(0, 1, t);
			yield return null;
		}
		
		//disable doOnce animation
		GetComponent<Animation>()[animName].enabled = false;
	}
}
