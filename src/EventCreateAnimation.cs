/*
 * Queues an event that builds an animation named animName, moving the object named
 * objNameToAnimate toward objDestination over duration and optionally playing it at once.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventCreateAnimation")]
public class EventCreateAnimation : CutSceneEventSimple
{
    //--------- EventCreateAnimation ---------
    public string animName;
    public string objNameToAnimate;
    public GameObject objDestination;
    public float duration = 2.0f;
    public bool autoPlay = true;

    //--------- Methods ---------
    /// <summary>
    /// Creates the event's animation.
    /// </summary>
    public override CutSceneEvent createEvent()
    {
        // The target is found by name when the cut scene begins, so it must be active by then.
        return EvtCreateAnimation.create(animName, duration, GameObject.Find(objNameToAnimate), objDestination, autoPlay);
    }
}
