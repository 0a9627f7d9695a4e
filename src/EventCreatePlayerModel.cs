/*
 * Spawns a copy of the player's current model for a cut scene and places it at
 * tPositionAndRotation under tParent.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventCreatePlayerModel")]
public class EventCreatePlayerModel : CutSceneEventSimple
{
    //--------- EventCreatePlayerModel ---------
    public string objCreatedName;
    public Transform tPositionAndRotation;
    public Transform tParent;
    public string animatorStateName;

    //--------- Methods ---------
    /// <summary>
    /// Creates a primary model for the player.
    /// </summary>
    public override CutSceneEvent createEvent()
    {
        // The path is RESOURCE_BASE followed by the main actor's model name; a missing or
        // non-GameObject asset leaves prefab null.
        GameObject prefab = Resources.Load(GameModel.RESOURCE_BASE + PlayerDataMgr.instance.mainActor.gameModel.name) as GameObject;
        return EvtCreatePrefab.create(objCreatedName, prefab, tPositionAndRotation.position, tPositionAndRotation.rotation, tParent, animatorStateName);
    }
}
