/*
 * Switches the GUI to the special-trade tagged elements and then shows the two backgrounds on top
 * of that. On Android it hides its own element whenever enabled.
 */
using UnityEngine;

public class BtnIapShop : SimpleEventHandler {

	public SimpleGUIElement elemBackground;
	public SimpleGUIElement elemBackground2;

	protected SimpleGUIElement elem;

	void Awake() {
		elem = (SimpleGUIElement)GetComponent(typeof(SimpleGUIElement));
	}

    public override void onEvent(SimpleGUIElement elem) {

        SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_TRADE_SPECIAL);
		elemBackground.show(false);
        elemBackground2.show(false);
    }

	void LateUpdate() {
		// Runs every frame, so any later show is undone on Android.
		if (elem.isEnabled && Application.platform == RuntimePlatform.Android) {
			elem.hide(true);
		}
	}
}
