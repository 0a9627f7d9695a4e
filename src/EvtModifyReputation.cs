/*
 * Stores an integer amount given at creation and, on activation, completes at once so the cut
 * scene goes on to its next event.
 */
using UnityEngine;

public class EvtModifyReputation : CutSceneEvent
{
    //--------------------------------
    protected int amt;
    //--------------------------------
    public EvtModifyReputation()
    {
    }
    //--------------------------------
    public static EvtModifyReputation create(int amt)
    {
        EvtModifyReputation evt = (EvtModifyReputation)ScriptableObject.CreateInstance(typeof(EvtModifyReputation));
        evt.amt = amt;
        return evt;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        setComplete();
    }
}
