/*
 * A button that cycles a game option. init builds its quad, picks one SimpleEventHandler, labels
 * itself with GameVarMgr's description of gameVarKey, and registers with SimpleGUI. Only release
 * does anything: the handler runs first, then the var is cycled and the label refreshed.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/BtnGameOption")]
public class BtnGameOption : SimpleButton {

    //var name corresponding to game var
    public string gameVarKey;

    //handler function is in referenced object
    public GameObject objHandler;

    /// <summary>
    /// Single handler, taken from objHandler if set, otherwise from this GameObject; may be null.
    /// </summary>
    SimpleEventHandler btnHandler;

	//init vars
    public override void init() {

        if (initialized) {
            return;
        }
        
        base.init();

        createQuad();

        if (objHandler != null) {
            btnHandler = (SimpleEventHandler)objHandler.GetComponent(typeof(SimpleEventHandler));
        }
        else {
            btnHandler = (SimpleEventHandler)gameObject.GetComponent(typeof(SimpleEventHandler));
        }

        // With an invalid key the label is left unset, but the button is still registered.
        if (!GameVarMgr.isValidGameVar(gameVarKey)) {
            print("Warning: Button Game Option is mapped to invalid var");
        }
        else {
            string key = GameVarMgr.getOptionDesc(gameVarKey);

            setLabelText(key);
        }

        SimpleGUI.instance.addElement(this, true);
    }

    #region "Input Processing"

    public override bool processActivated(Vector2 pos, int fingerId) {
        return true;
    }

    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId) {
        return true;
    }

    public override bool processDeactivated(Vector2 pos, int fingerId) {
        return true;
    }

    public override bool processReleased(Vector2 pos, int fingerId) {
        //was triggered - fire gameobject handler
        if (btnHandler != null) {
            btnHandler.onEvent(this);
        }

        //increment global game var
        GameVarMgr.cycleOptionVar(gameVarKey);
        // Relabels after cycling so the button shows the new option.
        setLabelText(GameVarMgr.getOptionDesc(gameVarKey));
        return true;
    }

    #endregion
}
