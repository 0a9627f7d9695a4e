/*
 * Sends the configured direction to container.onNavDir on every event.
 */
using UnityEngine;

public class BtnNavDir : SimpleEventHandler {

	public SimpleGUIContainer container;
	public SimpleGUIContainer.GuiNavDir dir;

	// Use this for initialization
	void Start () {
	
	}

    public override void onEvent(SimpleGUIElement elem) {
		container.onNavDir(dir);
    }
	
}
