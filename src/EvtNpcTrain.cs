/*
 * Opens the skill-training GUI for a given NPC and waits for it to finish. It uses the same
 * two-stage done check as the trade and dialog-option events, with a half-second wait. Only
 * training-tagged elements are shown while it runs, and onDeactivate hides them.
 */
using UnityEngine;

public class EvtNpcTrain : CutSceneEvent
{
    //--------------------------------
    protected GameActorNpc actorNpc;
    //--------------------------------
    protected bool isTrainGuiDone;
    protected float timeDone;
    //--------------------------------
    public EvtNpcTrain()
    {
    }
    //--------------------------------
    public static EvtNpcTrain create(GameActorNpc actorNpc)
    {
        EvtNpcTrain evt = (EvtNpcTrain)ScriptableObject.CreateInstance(typeof(EvtNpcTrain));
        evt.actorNpc = actorNpc;
        return evt;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        GuiTrainSkillList.instance.initTraining(actorNpc);
        SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_TRAINING);
    }
    //--------------------------------
    public override void onUpdate(CutScene cs)
    {
        if (GuiTrainSkillList.instance.isDone)
        {
            if (isTrainGuiDone == false)
            {
                isTrainGuiDone = true;
                timeDone = Time.time;
            }
            else
            {
                // A panel first seen done at 30.0 completes on the first update after 30.5.
                if (Time.time - timeDone > 0.5f)
                {
                    setComplete();
                }
            }
        }
    }
    //--------------------------------
    public override void onDeactivate(CutScene cs)
    {
        SimpleGUI.instance.hideElementsWithTag(MyGameMgr.TAG_GUI_TRAINING);
    }
    //--------------------------------
    public override void onContinue(CutScene cs)
    {
    }
    //--------------------------------
    public override void onSkip(CutScene cs)
    {
    }
}
