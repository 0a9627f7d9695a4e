/*
 * Carries actors along with a moving trigger volume. Each entering actor gets a tracker object
 * parented to this transform, so the tracker moves with it. Every Update, the tracker's drift
 * since last frame becomes the actor's platformMove, and its yaw change turns the actor. The
 * tracker is then snapped back onto the actor. Leaving the trigger destroys the tracker.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldShip : MonoBehaviour {
    Transform myTransform;
    Vector3 posDelta;
    TransformTrackInfo scratchTrackInfo;
    float deltaY;

    List<GameActor> listGameActors = new List<GameActor>();
    Dictionary<GameActor, TransformTrackInfo> dictTrackTransform = new Dictionary<GameActor, TransformTrackInfo>();

    void Awake() {
        myTransform = transform;
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer != MyGameMgr.LAYER_ACTOR) return;

        GameActor actor = other.GetComponent<GameActor>();
        if (actor == null) return;

        if (!listGameActors.Contains(actor)) listGameActors.Add(actor);

        if (!dictTrackTransform.TryGetValue(actor, out scratchTrackInfo)) {
            var go = new GameObject("TransformTracker");
            scratchTrackInfo = new TransformTrackInfo();
            scratchTrackInfo.t = go.transform;
            dictTrackTransform.Add(actor, scratchTrackInfo);
        }

        // Re-entry reuses an existing tracker but resets it to the actor's current pose, so no
        // stale offset reaches the next Update.
        scratchTrackInfo.t.position = actor.myTransform.position;
        scratchTrackInfo.lastPos = actor.myTransform.position;
        scratchTrackInfo.t.rotation = actor.myTransform.rotation;
        scratchTrackInfo.lastRot = actor.myTransform.rotation;
        scratchTrackInfo.t.parent = myTransform;
    }

    void OnTriggerExit(Collider other) {
        GameActor actor = other.GetComponent<GameActor>();
        if (actor == null) return;

        listGameActors.Remove(actor);

        if (dictTrackTransform.TryGetValue(actor, out scratchTrackInfo)) {
            Destroy(scratchTrackInfo.t.gameObject);
            dictTrackTransform.Remove(actor);
        }
    }

    void Update() {
        foreach (var pair in dictTrackTransform) {
            scratchTrackInfo = pair.Value;

            // Only this transform's motion moves the tracker between frames; lastPos (0,0,0) with
            // the tracker now at (0.2,0,0) gives platformMove (0.2,0,0).
            posDelta = scratchTrackInfo.t.position - scratchTrackInfo.lastPos;
            scratchTrackInfo.lastPos = pair.Key.myTransform.position;
            scratchTrackInfo.t.position = pair.Key.myTransform.position;

            pair.Key.platformMove = posDelta;
            
            //Rotation stuff
            deltaY = scratchTrackInfo.t.rotation.eulerAngles.y - scratchTrackInfo.lastRot.eulerAngles.y;
            scratchTrackInfo.lastRot = pair.Key.myTransform.rotation;
            scratchTrackInfo.t.rotation = pair.Key.myTransform.rotation;

            // A tracker yaw of 95 against a last yaw of 90 gives deltaY 5, turning the actor 5
            // degrees about world up.
            if (deltaY != 0) pair.Key.myTransform.Rotate(Vector3.up, deltaY);
        }
    }
}
