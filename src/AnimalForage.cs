/*
 * When the global state is PLAY, this caches the actor's state manager and starts a coroutine that
 * waits three seconds and then checks once whether the current state is ROAM.
 */
using UnityEngine;
using System.Collections;

public class AnimalForage  : MonoBehaviour {

	protected ActorStateMgr stateMgr;

    void Start() {
        if (MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY) {
            return;
        }
        stateMgr = GetComponent<ActorStateMgr>();

        StartCoroutine(updateForage());
    }

    IEnumerator updateForage() {

        yield return new WaitForSeconds(3);
        if (stateMgr.getCurrentStateId() == ActorState.StateId.ROAM) {
        }
    }
}
