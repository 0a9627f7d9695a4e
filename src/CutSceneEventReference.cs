/*
 * Collects events from the components on the objEvents objects. Events keep the array order, and
 * within each object they follow component order.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("CutScenes/CutSceneEventReference")]
public class CutSceneEventReference : MonoBehaviour
{
    public GameObject[] objEvents;
    public GameObject[] objFinalEvents;

    //--------- Methods ---------
    /// <summary>
    /// Creates the list events.
    /// </summary>
    public List<CutSceneEvent> getListEvents()
    {
        List<CutSceneEvent> list = new List<CutSceneEvent>();

        // Build from the event objects.
        for (int i = 0; i < objEvents.Length; i++)
        {
            // Entries that are null or inactive in the hierarchy contribute nothing.
            if (objEvents[i] == null || !objEvents[i].gameObject.activeInHierarchy) { continue; }

            CutSceneEventSimple[] comps = objEvents[i].GetComponents<CutSceneEventSimple>();
            for (int j = 0; j < comps.Length; j++)
            {
                // Multi-event components add their whole list; single-event components that return
                // null, as the base default does, are dropped.
                if (comps[j].hasMultiple())
                {
                    list.AddRange(comps[j].createEvents());
                }
                else
                {
                    CutSceneEvent evt = comps[j].createEvent();
                    if (evt != null)
                    {
                        list.Add(evt);
                    }
                }
            }
        }
        return list;
    }
}
