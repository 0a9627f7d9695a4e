/*
 * Base for editor components that produce cut scene events: subclasses override createEvent, or
 * hasMultiple together with createEvents when they produce several.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("CutScenes/CutSceneEventSimple")]
public class CutSceneEventSimple : MonoBehaviour
{   
    public virtual bool hasMultiple() { return false; }
    public virtual List<CutSceneEvent> createEvents() { return null; }
    public virtual CutSceneEvent createEvent() { return null; }
}
