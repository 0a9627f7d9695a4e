/*
 * Queues one spoken line from the named NPC with an optional voice clip and emote group;
 * forceDuration defaults to -1 and is passed through unchanged.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventNpcDialogSimple")]

public class EventNpcDialogSimple : CutSceneEventSimple
{
    //--------- EventNpcDialogSimple ---------
    public string txt;
    public string npcName;
    public string voiceClipName;
    public float forceDuration = -1.0f;
    public string emoteGroup = GameModel.ANIM_GROUP_EMOTE_DEFAULT;

    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        return EvtNpcDialogSimple.create(txt, npcName, voiceClipName, forceDuration, emoteGroup);
    }
}
