/*
 * Shows the dialog option panel for one DialogDef and waits for the player to finish with it.
 * onActivate gives the definition to the panel and shows only GUI elements with the dialog-options
 * tag. onUpdate polls the panel's isDone flag and completes half a second after first seeing it
 * set, and onDeactivate and onSkip hide those elements again.
 */
using UnityEngine;

public class EvtDialogOptions : CutSceneEvent
{
    //--------------------------------

    //--------------------------------
    protected DialogDef def;
    //--------------------------------
    protected bool isOptionGuiDone;
    protected float timeDone;
    //--------------------------------
    public EvtDialogOptions()
    {
    }
    //--------------------------------
    public static EvtDialogOptions create(DialogDef def)
    {
        EvtDialogOptions evt = (EvtDialogOptions)ScriptableObject.CreateInstance(typeof(EvtDialogOptions));
        evt.def = def;
        return evt;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        GuiDialogOptionPanel.instance.setCurrentDialogDef(def);
        SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_DIALOG_OPTIONS);
    }
    //--------------------------------
    public override void onUpdate(CutScene cs)
    {
        // This is a two-stage check: the first update that sees isDone records the time, and later
        // updates complete once more than 0.5 s has passed, so done seen at 10.0 completes on the
        // first update after 10.5.
        if (GuiDialogOptionPanel.instance.isDone)
        {
            if (isOptionGuiDone == false)
            {
                isOptionGuiDone = true;
                timeDone = Time.time;
            }
            else
            {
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
        SimpleGUI.instance.hideElementsWithTag(MyGameMgr.TAG_GUI_DIALOG_OPTIONS);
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
