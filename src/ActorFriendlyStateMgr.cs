/*
 * Drives a friendly NPC that can greet the player and, when aidPlayerInCombat is set, join the
 * player's fights. Each update it first refreshes its combat target and readies a combat state if
 * it has one. Only when it has no target does it test the greeting gates and greet. Targets come
 * only from the player's side: the player if hostile to this NPC, or whoever the player is
 * targeting if that actor is hostile to it.
 */
using UnityEngine;

public class ActorFriendlyStateMgr : ActorStateMgr 
{
	//-------------------------------------------------------

		
	public bool aidPlayerInCombat;
	public bool autoEquipWeapon;
	
	public string	txtGreeting;
	public AudioClip	clipGreeting;
	
	protected float timeMyNextGreeting;
	/// <summary>
	/// This field is static, so one greeting blocks every friendly NPC for the global cooldown.
	/// </summary>
	public static float timeGlobalNextGreeting;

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
		
			// When autoEquipWeapon is off, no equip call is made here.
			if( autoEquipWeapon)
			{
				if( m_actor.inventory.hasRangedWeapon())
					m_actor.asNpc().equipRanged();
				else
					m_actor.asNpc().equipMelee();			
			}
		}
	}
	//-------------------------------------------------------
	protected bool shouldGreetPlayer()
	{
		// Every gate below must pass: a clip is set, both cooldowns have expired, the player is
		// calm, alive, in view and within 4 units, and the player is not hostile.
		if( CutScene.cutSceneIsRunning)
			return false;
		
		if( clipGreeting == null)
			return false;
		
		if( Time.time < timeGlobalNextGreeting)
			return false;
		
		if( Time.time < timeMyNextGreeting)
			return false;
			
		if( PlayerDataMgr.instance.mainActor.isInCombat())
			return false;
		
		if( PlayerDataMgr.instance.mainActor.isCombatReady)
			return false;
		
		if( PlayerDataMgr.instance.mainActor.isSneaking)
			return false;
		
		if( PlayerDataMgr.instance.mainActor.isSwimming)
			return false;
		
		if( PlayerDataMgr.instance.mainActor.isDead)
			return false;

		if( !m_actor.isPositionInView( PlayerDataMgr.instance.mainActor.myTransform.position))
			return false;
		
		if( m_actor.getDistance( PlayerDataMgr.instance.mainActor) > 4)
			return false;
		
		if( m_actor.isEnemy( PlayerDataMgr.instance.mainActor))
			return false;
		
		return true;
	}
	//-------------------------------------------------------
	protected void greetPlayer()
	{		
		// Example: a greeting at time 100 blocks this NPC until 130 and every friendly NPC until
		// 115.
		timeMyNextGreeting = Time.time + 30;	// 30 sec. cooldown for me
		timeGlobalNextGreeting = Time.time + 15;
		
		MyGameMgr.getInstance().worldText.gameObject.SetActive( true);		
		
		// The text is anchored to this actor's transform, 0.15 units above the top of its
		// CharacterController.
		MyGameMgr.getInstance().worldText.setInfo( 
		                            m_actor.myTransform, 
									(0.15f + m_actor.getCharacterController().height)  * Vector3.up, txtGreeting);
		GetComponent <AudioSource>().clip = clipGreeting;
		GetComponent <AudioSource>().Play();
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
			else if( shouldGreetPlayer())
			{
				greetPlayer();
			}
		}	
		processStates();
	}

	//-------------------------------------------------------
	protected override GameActor findEnemyInRange( float range)
	{
		// Without this flag the NPC never picks a target, so onUpdate always falls through to the
		// greeting check.
		if( !aidPlayerInCombat)
			return null;
		
		if( PlayerInterface.instance.currentActor.isSneaking)
			return null;
		
		if( m_actor.isEnemy( PlayerInterface.instance.currentActor) && !CutScene.cutSceneIsRunning)
		{
			if( Vector3.Distance( PlayerInterface.instance.currentActor.myTransform.position, m_actor.myTransform.position) < range)
				return PlayerInterface.instance.currentActor;
			else
				return null;
		}
		else if( m_actor.isEnemy(  PlayerInterface.instance.currentActor.actorTarget))
		{
			// Distance is measured to the player, not to the player's target, and uses half the
			// range: with a range of 20, the player must be within 10.
			if( Vector3.Distance( PlayerInterface.instance.currentActor.myTransform.position, m_actor.myTransform.position) < range*0.5f)
				return PlayerInterface.instance.currentActor.actorTarget;
			else
				return null;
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
		// A live target is kept while it stays within a fixed 20 units, the same radius passed to
		// the search below.
		if( m_actor.actorTarget != null)
		{
			if( m_actor.actorTarget.isDead)
				return null;
			
			if( m_actor.isInRangePosition( m_actor.actorTarget.myTransform.position, 20))
				return m_actor.actorTarget;
			else
				return null;	// foe is too far away
		}
		
		return findEnemyInRange( 20);
	}	
	//-------------------------------------------------------
	public void onActivate()
	{
		
	}
	//-------------------------------------------------------
}
