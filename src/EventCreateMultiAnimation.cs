/*
 * Queues one event that animates the named object through each objDestination in turn, keyed by
 * the matching time.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventCreateMultiAnimation")]
public class EventCreateMultiAnimation : CutSceneEventSimple
{
    //--------- EventCreateMultiAnimation ---------
    public string animName;
    public string objNameToAnimate;
    public GameObject[] objDestination;
    public float[] objDestinationTime;
    public bool waitTilComplete;
    public bool autoPlay = true;

    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        EvtCreateMultiAnimation evt = EvtCreateMultiAnimation.create(animName, GameObject.Find(objNameToAnimate), autoPlay, waitTilComplete);
        // The two arrays are paired by index, so objDestinationTime needs at least as many entries
        // as objDestination.
        for (int i = 0; i < objDestination.Length; i++)
        {
            evt.addDestKey(objDestination[i], objDestinationTime[i]);
        }
        return evt;
    }
}
