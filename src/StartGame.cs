/*
 * Waits a few frames after start, then marks the game manager, the current actor and the main
 * camera to survive scene loads, and on the next frame loads the MainMenu scene.
 */
using UnityEngine;

public class StartGame : MonoBehaviour {
	protected int frameCount;

	void Start () {
		frameCount = 0;
	}
	
	void Update () {
		frameCount++;
		// The persistence calls run on frame 6, a frame before the load on frame 7, so those
		// objects are already marked when the scene changes; frames after 7 do nothing.
		if (frameCount == 6) {
			DontDestroyOnLoad(MyGameMgr.getInstance().gameObject);
			DontDestroyOnLoad(PlayerInterface.instance.currentActor.gameObject);
			DontDestroyOnLoad(Camera.main.gameObject);
		}
		else if (frameCount == 7) {
			Application.LoadLevel("MainMenu");
		}
	}
}
