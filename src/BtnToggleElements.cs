/*
 * Flips each listed element between shown and hidden on every event. It then optionally forces the
 * pause state.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/BtnToggleElements")]
public class BtnToggleElements : SimpleEventHandler {

    //elements to toggle only show if they are not already showing
    public SimpleGUIElement[] elements;

    public bool setPauseState;
    public bool pauseState;
        
	// Use this for initialization
	void Start () {
	
	}
	
    public override void onEvent(SimpleGUIElement elem) {

        // Each element flips independently, so a mixed set stays mixed, with every member
        // inverted.
        for (int i = 0; i < elements.Length; ++i) {
            if (!elements[i].isEnabled) {
                elements[i].show(false);
            }
            else {
                elements[i].hide(false);
            }
        }

        // The pause change does not follow the toggle direction; it always drives toward
        // pauseState.
        if (setPauseState) {
            if (pauseState) {
                if (!GameMgr.instance.isGamePaused()) {
                    GameMgr.instance.pauseGame();
                }
            }
            else {
                if (GameMgr.instance.isGamePaused()) {
                    GameMgr.instance.unpauseGame();
                }
            }
        }
    }
}
