/*
 * A work state whose enter and leave hooks do nothing; it only carries the routine name given to
 * the ActorState constructor.
 */
using UnityEngine;

public class ActorStateWork : ActorState
{
	//-------------------------------------------------------
	public ActorStateWork( string routineName) : base( routineName)
	{
	}
	//-------------------------------------------------------
	public override void onEnter( ActorStateMgr actorStateMgr)
	{
	}
	//-------------------------------------------------------
	public override void onLeave( ActorStateMgr actorStateMgr)
	{
	}
}
