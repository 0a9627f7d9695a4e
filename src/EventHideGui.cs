/*
 * Queues an event that hides GUI elements, passing tagsToHide and the hideAll flag, which is true
 * by default.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventHideGui")]
public class EventHideGui : CutSceneEventSimple
{
    //--------- EventHideGui ---------
    public string[] tagsToHide;
    public bool hideAll = true;

    //--------- Methods ---------
    /// <summary>
    /// Creates the event.
    /// </summary>
    public override CutSceneEvent createEvent()
    {
        return EvtHideGui.create(tagsToHide, hideAll);
    }
}
