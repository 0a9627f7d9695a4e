/*
 * A drag surface that pans targetContainer's transform, either by touch drag within a band of
 * screen heights or by the controller's left stick. When a touch starts it fires every
 * SimpleEventHandler found on objHandler and on its own GameObject. Both movement paths scale
 * input by real GUI frame time and 0.8 of SwipeLook's sensitivity. It registers on guiLayer -10.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("SimpleGUI/BtnDragContainer")]
public class BtnDragContainer : SimpleGUIElement {

    //relative gui positions for min and max Y
    public float minRelY = 0.0f;
    /// <summary>
    /// Fractions of screen height, turned into pixels in init: 0.2 on a 1080 px screen is 216 px.
    /// </summary>
    public float maxRelY = 1.0f;

    public GameObject objHandler;

    public SimpleGUIContainer targetContainer;

    protected float screenYMin;
    protected float screenYMax;

    //linked button event handler
    List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();

    //init vars
    public override void init() {

        if (initialized) {
            return;
        }

        screenYMin = minRelY * Screen.height;
        screenYMax = maxRelY * Screen.height;

        // objHandler's handlers are added first and this GameObject's after them, so its own
        // handlers run last on activation.
        if (objHandler != null) {
            SimpleEventHandler[] handlers = objHandler.GetComponents<SimpleEventHandler>();
            foreach (SimpleEventHandler h in handlers) {
                btnHandlers.Add(h);
            }
        }

        //gameobject with handler script always takes priority
        SimpleEventHandler[] handlers2 = gameObject.GetComponents<SimpleEventHandler>();
        foreach (SimpleEventHandler h in handlers2) {
            btnHandlers.Add(h);
        }

        // Layer is set before addElement so SimpleGUI registers it at -10.
        guiLayer = -10;

        SimpleGUI.instance.addElement(this, true);
    }

    #region "Input Processing"

    public override bool processActivated(Vector2 pos, int fingerId) {

        foreach(SimpleEventHandler h in btnHandlers) {
            h.onEvent(this);
        }

        return true;
    }

    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId) {
        //adjust position
        Vector3 p = targetContainer.transform.position;
        // A 10 px delta with timeDeltaReal 0.02 and sensitivity 5 moves the container 10 × 0.02 ×
        // 4 = 0.8 units.
        p.x += SimpleGUI.instance.timeDeltaReal * posDelta.x * (SwipeLook.instance.sensitivity * 0.8f); 
        p.y += SimpleGUI.instance.timeDeltaReal * posDelta.y * (SwipeLook.instance.sensitivity * 0.8f); 
        targetContainer.transform.position = p;
        return true;
    }

    public override bool processDeactivated(Vector2 pos, int fingerId) {
        return true;
    }

    public override bool processReleased(Vector2 pos, int fingerId) {
        return true;
    }

    public override void processController() {
        // Does nothing while disabled or with no controller connected.
        if (!isEnabled || !InputHandler.hasController) {
            return;
        }

        //adjust position
        Vector3 p = targetContainer.transform.position;
        // The stick axes are negated, so the stick moves the container opposite to its push
        // direction.
        p.x += SimpleGUI.instance.timeDeltaReal * InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.LStickX].getAxis() * -(SwipeLook.instance.sensitivity * 0.8f);
        p.y += SimpleGUI.instance.timeDeltaReal * InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.LStickY].getAxis() * -(SwipeLook.instance.sensitivity * 0.8f);
        targetContainer.transform.position = p;
    }

    #endregion

    #region "Virtual Functions"

    /// <summary>
    /// Only the vertical band is checked, with both edges inclusive; any X position is accepted.
    /// </summary>
    public override bool isInBounds(Vector2 pos, int fingerId) {

        //touch must be within min and max Y to start drag
        if (pos.y < screenYMin) {
            return false;
        }
        if (pos.y > screenYMax) {
            return false;
        }

        return true;
    }

    #endregion

}
