/*
 * Starts an NPC conversation by turning a dialog definition into further cut-scene events. The NPC
 * is either given directly or found by name on activation, and the dialog is either an explicit id
 * or the NPC's current dialog id. The cut scene records the NPC as current before the definition
 * adds its events. Unless setAutoConfigure turns it off, the dialog options panel is configured
 * first and its bye setting is passed to the definition; the event itself always completes in
 * onActivate.
 */
using UnityEngine;

public class EvtNpcDialog : CutSceneEvent
{
    //--------------------------------
    protected string npcName;
    protected string dialogId;
    protected GameActorNpc actorNpc;
    protected bool autoPositionCamera = true;
    protected bool autoConfigure = true;
    //--------------------------------
    public EvtNpcDialog()
    {
    }
    //--------------------------------
    public static EvtNpcDialog create(string npcName, string dialogId, bool autoPositionCamera)
    {
        EvtNpcDialog evt = (EvtNpcDialog)ScriptableObject.CreateInstance(typeof(EvtNpcDialog));
        // Empty names and ids become null so onActivate needs only null checks: a null name means
        // use actorNpc, and a null id means use the NPC's current dialog.
        if(npcName == null || npcName == string.Empty)
        {
            evt.npcName = null;
        }
        else
        {
            evt.npcName = npcName;
        }
        if(dialogId == null || dialogId == string.Empty)
        {
            evt.dialogId = null;
        }
        else
        {
            evt.dialogId = dialogId;
        }
        evt.autoPositionCamera = autoPositionCamera;
        return evt;
    }
    //--------------------------------
    public static EvtNpcDialog create(GameActorNpc actorNpc, string dialogId)
    {
        EvtNpcDialog evt = (EvtNpcDialog)ScriptableObject.CreateInstance(typeof(EvtNpcDialog));
        evt.npcName = null;
        evt.actorNpc = actorNpc;
        if(dialogId == null || dialogId == string.Empty)
        {
            evt.dialogId = null;
        }
        else
        {
            evt.dialogId = dialogId;
        }
        evt.autoPositionCamera = true;
        return evt;
    }
    //--------------------------------
    public void setAutoConfigure(bool b)
    {
        autoConfigure = b;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        // A name lookup replaces any earlier actor only if the object is found; a found object
        // without GameActorNpc leaves actorNpc null.
        if (npcName != null)
        {
            GameObject go = GameObject.Find(npcName);
            if (go != null)
            {
                actorNpc = go.GetComponent<GameActorNpc>();
            }
        }
        if (actorNpc == null)
        {
            // With no NPC the event completes without starting any dialog.
            setComplete();
            return;
        }
        DialogDef dialogDef = null;
        if (dialogId == null)
        {
            // The id has to resolve to a definition, because dialogDef is dereferenced below.
            dialogDef = DialogDefMgr.getDialogDef(actorNpc.getNpcDef().getCurrentDialogId());
        }
        else
        {
            dialogDef = DialogDefMgr.getDialogDef(dialogId);
        }
        cs.currentNpc = actorNpc;
        
        
        // Configuring before createCutSceneEvents means the isByeEnabled value read in that call
        // reflects this configuration.
        if (autoConfigure)
        {
            GuiDialogOptionPanel.instance.configure(cs, false, false); // autoconfigure the dialog options menu
        }
        //--------------------------
        dialogDef.createCutSceneEvents(cs, actorNpc, autoPositionCamera, GuiDialogOptionPanel.instance.isByeEnabled());
        setComplete();
    }
    //--------------------------------
    public override void onUpdate(CutScene cs)
    {
    }
}
