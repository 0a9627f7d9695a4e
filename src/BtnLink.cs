/*
 * Forwards every event unchanged to targetHandler.
 */
using UnityEngine;

public class BtnLink : SimpleEventHandler {

	public SimpleEventHandler targetHandler;

	void Awake() {

	}

    public override void onEvent(SimpleGUIElement elem) {
		targetHandler.onEvent(elem);
    }



}
