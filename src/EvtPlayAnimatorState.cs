/*
 * Starts an animation as a cutscene step and completes in the same activation. A GameActor target
 * runs the name as an action through its animator game model. Otherwise the GameObject's Animator
 * cross-fades to the named state. If the object has no Animator, the actor spawned by a SpawnNpc
 * component on the object runs the action.
 */
using UnityEngine;

public class EvtPlayAnimatorState : CutSceneEvent 
{
	protected GameActor   			actor;
	protected GameObject   			obj;
	protected string 				animName;
	
	public static EvtPlayAnimatorState create(GameActor actor, string animName)
	{
		EvtPlayAnimatorState evt = (EvtPlayAnimatorState)ScriptableObject.CreateInstance(typeof(EvtPlayAnimatorState));

		evt.actor   = actor;
		evt.animName  = animName;
		
		return evt;
	}
	
	public static EvtPlayAnimatorState create(GameObject obj, string animName)
	{
		EvtPlayAnimatorState evt = (EvtPlayAnimatorState)ScriptableObject.CreateInstance(typeof(EvtPlayAnimatorState));
		
		evt.obj   = obj;
		evt.animName  = animName;
		
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		// The actor target wins over obj, so an instance built with an actor never looks at obj.
		if(actor != null)
		{
			actor.gameModel.animatorGameModel.runAction(AnimatorGameModel.convertActionID(animName), true);
		}
		else
		{
			Animator animator = obj.GetComponent<Animator>();
			if(animator != null)
			{
				// Blends into the named state over 0.2 seconds rather than switching at once.
				animator.CrossFade(animName, 0.2f);
			}
			else //PLAY SCRIPTED ANIMATION AND SPAWNED ACTOR
			{
				SpawnNpc spawnNpc = obj.GetComponent<SpawnNpc>();
				// Does nothing when the spawner has no spawned actor yet, and the step still
				// completes below.
				if(spawnNpc != null && spawnNpc.getSpawnedActor() != null)
				{
					spawnNpc.getSpawnedActor().gameModel.animatorGameModel.runAction(AnimatorGameModel.convertActionID(animName), true);
				}
			}
		}
		setComplete();
	}

	public override void onDeactivate(CutScene cs)
	{

	}
}
