/*
 * Queues a dialog event for the NPC named npcName using dialogId, positioning the camera
 * automatically unless that is turned off.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventNpcDialog")]

public class EventNpcDialog : CutSceneEventSimple
{
    //--------- EventNpcDialog ---------
    public string npcName;
    public string dialogId;
    public bool autoPositionCamera = true;
 
    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        return EvtNpcDialog.create(npcName, dialogId, autoPositionCamera);
    }
}
