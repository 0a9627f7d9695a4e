using UnityEngine;

/// <summary>
/// Base for effects run on a GUI element; the default does nothing.
/// </summary>
[AddComponentMenu("SimpleGUI/GUIEffect")]
public class GUIEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public virtual void execute(SimpleGUIElement elem) {

	}
}
