/*
 * Drives an animal NPC that flees instead of fighting. After the same Awake and level THREE setup
 * as the other managers, each game tick and each getNextState query looks for any actor within
 * fleeRange and picks FLEE when one is found. Being hit also forces FLEE, but only when no target
 * is already held.
 */
using UnityEngine;

public class ActorAnimalStateMgr : ActorStateMgr 
{
	//-------------------------------------------------------

	public float fleeRange = 10;	// range to start fleeing from actors

	//-------------------------------------------------------
	
	void Awake()
	{		
		GameMgr.registerGameBehaviour( this, 0.25f);
		m_actor = GetComponent <GameActor>();
		actorController = GetComponent <ActorController>();
		cc = GetComponent <CharacterController>();
	}
	//-------------------------------------------------------
	public override void onGameInit( InitLevel level)
	{
		if( level == InitLevel.THREE)
		{
			initStateRoutines();
			
			actorController.seekPos = m_actor.myTransform.position;
			homePos = transform.position;	
			readyState( currentStateId);	
		}
	}
	//-------------------------------------------------------
	public override void onHit( GameActor actorSource, int damage)
	{
		if( m_actor.isDead)
			return;
		
		// A held target is kept, so repeated hits do not restart the flee state.
		if( m_actor.actorTarget == null)
		{
			m_actor.actorTarget = actorSource;
			print ("hit by actor: " + actorSource.name);
			readyState( ActorState.StateId.FLEE);	
		}		
	}	
	//-------------------------------------------------------
	public override void onGameTick()
	{
		if( m_actor.isDead)
			return;

		m_actor.actorTarget = findActorInRange( fleeRange);		
		// Actors are told apart by name, so any actor that shares this object's name is skipped,
		// just like the animal itself.
		if( m_actor.actorTarget != null &&
		    m_actor.actorTarget.name != this.name)
		{
			readyState( ActorState.StateId.FLEE);
		}		
	}

	//-------------------------------------------------------	
	public override ActorState.StateId getNextState()
	{
		m_actor.actorTarget = findActorInRange( fleeRange);
		if( m_actor.actorTarget != null)
		{
			if( m_actor.actorTarget.name != this.name)
				return ActorState.StateId.FLEE;
			else
				return defaultStateId;	// don't consider self
		}
		else
			return defaultStateId;
	}	

	//-------------------------------------------------------
	public void onActivate()
	{
		
	}
	//-------------------------------------------------------
}
