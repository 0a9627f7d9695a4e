/*
 * Defines tunable melee combat weights and an enemy NPC that hunts the player. At init level
 * THREE, MeleeStateInfo feeds meleeStateWeightInfoMgr with attack, special and dodge entries.
 * ActorMeleeEnemyStateMgr only targets the player's current actor or whoever hit it. Each time
 * getNextState finds a target, and each time the NPC is hit, it calls for help, and active, living
 * NPCs on its layer that are within their own callHelpRange join the attack.
 */
using UnityEngine;

[System.Serializable]
public class MeleeStateInfo
{
	/// <summary>
	/// This is the weight for CUSTOM_ACTION1; the default 0 is below 1, so addInfo drops it and no
	/// special entry exists.
	/// </summary>
	public int	specialWeight;
	public float aggroRange = 10;
	
	public int attackWeight = 70;
	
	public int dodgeWeight = 20;
	/// <summary>
	/// These seconds are copied into the DODGE entry's minStateInterval.
	/// </summary>
	public float dodgeMinInterval = 3;
}

public class ActorMeleeEnemyStateMgr : ActorStateMgr 
{
	//-------------------------------------------------------
		
	public MeleeStateInfo meleeStateInfo;

	//
	public float callHelpRange = 8;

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
			
			meleeStateWeightInfoMgr = new StateWeightInfoMgr();
			
			// With default weights 70, 0 and 20, attack owns rolls 0 to 69 and dodge owns 70 to
			// 89, out of a total of 90.
			meleeStateWeightInfoMgr.addInfo( new StateWeightInfo( ActorState.StateId.ATTACK_MELEE, meleeStateInfo.attackWeight, null, 0));	
			meleeStateWeightInfoMgr.addInfo( new StateWeightInfo( ActorState.StateId.CUSTOM_ACTION1, meleeStateInfo.specialWeight, null, 0));	
			
			StateWeightInfo info = new StateWeightInfo( ActorState.StateId.DODGE, meleeStateInfo.dodgeWeight, null, 0);
			info.minStateInterval = meleeStateInfo.dodgeMinInterval;
			meleeStateWeightInfoMgr.addInfo( info);	
			
			actorController.seekPos = m_actor.myTransform.position;
			homePos = transform.position;	
			readyState( currentStateId);
			
			gameObject.layer = MyGameMgr.LAYER_ACTOR;
		
			m_actor.asNpc().equipMelee();			
		}
	}

	//-------------------------------------------------------
	public override void onUpdate()
	{
		processStates();
	}
	//-------------------------------------------------------
	public override void onCallForHelp( GameActorNpc srcActorNpc)
	{		
		if( Vector3.Distance( srcActorNpc.myTransform.position, m_actor.myTransform.position) > callHelpRange)
			return;
		
		// A sneaking player is not attacked; the helper only moves to the point getPosFromTarget
		// gives for the caller with 3.
		if( !PlayerInterface.instance.currentActor.isSneaking)
		{
			attackGameActor( PlayerInterface.instance.currentActor);
		}
		else	// approach, then idle
		{			
			actorController.seekPos = getPosFromTarget( srcActorNpc, 3);
		}
	}
	//-------------------------------------------------------
	public override void callForHelp()
	{		
		foreach( GameActorNpc actorNpc in GameActorNpc.listAllNpc)
		{			
			// Only active, living NPCs on this actor's layer, other than itself, are notified, and
			// each one applies its own range check.
			if( actorNpc.gameObject.activeInHierarchy && 
			    actorNpc.gameObject.layer == m_actor.gameObject.layer &&
				!actorNpc.isDead &&
				actorNpc != m_actor)
			{
				ActorStateMgr stateMgr = actorNpc.getStateMgr();
					
				if( stateMgr != null)
				{
					stateMgr.onCallForHelp( m_actor.asNpc());
				}
				else
				{
					Debug.Log( "StateMgr is null for " + actorNpc.name);
					// A missing state manager is logged and breaks into an attached debugger; the
					// loop then continues.
					Debug.DebugBreak();
					
				}
			}
		}				
	}
	//-------------------------------------------------------
	protected override bool isEnemyNearby()
	{		
		if( CutScene.cutSceneIsRunning)
			return false;
		
		// The returned GameActor converts to bool through UnityEngine.Object, and the result is
		// true when an enemy was found.
		if( findEnemyInRange( meleeStateInfo.aggroRange))
		{
			return true;
		}	
		return false;
	}
	//-------------------------------------------------------	
	public override ActorState.StateId getNextState()
	{
		m_actor.actorTarget = updateEnemyTarget();	

		if( m_actor.actorTarget != null)
		{
			callForHelp();			
			return selectCombatState();
		}
		return defaultStateId;
	}	
	//-------------------------------------------------------
	public override void onHit( GameActor actorSource, int damage)
	{
		if( m_actor.isDead)
			return;
		
		if( null == actorSource)
			return;
		
		// With a target already held the hit does not retarget, but help is still called below.
		if( m_actor.actorTarget == null)
		{
			print ("hit by actor: " + actorSource.name);
			attackGameActor( actorSource);
		}
		
		callForHelp();
	}
	//-------------------------------------------------------
	public override void attackGameActor( GameActor actor)
	{		
		m_actor.actorTarget = actor;
		readyState( selectCombatState());
	}
	//-------------------------------------------------------
	protected virtual GameActor updateEnemyTarget()
	{		
		if( CutScene.cutSceneIsRunning)
			return null;
		
		if( m_actor.actorTarget != null)
		{
			if( m_actor.actorTarget.isDead)
				return null;
			
			// A target is kept within the larger of 25 and aggroRange, so with the default 10 a
			// foe is held out to 25 while first contact needs 10.
			if( m_actor.isInRangePosition( m_actor.actorTarget.myTransform.position, Mathf.Max( 5*5, meleeStateInfo.aggroRange)))
				return m_actor.actorTarget;
			else
				return null;	// foe is too far away
		}
		
		return findEnemyInRange( meleeStateInfo.aggroRange);
	}
	//-------------------------------------------------------
	protected override GameActor findEnemyInRange( float range)
	{
		if( m_actor.isInRangePosition( PlayerInterface.instance.currentActor.myTransform.position, range))
		{
			if( PlayerInterface.instance.currentActor.isDead)
				return null;
			
			if( PlayerInterface.instance.currentActor.isSneaking)
				return null;
			
			// Without a clear line of sight, the player is still noticed inside a third of the
			// range: 3.3 units for a range of 10.
			if( !m_actor.isInViewWithRaycast( PlayerInterface.instance.currentActor, range))
			{			
				if( m_actor.isInRangePosition( PlayerInterface.instance.currentActor.myTransform.position, range*0.33f))
					return PlayerInterface.instance.currentActor;	// aware of player's presence when close
				else
					return null;					
			}
			else
			{				
				return PlayerInterface.instance.currentActor;
			}
		}
		else
		{
			return null;
		}
	}	
	//-------------------------------------------------------
	public void onActivate()
	{
		
	}
	//-------------------------------------------------------
}
