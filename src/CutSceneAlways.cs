/*
 * Lets the cut scene start whenever it is not already running, with no other start condition.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/CutSceneAlways")]
public class CutSceneAlways : CutSceneSimple
{
    //--------- Methods ---------

    public override bool shouldStart()
    {
        if (!cutSceneIsRunning) { return true; }
        return false;
    }
}
