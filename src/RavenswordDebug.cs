/*
 * Debug tool that works only in the editor: elsewhere it removes itself; in the editor it survives
 * scene loads and, when showDebugGui is set, draws a Time.timeScale slider from 0 to 5 with a
 * reset to 1.
 */
using UnityEngine;

public class RavenswordDebug : MonoBehaviour {

	public bool showDebugGui;
	
	void Start () {
		if (!Application.isEditor) {
			Destroy(this);
			return;
		}
		
		DontDestroyOnLoad(this.gameObject);
	}
	
	void Update () {
	}
	
	void OnGUI() {
		if (!showDebugGui) {
			return;
		}
		GUILayout.BeginArea(new Rect(0, Screen.height-20, 360, 20));
		
		GUILayout.BeginHorizontal();
		
		if (GUILayout.Button("Reset")) {
			Time.timeScale = 1f;
		}
		Time.timeScale = GUILayout.HorizontalSlider(Time.timeScale, 0f, 5f);
		GUILayout.Box("Time: " + Time.timeScale.ToString("0.00"));
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
	}
}
