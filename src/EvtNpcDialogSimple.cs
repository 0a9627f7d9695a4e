/*
 * Shows one line of NPC speech in the cut-sequence GUI for a computed time. The speaker is found
 * by name, and if it is an NPC its voice dialog is started and the returned duration is used. Six
 * seconds is used when no NPC is found or the returned value is 0, and any non-negative
 * forceDuration overrides both. The event ends one second after that duration, or early through
 * onContinue, and both endings hide the text and stop the voice.
 */
using UnityEngine;

public class EvtNpcDialogSimple : CutSceneEvent
{
    //--------------------------------
    protected string txt;
    protected string npcName;
    protected string voiceClipName;
    protected string emoteGroup;
    protected float timeFinished;
    protected float forceDuration;
    protected GameActorNpc actorNpc;
    //--------------------------------
    public EvtNpcDialogSimple()
    {
    }
    //--------------------------------
    public static EvtNpcDialogSimple create(string txt,string npcName,string voiceClipName, float forceDuration,string emoteGroup)
    {
        EvtNpcDialogSimple evt = (EvtNpcDialogSimple)ScriptableObject.CreateInstance(typeof(EvtNpcDialogSimple));
        evt.txt = txt;
        evt.npcName = npcName;
        evt.voiceClipName = voiceClipName;
        evt.emoteGroup = emoteGroup;
        evt.forceDuration = forceDuration;
        return evt;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        //find the speaker
        float duration = 6.0f;
        GameObject go = GameObject.Find(npcName);
        if (go != null)
        {
            actorNpc = go.GetComponent<GameActorNpc>();
            if (actorNpc != null)
            {
                duration = actorNpc.onVoiceDialog(voiceClipName, emoteGroup);
            }
        }
        if (duration == 0.0f)
        {
            duration = 6.0f;
        }
        // A negative forceDuration such as -1 means no override, while 0 forces the shortest
        // display.
        if (forceDuration >= 0)
        {
            duration = forceDuration;
        }
        // One extra second is added, so duration 4 at Time.time 20 ends on the first update after
        // 25.
        timeFinished = Time.time + duration + 1.0f;
        SimpleGUI.instance.showElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
        if (actorNpc != null)
        {
            // The speaker label is the NPC GameObject's name, or empty when no NPC was found.
            GuiCutSequence.instance.showText(actorNpc.name, txt);
        }
        else
        {
            GuiCutSequence.instance.showText(string.Empty, txt);
        }
    }
    //--------------------------------
    public override void onUpdate(CutScene cs)
    {
        if (Time.time > timeFinished)
        {
            setComplete();
        }
    }
    //--------------------------------
    public override void onDeactivate(CutScene cs)
    {
        GuiCutSequence.instance.hideText();
        SimpleGUI.instance.hideElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
        if (actorNpc != null)
        {
            actorNpc.stopVoiceDialog();
        }
    }
    //--------------------------------
    public override void onContinue(CutScene cs)
    {
        GuiCutSequence.instance.hideText();
        SimpleGUI.instance.hideElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
        if (actorNpc != null)
        {
            actorNpc.stopVoiceDialog();
        }
        // onContinue does the same cleanup as onDeactivate and then completes.
        setComplete();
    }
}
