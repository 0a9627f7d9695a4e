/*
 * Keeps a disabled camera that can be rendered once on demand through the static instance. After
 * each level load, it is enabled for three frames and then disabled again.
 */
using UnityEngine;
using System.Collections;

public class WarmupCam : MonoBehaviour
{
	public static WarmupCam instance;

	void Awake()
	{
		instance = this;
		GetComponent<Camera>().enabled = false;
	}

	void Start ()
	{
	}

	public void warmUp()
	{
		GetComponent<Camera>().Render();
	}

	private IEnumerator doWarmup()
	{
		GetComponent<Camera>().enabled = true;
		yield return null;
		GetComponent<Camera>().enabled = true;
		yield return null;
		GetComponent<Camera>().enabled = true;
		yield return null;
		GetComponent<Camera>().enabled = false;
	}

	void OnLevelWasLoaded(int level)
	{
		StartCoroutine(doWarmup());
	}
}
