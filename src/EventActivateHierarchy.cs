using UnityEngine;

[AddComponentMenu("CutScenes/EventActivateHierarchy")]
public class EventActivateHierarchy : CutSceneEventSimple
{
    //--------- EventActivateHierarchy ---------
    public GameObject objRoot;
    /// <summary>
    /// Defaults to true, so the hierarchy is switched on unless unticked.
    /// </summary>
    public bool activeState = true;
    
    //--------- Methods ---------
    /// <summary>
    /// Sets the active state of an object.
    /// </summary>
    public override CutSceneEvent createEvent()
    {
        return EvtActivateHierarchy.create(objRoot, activeState);
    }
}
