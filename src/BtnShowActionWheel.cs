/*
 * Asks PlayerInterface to ready the action wheel on every event.
 */
using UnityEngine;

public class BtnShowActionWheel : SimpleEventHandler {

	void Awake() {
	}

    public override void onEvent(SimpleGUIElement elem) {
        PlayerInterface.instance.readyActionWheel();
    }
}
