/*
 * An editor-only time-scale tool: outside the editor it removes itself, and otherwise it survives
 * scene loads. With showDebugGui set, keys F5–F12 jump Time.timeScale to fixed values. OnGUI draws
 * a bottom bar with a reset button, a slider, the scale and game time, and the scene name.
 */
using UnityEngine;

public class DebugOverlay : MonoBehaviour {

	public bool showDebugGui;

	void Start () {
	    if (!Application.isEditor) {
			// Removes only this component, not its GameObject.
			Destroy(this);
			return;
		}

		DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
		if (!showDebugGui) {
			return;
		}

		// Keys run from freeze (F5, 0) through normal (F8, 1) up to F12 at 5.
		if (Input.GetKeyDown(KeyCode.F5)) {
			Time.timeScale = 0.0f;
		}
		if (Input.GetKeyDown(KeyCode.F6)) {
			Time.timeScale = 0.1f;
		}
		if (Input.GetKeyDown(KeyCode.F7)) {
			Time.timeScale = 0.3f;
		}
		if (Input.GetKeyDown(KeyCode.F8)) {
			Time.timeScale = 1.0f;
		}
		if (Input.GetKeyDown(KeyCode.F9)) {
			Time.timeScale = 1.5f;
		}
		if (Input.GetKeyDown(KeyCode.F10)) {
			Time.timeScale = 2.0f;
		}
		if (Input.GetKeyDown(KeyCode.F11)) {
			Time.timeScale = 3.0f;
		}
		if (Input.GetKeyDown(KeyCode.F12)) {
			Time.timeScale = 5.0f;
		}
	}

	void OnGUI () {
	    if (!showDebugGui) {
			return;
		}

		// A 450 × 20 px strip along the bottom edge of the screen.
		GUILayout.BeginArea (new Rect (0, Screen.height - 20, 450, 20));
		GUILayout.BeginHorizontal ();
		if (GUILayout.Button ("Reset")) {
			Time.timeScale = 1.0f;
		}
		
		// The slider value is written back on each OnGUI pass, so it covers 0 to 10 beyond the key
		// presets.
		Time.timeScale = GUILayout.HorizontalSlider (Time.timeScale, 0.0f, 10.0f);
		GUILayout.Box("Time: " + Time.timeScale.ToString("{0.00}") + " " + MyGameMgr.getTimeDesc(MyGameMgr.gameTick));
		GUILayout.Label("Scene: " + Application.loadedLevelName);

		GUILayout.EndHorizontal ();
		GUILayout.EndArea ();
	}
}
