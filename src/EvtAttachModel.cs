/*
 * Cut-scene event that attaches a transform's game object to a mount point on an actor's game
 * model. attachModel runs on activation, which then completes, and is also called from onSkip, so
 * a skipped scene still ends with the object attached.
 */
using UnityEngine;

public class EvtAttachModel : CutSceneEvent 
{
	protected GameActor			actor;
	protected Transform			tObject;
	protected GameModel.MountPointID mountPoint;

	//-------------------------------------------------------
	public static EvtAttachModel create(GameActor actor, Transform tObject, GameModel.MountPointID mountPoint)
	{
		EvtAttachModel evt = (EvtAttachModel)ScriptableObject.CreateInstance(typeof(EvtAttachModel));
		evt.actor = actor;
		evt.tObject = tObject;
		evt.mountPoint = mountPoint;
		return (evt);
	}
	
	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		attachModel();
		setComplete();
	}
	
	//-------------------------------------------------------
	private void attachModel()
	{
		actor.gameModel.attach( tObject.gameObject, mountPoint );
	}

	//-------------------------------------------------------
	public override void onSkip(CutScene cs)
	{
		attachModel();
	}
}
