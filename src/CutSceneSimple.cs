/*
 * Builds a cut scene from objects that carry CutSceneEventSimple components. On begin it hides the
 * GUI, stops the player, collects the active objects holding event components, sorts them by name
 * and queues their events in that order. Final events come from objFinalEvents in array order,
 * optionally followed by default closing steps; then onBeginCutSceneSimple lets subclasses add
 * more. On end it hides GUI elements and shows the game GUI according to its flags, destroys
 * tagged cut scene objects, stops any camera animation and travels if travelToLocId is set.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("CutScenes/CutSceneSimple")]
public class CutSceneSimple : CutScene
{
    //-------------- Optional ------------------
    public string travelToLocId;
    /// <summary>
    /// When set, a 0.5 fade using CamControl, a camera mode restore and a 0.3 delay follow the
    /// configured final events.
    /// </summary>
    public bool addDefaultFinalEvents;
    public bool showGameGuiWhenDone = true;
    public bool hideAllGuiElementsWhenDone = true;
    public GameObject[] objEvents;
    public GameObject[] objFinalEvents;
    
    //--------- Methods ---------
    public static int CompareObjects(GameObject obj1, GameObject obj2)
    {
        // By name, so "Step10" sorts before "Step2"; pad numbers, e.g. "Step02".
        return obj1.name.CompareTo(obj2.name);
    }

    protected override void onBeginCutScene()
    {
        hideGameGui();
        PlayerInterface.instance.stopMovement();

        //------------------------------ Gameplay events -------------------------
        // Create events from children
        Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren also returns this object's own Transform, so event components on
        // the cut scene root are queued too; each qualifying object is listed once, however many
        // components it holds.
        List<GameObject> listChildren = new List<GameObject>();
        for (int i = 0; i < transforms.Length; i++)
        {
            if (!transforms[i].gameObject.activeInHierarchy) { continue; }
            if (transforms[i].GetComponent<CutSceneEventSimple>() != null)
            {
                listChildren.Add(transforms[i].gameObject);
            }
        }

        //Sort objects by name so we are guaranteed to process in a consistent order.
        listChildren.Sort(CompareObjects);
        // Example: children Step01, Step02 and Step03 queue in that order, and events within one
        // object follow component order.
        foreach (GameObject child in listChildren)
        {
            // Nested children are already listed on their own, so only this object's components
            // are taken here.
            CutSceneEventSimple[] comps = child.GetComponents<CutSceneEventSimple>();
            for (int j = 0; j < comps.Length; j++)
            {
                // A multi-event component's list is added entry by entry, keeping its order.
                if (comps[j].hasMultiple())
                {
                    List<CutSceneEvent> list = comps[j].createEvents();
                    foreach (CutSceneEvent evt in list)
                    {
                        addEvent(evt);
                    }
                }
                else
                {
                    CutSceneEvent evt = comps[j].createEvent();
                    // Single-event components that return null add nothing.
                    if (evt != null)
                    {
                        addEvent(evt);
                    }
                }
            }
        }

        // Add final events.
        for (int i = 0; i < objFinalEvents.Length; i++)
        {
            // Final events are not sorted: they follow the array order, and null or inactive
            // entries are skipped.
            if (objFinalEvents[i] == null || !objFinalEvents[i].gameObject.activeInHierarchy) { continue; }

            CutSceneEventSimple[] comps = objFinalEvents[i].GetComponents<CutSceneEventSimple>();
            for (int j = 0; j < comps.Length; j++)
            {
                if (comps[j].hasMultiple())
                {
                    List<CutSceneEvent> list = comps[j].createEvents();
                    foreach (CutSceneEvent evt in list)
                    {
                        addFinalEvent(evt);
                    }
                }
                else
                {
                    CutSceneEvent evt = comps[j].createEvent();
                    if (evt != null)
                    {
                        addFinalEvent(evt);
                    }
                }
            }
        }

        //------------------------------ Cutscene events -------------------------
        if (addDefaultFinalEvents)
        {
            // The default closing steps always come after the configured final events.
            addFinalEvent(EvtFade.create(0.5f, false, "CamControl"));
            addFinalEvent(EvtCameraModeRestore.create());
            addFinalEvent(EvtDelay.create(0.3f));
        }

        // Called last, so anything a subclass adds comes after all the events above.
        onBeginCutSceneSimple();
    }

    protected virtual void onBeginCutSceneSimple()
    {
        // Derive for any extra code.
    }

    protected override void onEndCutScene()
    {   
        // Both flags default to true.
        if (hideAllGuiElementsWhenDone)
        {   
            SimpleGUI.instance.hideAllElements(true);
        }

        if (showGameGuiWhenDone) 
        {
            showGameGui();
        }

        // Destroy all the cut scene objects.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("CutSceneObject");
        // FindGameObjectsWithTag returns only active objects, so inactive tagged objects are not
        // destroyed.
        for (int i = 0; i < objs.Length; i++)
        {
            Destroy(objs[i]);
        }

        // Stop the camera anim.
        if (Camera.main.gameObject.GetComponent<Animation>() != null)
        {
            // Stopped only if the camera has an Animation component, such as the one
            // EventCameraAnimation adds.
            Camera.main.gameObject.GetComponent<Animation>().Stop();
        }

        // Go somewhere else?
        if (travelToLocId != null)
        {
            // Travel uses a 1.0 delay; an id that has no LocationDef is ignored.
            LocationDef locDef = LocationDefMgr.getLocationDef(travelToLocId);
            if (locDef != null)
            {
                MyGameMgr.getInstance().travelToLocation(locDef, 1.0f);
            }
        }
    }
}
