using UnityEngine;

public class GameLoader : MonoBehaviour {
	protected int frameCount;		// number of frames elapsed since load
	public static bool capturePortrait;

	// Use this for initialization
	void Awake () {
		// Time stops until the loader lets the scene settle for a few frames.
		Time.timeScale = 0;
		GameMgr.setRunUpdate(false);
	}

	void Update() {
		// give it some extra time to load to prevent "pop" issues
		frameCount++;
		// Garbage is cleared on frame 3, before play resumes on frame 5.
		if (frameCount == 3) MyGameMgr.getInstance().disposeGarbage();
		// Runs once only, since frameCount keeps rising past 5.
		if (frameCount == 5) {
			Time.timeScale = 1;
			Resources.UnloadUnusedAssets();
			ObjectPoolMgrTemp.instance.clearAll();
			MyGameMgr.globalState = MyGameMgr.GlobalState.PLAY;
			GameMgr.setRunUpdate(true);

			WorldLightMgr.instance.worldLightMode = WorldLightMgr.LightMode.OUTDOOR;
			MyGameMgr.getInstance().loadScene(PlayerDataMgr.instance.currentScene);
		}
		
	}
}
