using UnityEngine;

[AddComponentMenu("SimpleGUI/SimpleMenu")]
public class SimpleMenu : SimpleGUIElement {
    public GameObject defaultButtonPrefab = null;
    public Material backgroundMaterial = null;

	void Start () {
	
	}
	
	void Update () {
	
	}

    /// <summary>
    /// Create a button, but don't add it as a child
    /// </summary>
    /// <param name="txt">Text to display</param>
    /// <returns>SimpleGUIElement button</returns>
    public SimpleGUIElement createButton(string txt) {
        // The new button is not parented.
        GameObject obj = Instantiate(defaultButtonPrefab) as GameObject;
        SimpleButton button = (SimpleButton)obj.AddComponent(typeof(SimpleButton));
        button.setLabelText(txt);
        return button;
    }

    /// <summary>
    /// Add new menu button
    /// </summary>
    /// <param name="elem">SimpleGUIElement button to add</param>
    public void addButton(SimpleGUIElement elem) {
    }
}
