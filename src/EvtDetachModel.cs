/*
 * Detaches a transform from its parent and, if it has a Rigidbody, hands it over to physics. It
 * runs on activation and again on skip, so the detached state holds even when the cut scene is
 * skipped.
 */
using UnityEngine;

public class EvtDetachModel : CutSceneEvent
{

    //--------------------------------
    protected Transform tObject;
    //--------------------------------
    public EvtDetachModel()
    {
    }
    //--------------------------------
    public static EvtDetachModel create(Transform tObject)
    {
        EvtDetachModel evt = (EvtDetachModel)ScriptableObject.CreateInstance(typeof(EvtDetachModel));
        evt.tObject = tObject;
        return evt;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        detachModel();
        setComplete();
    }
    //--------------------------------
    private void detachModel()
    {
        // Assigning Transform.parent keeps the world pose, so the object stays where it was while
        // leaving the hierarchy.
        tObject.parent = null;
        Rigidbody rb = tObject.gameObject.GetComponent<Rigidbody>();
        if (rb != null)
        {
            // Making the body non-kinematic and waking it lets gravity and collisions move the
            // freed object right away.
            rb.isKinematic = false;
            rb.WakeUp();
        }
    }
    //--------------------------------
    public override void onSkip(CutScene cs)
    {
        detachModel();
    }
}
