/*
 * On an event, shows each listed element that is not enabled and hides each listed element that
 * is. Then, if setPauseState is set, it drives the game's pause state to pauseState.
 */
using UnityEngine;


[AddComponentMenu("SimpleGUI/BtnManageElements")]
public class BtnManageElements : SimpleEventHandler {

    //elements to show when clicked
    public SimpleGUIElement[] elementsToShow;
    public SimpleGUIElement[] elementsToHide;

    public bool setPauseState;
    public bool pauseState;

    // Use this for initialization
    void Start () {
	
    }

    public override void onEvent(SimpleGUIElement elem) {

        // The isEnabled checks mean repeated events do not re-show or re-hide elements already in
        // place.
        for (int i = 0; i < elementsToShow.Length; ++i) {
            if (!elementsToShow[i].isEnabled) {
                elementsToShow[i].show(false);
            }
        }

        for (int i = 0; i < elementsToHide.Length; ++i) {
            if (elementsToHide[i].isEnabled) {
                elementsToHide[i].hide(false);
            }
        }

        // Each branch checks the current pause state, so pauseGame or unpauseGame runs only when
        // the state actually changes.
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
