/*
 * Prepares the main menu scene: it turns off debug and game updates, sets the global state to main
 * menu, and exposes itself through instance so MainMenuPanel can read hasSaves and set createNew
 * and filenameToLoad.
 */
using UnityEngine;

public class MainMenuInit : MonoBehaviour {
	
	public static MainMenuInit instance;
	
	public SimpleGUIElement elem;
	
	public bool hasSaves;
	
	public bool createNew;
	public string filenameToLoad;

	void Awake () {
		GameConfig.enableDebug = false;

		MyGameMgr.globalState = MyGameMgr.GlobalState.MAIN_MENU;

		GameMgr.setRunUpdate(false);
		
		instance = this;
		
		//Attempt to reset player position when re-starting
		if (PlayerInterface.instance != null && PlayerInterface.instance.currentActor != null) {
			PlayerInterface.instance.currentActor.myTransform.position = GameObject.Find("PlayerPosition").transform.position;
		}
	}
	
	void Start() {

		// hasSaves is true whenever any local save exists.
		if (FileMgr.instance.getMostRecentFileLocal() == null) {
			hasSaves = false;
		} else {
			hasSaves = true;
		}
	}
}
