/*
 * Shows an on-screen message through MyGameMgr.showMessage when the player's current actor enters
 * this trigger, but nothing while objMustBeActive is set and inactive in the hierarchy.
 */
using UnityEngine;

public class WorldMessage : MonoBehaviour {
    public string msg;
    public string msgController;
    public GameObject objMustBeActive;
    public float duration = MyGameMgr.MESSAGE_DURATION;

    void Start() {
        
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject != PlayerInterface.instance.currentActor.gameObject) return;
        if (objMustBeActive != null && !objMustBeActive.activeInHierarchy) return;

        // With a controller connected, msgController is shown if valid, otherwise msg.
        if (InputHandler.hasController) {
            if (Util.isValid(msgController)) {
                MyGameMgr.getInstance().showMessage(msgController, duration);
            } else if (Util.isValid(msg)) {
                MyGameMgr.getInstance().showMessage(msg, duration);
            }
        } else if (Util.isValid(msg)) {
            MyGameMgr.getInstance().showMessage(msg, duration);
        }
    }
}
