/*
 * Turns this object into a test camera. It renders after cameras of lower depth, carries the main
 * actor one unit behind it, flies forward at moveSpeed, and sets flags that force spawning and
 * widen the NPC range.
 */
using UnityEngine;

public class TestCam : MonoBehaviour 
{
	public static bool testMode;
	public float moveSpeed;
	
	void Start ()
	{
		if (GameMgr.instance==null) {
			return;
		}
		testMode = true;
		GetComponent<Camera>().depth = 100;
		PlayerDataMgr.instance.mainActor.transform.parent = transform;
		PlayerDataMgr.instance.mainActor.transform.localPosition = -Vector3.forward;
		SpawnArea.alwaysSpawn = true;
	}
	
	void LateUpdate ()
	{
		if (GameMgr.instance==null) {
			return;
		}
		MyGameMgr.maxNpcRange = 1000f;
		if (moveSpeed!=0f) {
			transform.position += transform.forward * moveSpeed * Time.deltaTime;
		}
		// Reapplied every frame so the actor stays fixed relative to the camera.
		PlayerDataMgr.instance.mainActor.transform.localPosition = -Vector3.forward;
	}
}
