/*
 * Holds the cut scene for a fixed number of seconds, measured with Time.time from activation.
 */
using UnityEngine;

public class EvtDelay : CutSceneEvent
{
    //--------------------------------
    protected float duration;
    protected float timeFinished;
    //--------------------------------
    public EvtDelay()
    {
    }
    //--------------------------------
    public static EvtDelay create(float duration)
    {
        EvtDelay evt = (EvtDelay)ScriptableObject.CreateInstance(typeof(EvtDelay));
        evt.duration = duration;
        return evt;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        // This is an absolute finish time: duration 2 at Time.time 5 completes on the first update
        // at or after 7, and a zero or negative duration completes on the first update.
        timeFinished = Time.time + duration;
    }
    //--------------------------------
    public override void onUpdate(CutScene cs)
    {
        if (Time.time >= timeFinished)
        {
            setComplete();
        }
    }
    //--------------------------------
    public override void onSkip(CutScene cs)
    {
    }
}
