/*
 * Fades an overlay's material color from c1 to c2 in a coroutine and can move the main camera to
 * the overlay. It can then fade back to c1, and finally destroys the overlay's parent, or the
 * overlay itself if it has none. With reverseFade, each half of the fade takes half of totalTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OverlayFade : MonoBehaviour
{
	public float totalTime = 1.0f;
	public Color c1 = new Color(1, 1, 1, 0);
	public Color c2 = new Color(1, 1, 1, 1);
	public float delayFadeStart;
	public bool reverseFade = true;
	public bool moveMainCam = true;
	public float delayFadeDestroy = 0.1f;
	protected float fadeTime;
	
	void Start()
	{
		if (reverseFade) {
			fadeTime = totalTime * 0.5f;
		} else {
			fadeTime = totalTime;
		}
		GetComponent<Renderer>().material.color = c1;
		StartCoroutine(doFade());
	}
	
	private IEnumerator doFade()
	{
		if (delayFadeStart>0f) {
			yield return new WaitForSeconds(delayFadeStart);
		}
		float currentTime = 0f;
		bool done = false;
		while (!done) {
			currentTime += Time.deltaTime;
			// For example, a fadeTime of 0.5 at 60 frames per second reaches t = 1 after about 30
			// frames; the last step is clamped so the color ends exactly at the target.
			float t = currentTime / fadeTime;
			if (t>=1f) {
				t = 1f;
				done = true;
			}
			GetComponent<Renderer>().material.color = Color.Lerp(c1, c2, t);
			yield return null;
		}
		if (moveMainCam) {
			float camZ = CameraMgr.instance.camMain.transform.position.z;
			Vector3 pos = transform.position;
			// Keeps the camera's own z and places it at the overlay's x, three units above the
			// overlay's y.
			pos.z = camZ;
			pos.y += 3f;
			CameraMgr.instance.camMain.transform.position = pos;
		}
		if (reverseFade) {
			currentTime = 0f;
			done = false;
			while (!done) {
				currentTime += Time.deltaTime;
				float t = currentTime / fadeTime;
				if (t>=1f) {
					t = 1f;
					done = true;
				}
				GetComponent<Renderer>().material.color = Color.Lerp(c2, c1, t);
				yield return null;
			}
		} else {
			yield return null;
		}
		if (transform.parent != null) {
			Destroy(transform.parent.gameObject, delayFadeDestroy);
		} else {
			Destroy(gameObject, delayFadeDestroy);
		}
	}
}
