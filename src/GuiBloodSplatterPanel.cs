/*
 * Hides the blood-splatter container one second after an update finds it enabled, using Unity's
 * delayed Invoke.
 */
using UnityEngine;


public class GuiBloodSplatterPanel : GameBehaviour {

    protected SimpleGUIContainer myContainer;

	// Use this for initialization
	void Awake () {
        GameMgr.registerGameBehaviour(this, 1f);
		myContainer = GetComponent<SimpleGUIContainer>();
	}
	
    public override void onUpdate() {
        if (!myContainer.isEnabled) {
            return;
        }

        Invoke("hidePanel", 1f);
	}

    protected void hidePanel() {
        // The container may already have been hidden during the delay, so it is checked again
        // before hiding.
        if (myContainer.isEnabled) {
            myContainer.hide(false);
        }
    }
}
