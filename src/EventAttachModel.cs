/*
 * Builds an event that attaches tObject to an actor at mountPoint, which defaults to the primary
 * mount.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventAttachModel")]
public class EventAttachModel : CutSceneEventSimple
{
    //--------- EventAttachModel ---------
    public Transform tObject;
    public string actorName;
    public GameModel.MountPointID mountPoint = GameModel.MountPointID.Primary;
    
    //--------- Methods ---------
    /// <summary>
    /// Loads and attaches a model to an actor.
    /// </summary>
    public override CutSceneEvent createEvent()
    {
        // The actor is looked up when the event is created, not when it runs; with no name, the
        // player's main actor is used.
        if (Util.isValid(actorName))
        {
            // GameObject.Find searches only active objects.
            GameObject obj = GameObject.Find(actorName);
            GameActor actor = obj.GetComponent<GameActor>();
            return EvtAttachModel.create(actor, tObject, mountPoint);
        }
        return EvtAttachModel.create(PlayerDataMgr.instance.mainActor, tObject, mountPoint);
    }
}
