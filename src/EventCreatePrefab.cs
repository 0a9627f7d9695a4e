/*
 * Queues an event that instantiates prefab under tParent, at tPositionAndRotation's position and
 * rotation, named objCreatedName.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventCreatePrefab")]
public class EventCreatePrefab : CutSceneEventSimple
{
    //--------- EventCreatePrefab ---------
    public string objCreatedName;
    public GameObject prefab;
    public Transform tPositionAndRotation;
    public Transform tParent;

    //--------- Methods ---------
    /// <summary>
    /// Creates an instance of a prefab.
    /// </summary>
    public override CutSceneEvent createEvent()
    {
        // Position and rotation are read when the cut scene begins, and no animator state is
        // passed.
        return EvtCreatePrefab.create(objCreatedName, prefab, tPositionAndRotation.position, tPositionAndRotation.rotation, tParent, null);
    }
}
