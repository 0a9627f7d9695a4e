/*
 * Opens the trade GUI with a given NPC and waits until the trade panel reports done. onActivate
 * starts the trade and shows only trade-tagged GUI elements, and onDeactivate hides them.
 */
using UnityEngine;

public class EvtNpcTrade : CutSceneEvent
{
    //--------------------------------
    protected GameActorNpc actorNpc;
    //--------------------------------
    protected bool isTradeGuiDone;
    protected float timeDone;
    //--------------------------------
    public EvtNpcTrade()
    {
    }
    //--------------------------------
    public static EvtNpcTrade create(GameActorNpc actorNpc)
    {
        EvtNpcTrade evt = (EvtNpcTrade)ScriptableObject.CreateInstance(typeof(EvtNpcTrade));
        evt.actorNpc = actorNpc;
        return evt;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        GuiInventoryTrade.instanceTrade.initTrade(actorNpc);
        SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_TRADE);
    }
    //--------------------------------
    public override void onUpdate(CutScene cs)
    {
        // The first update that sees isDone records the time, and a later update more than 0.01 s
        // after it completes, so completion always takes at least two updates.
        if (GuiInventoryTrade.instanceTrade.isDone)
        {
            if (isTradeGuiDone == false)
            {
                isTradeGuiDone = true;
                timeDone = Time.time;
            }
            else
            {
                if (Time.time - timeDone > 0.01f)
                {
                    setComplete();
                }
            }
        }
    }
    //--------------------------------
    public override void onDeactivate(CutScene cs)
    {
        SimpleGUI.instance.hideElementsWithTag(MyGameMgr.TAG_GUI_TRADE);
    }
    //--------------------------------
    public override void onContinue(CutScene cs)
    {
    }
    //--------------------------------
    public override void onSkip(CutScene cs)
    {
        SimpleGUI.instance.hideElementsWithTag(MyGameMgr.TAG_GUI_DIALOG_OPTIONS);
    }
}
