/*
 * Makes the event's element, or elemChildOptional if set, the active child of its parent
 * container.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/BtnSetActiveChild")]
public class BtnSetActiveChild : SimpleEventHandler {

    public SimpleGUIElement elemChildOptional;
    /// <summary>
    /// Passed through to setActiveChild unchanged.
    /// </summary>
    public bool triggerSelect;

	void Awake() {
	}

    public override void onEvent(SimpleGUIElement elem) {
        SimpleGUIElement target = elem;

        if (elemChildOptional != null) {
            target = elemChildOptional;
        }

        // Does nothing unless the target has a parent and that parent is a container.
        if ((target.getParent() != null) && target.getParent().isContainer()) {
            SimpleGUIContainer c = (SimpleGUIContainer)target.getParent();
            c.setActiveChild(target, triggerSelect);
        }
    }

}
