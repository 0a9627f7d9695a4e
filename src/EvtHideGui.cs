/*
 * Hides GUI elements immediately, either all of them or those carrying any of the listed tags,
 * then completes.
 */
using UnityEngine;

public class EvtHideGui : CutSceneEvent
{
    //--------------------------------
    protected string[] guiTags;
    protected bool hideAll;
    //--------------------------------
    public EvtHideGui()
    {
    }
    //--------------------------------
    public static EvtHideGui create(string[] guiTags,bool hideAll)
    {
        EvtHideGui evt = (EvtHideGui)ScriptableObject.CreateInstance(typeof(EvtHideGui));
        evt.guiTags = guiTags;
        evt.hideAll = hideAll;
        return evt;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        if (hideAll)
        {
            SimpleGUI.instance.hideAllElements();
        }
        else
        {
            // Each tag is hidden in array order, and an empty array hides nothing; guiTags is not
            // read when hideAll is true.
            foreach (string guiTag in guiTags)
            {
                SimpleGUI.instance.hideElementsWithTag(guiTag);
            }
        }
        setComplete();
    }
}
