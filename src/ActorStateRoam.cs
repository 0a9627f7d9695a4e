using UnityEngine;

/// <summary>
/// Roaming and patrolling walk instead of running: the actor's speed is lowered while the state
/// lasts (a patrol may set its own factor afterwards) and restored when it is left.
/// </summary>
public class ActorStateRoam : ActorState
{
	public static float ROAM_SPEED_FACTOR = 0.4f;

	public ActorStateRoam(string routineName) : base(routineName)
	{
	}

	public override void onEnter(ActorStateMgr actorStateMgr)
	{
		GameActor actor = actorStateMgr.getActor();
		if (actor != null)
		{
			actor.speedFactor = ROAM_SPEED_FACTOR;
		}
	}

	public override void onLeave(ActorStateMgr actorStateMgr)
	{
		GameActor actor = actorStateMgr.getActor();
		if (actor != null)
		{
			actor.speedFactor = 1f;
		}
	}
}
