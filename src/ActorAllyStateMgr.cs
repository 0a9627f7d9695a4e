/*
 * Drives an allied NPC that fights actors it treats as enemies. Awake caches the actor, its
 * ActorController and its CharacterController, and registers with GameMgr. At init level THREE it
 * sets up the state routines, records its home position, enters its current state, joins the actor
 * layer, and equips a ranged weapon if the inventory has one, otherwise melee. Each update it
 * refreshes its target through updateEnemyTarget and readies a combat state while a target exists.
 */
using UnityEngine;

public class ActorAllyStateMgr : ActorStateMgr 
{
	//-------------------------------------------------------

	public float aggroRange = 15;	// range to start aggro'ing on enemies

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
			
			gameObject.layer = MyGameMgr.LAYER_ACTOR;
			
			if( m_actor.inventory.hasRangedWeapon())
				m_actor.asNpc().equipRanged();
			else
				m_actor.asNpc().equipMelee();			
		}
	}
	//-------------------------------------------------------
	public override void onUpdate()
	{
		if( !m_actor.isDead)
		{
			m_actor.actorTarget = updateEnemyTarget();			
			if( m_actor.actorTarget != null)
			{
				readyState( selectCombatState());
			}			
		}	
		// This runs even for a dead actor, so the state machine keeps ticking after death.
		processStates();
	}

	//-------------------------------------------------------
	protected override GameActor findEnemyInRange( float range)
	{		
		// Only colliders on the actor layer are gathered, and the first enemy in the returned
		// order wins, which is not necessarily the nearest one.
		Collider[] hitColliders = Physics.OverlapSphere( m_actor.myTransform.position, range, 1 << MyGameMgr.LAYER_ACTOR);	
		
		for( int i=0; i<hitColliders.Length; i++)
		{
			GameActor actor = hitColliders[i].GetComponent <GameActor>();			
			if( m_actor.isEnemy( actor))
				return actor;			
		}		

		return null;
	}
	//-------------------------------------------------------	
	public override ActorState.StateId getNextState()
	{
		m_actor.actorTarget = updateEnemyTarget();	
		if( m_actor.actorTarget != null && !m_actor.actorTarget.isDead)
		{
			return selectCombatState();
		}
		return defaultStateId;
	}	

	//-------------------------------------------------------
	protected GameActor updateEnemyTarget()
	{		
		if( CutScene.cutSceneIsRunning)
			return null;
		
		// A dropped target gives null for this call only; the caller stores that null, so the next
		// call falls through to a fresh search.
		if( m_actor.actorTarget != null)
		{
			if( m_actor.actorTarget.isDead)
				return null;
			
			if( m_actor.isInRangePosition( m_actor.actorTarget.myTransform.position, aggroRange))				
				return m_actor.actorTarget;
			else
				return null;	// target has moved too far away
		}
		
		return findEnemyInRange( aggroRange);
	}	
	//-------------------------------------------------------
	public void onActivate()
	{
		
	}
	//-------------------------------------------------------
}
