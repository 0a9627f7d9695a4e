/*
 * Defines timed, chance-based ability entries and an enemy NPC that prefers a ranged weapon. It
 * shares the melee enemy's flow: it targets only the player or whoever hit it, and it calls for
 * help on contact and on being hit. Its own selectCombatState walks listCombatAbilityInfo first
 * and only then falls back to a melee attack or to closing in. Once engaged, it keeps a target out
 * to 140 units.
 */
using UnityEngine;

[System.Serializable]
public class UseAbilityInfo
{		
	/// <summary>
	/// This array runs parallel to abilityRank: one rolled index reads both arrays, so they need
	/// the same length.
	/// </summary>
	public string[]	abilityId;
	public int[]	abilityRank;
	/// <summary>
	/// This value is compared with Random.Range(0,100), which yields 0 to 99, so a value of 30
	/// fires on 30 of every 100 rolls.
	/// </summary>
	public int 		percentChance;
	public float	interval = 4;	// interval BETWEEN usage
	
	// runtime
	public float timeLastUsed {get; set;}
}

public class ActorRangedEnemyStateMgr : ActorStateMgr 
{
	//-------------------------------------------------------
		
	public MeleeStateInfo meleeStateInfo;
	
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
			meleeStateWeightInfoMgr.addInfo( new StateWeightInfo( ActorState.StateId.ATTACK_MELEE, meleeStateInfo.attackWeight, null, 0));	
			meleeStateWeightInfoMgr.addInfo( new StateWeightInfo( ActorState.StateId.CUSTOM_ACTION1, meleeStateInfo.specialWeight, null, 0));	
			
			StateWeightInfo info = new StateWeightInfo( ActorState.StateId.DODGE, meleeStateInfo.dodgeWeight, null, 0);
			info.minStateInterval = meleeStateInfo.dodgeMinInterval;
			meleeStateWeightInfoMgr.addInfo( info);	
			
			actorController.seekPos = m_actor.myTransform.position;
			homePos = transform.position;	
			readyState( currentStateId);
			
			gameObject.layer = MyGameMgr.LAYER_ACTOR;
		
			// Ranged is tried first, with a fallback to melee when nothing ended up equipped.
			m_actor.asNpc().equipRanged();			
			if( !m_actor.hasWeaponEquipped())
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
		print ("" + this.name + " received call for help from: " + srcActorNpc.gameObject.name);
				
		if( Vector3.Distance( srcActorNpc.myTransform.position, m_actor.myTransform.position) > callHelpRange)
			return;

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
					Debug.DebugBreak();
					
				}
			}
		}				
	}
	//-------------------------------------------------------
	protected virtual ActorState.StateId selectCombatState()
	{
		// If there is still no weapon after trying melee, the NPC flees instead of fighting.
		if( !m_actor.hasWeaponEquipped())
		{
			m_actor.equipMelee();
			if( !m_actor.hasWeaponEquipped())
				return ActorState.StateId.FLEE;
		}

		// Entries are tried in list order, and the first one that is off cooldown and wins its
		// roll is used, so earlier entries get the first chance.
		for( int i=0; i<listCombatAbilityInfo.Count; i++)
		{			
			if( Time.time > listCombatAbilityInfo[i].timeLastUsed + listCombatAbilityInfo[i].interval &&
				Random.Range( 0,100) < listCombatAbilityInfo[i].percentChance)
			{				
				// Random.Range with ints excludes the upper bound, so every index of abilityId can
				// be picked.
				int abilityIndex = Random.Range( 0,listCombatAbilityInfo[i].abilityId.Length);
				string abilityId = listCombatAbilityInfo[i].abilityId[ abilityIndex];
				int abilityRank = listCombatAbilityInfo[i].abilityRank[ abilityIndex];
				readyAbility( abilityId, abilityRank);
				
				// Stamping the time starts this entry's interval: with an interval of 4, it cannot
				// fire again until 4 seconds pass.
				listCombatAbilityInfo[i].timeLastUsed = Time.time;
				return ActorState.StateId.USE_ABILITY;
			}
		}
		
		// When no ability was chosen, ATTACK_MELEE is used if isAttackPos holds, otherwise
		// CLOSE_MELEE to move in.
		if( isAttackPos())
		{			
			return ActorState.StateId.ATTACK_MELEE;
		}
		return ActorState.StateId.CLOSE_MELEE;
	}
	//-------------------------------------------------------
	protected override bool isEnemyNearby()
	{
		if( CutScene.cutSceneIsRunning)
			return false;
		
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
			// Help is called every time a target is held here, not only on first contact.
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
		
		// A held target is kept, but the hit still triggers a call for help.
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
			
			// Once engaged, the target is kept out to 140 units, far beyond the aggroRange needed
			// to acquire it.
			if( m_actor.isInRangePosition( m_actor.actorTarget.myTransform.position, 140))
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
			
			// Without line of sight, the player is still detected within a third of the range.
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
