/*
 * Drives an actor's behaviour as a state machine in which each state is a Unity coroutine.
 * initStateRoutines fills a table that maps each ActorState.StateId to an ActorState. onGameInit
 * at level THREE builds that table, records the home position and queues the current state. State
 * changes are only requested through readyState; processStates then stops the running coroutine,
 * calls onLeave and onEnter, and starts the new coroutine by name. The coroutines share the
 * timeout field, the controller's seek position and the per-state data objects, and most finish by
 * calling readyState so getNextState can choose again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActorStateMgr : GameBehaviour
{
    /// <summary>
    /// Fraction passed with a 3 second base to GameUtil.getRandomVariance when dodge picks its
    /// duration.
    /// </summary>
    public static float DEFAULT_VARIANCE = 0.25f;


	/// <summary>
	/// Item definition ids that dead leaves in the inventory even when they are weapons or shields,
	/// so they can still end up in the loot container.
	/// </summary>
	public static List<string> listArtifacts = new List<string> (new string[] { "I289" });

	/// <summary>
	/// Builds the state table. Dictionary.Add throws on a duplicate key, so this can run only once
	/// per instance. The strings given to the constructors match coroutine method names below, and
	/// processStates starts each coroutine by the name from getRoutineName. A defaultStateId left
	/// at NONE becomes GUARD. State data is applied last because setStateData ignores ids that are
	/// not registered yet.
	/// </summary>
	protected virtual void initStateRoutines ()
	{
		dictStateRoutine.Add (ActorState.StateId.GUARD, new ActorState ("guard"));
		dictStateRoutine.Add (ActorState.StateId.ROAM, new ActorStateRoam ("roam"));
		dictStateRoutine.Add (ActorState.StateId.PATROL, new ActorStateRoam ("patrol"));
		dictStateRoutine.Add (ActorState.StateId.APPROACH, new ActorState ("approach"));
		dictStateRoutine.Add (ActorState.StateId.WORK, new ActorStateWork ("work"));
        dictStateRoutine.Add (ActorState.StateId.WAIT, new ActorState ("wait"));
        dictStateRoutine.Add (ActorState.StateId.LEAD, new ActorState ("lead"));
        dictStateRoutine.Add (ActorState.StateId.JOURNEY, new ActorState ("journey"));
        dictStateRoutine.Add (ActorState.StateId.FOLLOW, new ActorState ("follow"));
        dictStateRoutine.Add (ActorState.StateId.TAUNT, new ActorState ("taunt"));
        dictStateRoutine.Add (ActorState.StateId.CLOSE_MELEE, new ActorState ("closeMelee"));
        dictStateRoutine.Add (ActorState.StateId.ATTACK_MELEE, new ActorState ("attackMelee"));
        dictStateRoutine.Add (ActorState.StateId.READY_MELEE, new ActorState ("readyMelee"));
        dictStateRoutine.Add (ActorState.StateId.READY_RANGED, new ActorState ("readyRanged"));
        dictStateRoutine.Add (ActorState.StateId.DODGE, new ActorState ("dodge"));
        dictStateRoutine.Add(ActorState.StateId.RETREAT, new ActorState ("retreat"));
        dictStateRoutine.Add (ActorState.StateId.FLEE, new ActorState ("flee"));
        dictStateRoutine.Add (ActorState.StateId.DEAD, new ActorState ("dead"));
        dictStateRoutine.Add (ActorState.StateId.DEAD_REMOVE, new ActorState ("deadRemove"));
        dictStateRoutine.Add (ActorState.StateId.GREET, new ActorState ("greet"));
        dictStateRoutine.Add (ActorState.StateId.TALK, new ActorState ("talk"));
        dictStateRoutine.Add (ActorState.StateId.FORAGE, new ActorState ("forage"));
        dictStateRoutine.Add(ActorState.StateId.USE_ABILITY, new ActorState("useAbility"));
        dictStateRoutine.Add(ActorState.StateId.EXIT_WORLD, new ActorState("exitWorld"));

		if (defaultStateId == ActorState.StateId.NONE) {
			defaultStateId = ActorState.StateId.GUARD;
		}

		initBasicStateData ();
	}

	/// <summary>
	/// Queues a re-evaluation whenever the component is enabled; the switch happens on the next
	/// processStates, where getNextState picks the state.
	/// </summary>
	void OnEnable ()
	{
		readyState ();
	}

	/// <summary>
	/// Applies configured data: basicStateData entries first, then listCustomStateData, so a custom
	/// entry for the same id replaces the basic one. setStateData silently drops entries whose id
	/// has no registered state.
	/// </summary>
	protected void initBasicStateData ()
	{
		for (int i = 0; i < basicStateData.Length; i++) {
			setStateData (basicStateData [i].id, basicStateData [i].dataSimple);	
		}
        
		foreach (CustomStateData custom in listCustomStateData) {
			setStateData (custom.id, custom.data);
		}	
	}

	public override void onGameInit (InitLevel level)
	{
		// Only the THREE init level sets up states. homePos recorded here is the centre that roam
		// samples around. readyState(currentStateId) restarts the current state (GUARD unless
		// changed) rather than asking getNextState.
		if (level == InitLevel.THREE) {
			initStateRoutines ();	

			actorController.seekPos = m_actor.myTransform.position;
			homePos = m_actor.myTransform.position;
			readyState (currentStateId);
		}
	}

	/// <summary>
	/// Stores data on the registered ActorState; unknown ids are ignored, so calls made before
	/// initStateRoutines have no effect.
	/// </summary>
	public void setStateData (ActorState.StateId stateId, ActorStateData data)
	{
		if (dictStateRoutine.ContainsKey (stateId)) {
			dictStateRoutine [stateId].setStateData (data);
		}
	}

	/// <summary>
	/// Returns null for an unregistered id, otherwise whatever data object the state holds.
	/// </summary>
	public ActorStateData getStateData (ActorState.StateId stateId)
	{
		if (dictStateRoutine.ContainsKey (stateId)) {
			return dictStateRoutine [stateId].getStateData ();
		}
		return null;
	}

	/// <summary>
	/// Guarantees simple data for the id. Missing data, or data of another ActorStateData type, is
	/// replaced by a fresh ActorStateDataSimple and the old object is discarded. If the id is not
	/// registered, setStateData drops the new object, so the caller gets an instance the state
	/// never sees.
	/// </summary>
	public ActorStateDataSimple getStateDataSimple (ActorState.StateId stateId, bool create)
	{
		ActorStateData adata = getStateData (stateId);
		
		if (adata == null) {
			adata = new ActorStateDataSimple ();
			setStateData (stateId, adata);
			return (ActorStateDataSimple)adata;
		}
		
		if ((adata is ActorStateDataSimple) == false) {
			adata = new ActorStateDataSimple ();
			setStateData (stateId, adata);
			return (ActorStateDataSimple)adata;
		}
		
		return (ActorStateDataSimple)adata;
	}	

	public GameActor getActor ()
	{
		return m_actor;
	}

	public void playAttackSound ()
	{
		m_actor.gameModel.playSound (SoundPoolCombatSource.EventId.ATTACK);
	}

	public void setCurrentStateId (ActorState.StateId stateId)
	{
		currentStateId = stateId;
	}

	public ActorState.StateId getCurrentStateId ()
	{
		return currentStateId;	
	}

	public ActorController getActorController ()
	{
		return actorController;
	}

	/// <summary>
	/// Empty in this class, so the base manager ignores hits.
	/// </summary>
	public virtual void onHit (GameActor actorSource, int damage)
	{
	
	}

	public virtual void attackGameActor (GameActor actor)
	{
		
	}

	/// <summary>
	/// Distance from the target at which closeMelee and attackMelee place the seek point. With a
	/// target it is maxAttackRange minus 1 plus the target controller's radius; for example, range
	/// 2.5 and radius 0.5 give 2.0. Without a target it is maxAttackRange minus 0.5.
	/// </summary>
	protected float preferredAttackRange {
		get {
			if (m_actor.actorTarget != null) {
				return m_actor.maxAttackRange - 1f + m_actor.actorTarget.getCharacterController ().radius;
			}
			return m_actor.maxAttackRange - 0.5f;
		}
		set {
		}
	}

	/// <summary>
	/// True when the controller has reached its seek position or the target is already within
	/// maxAttackRange, so approach loops stop as soon as the actor can strike.
	/// </summary>
	protected bool isAtSeekPosOrAttackPos ()
	{
		if (actorController.isAtSeekPos ()) {
			return true;
		}
		if (isAttackPos ()) {
			return true;
		}

		return false;
	}

	protected bool isAtSeekPos ()
	{
		if (actorController.isAtSeekPos ()) {
			return true;
		}
		return false;
	}


    /// <summary>
    /// Virtual so a derived manager can change the height-aware arrival test.
    /// </summary>
    protected virtual bool isAtSeekPosWithHeight()
    {
        if (actorController.isAtSeekPosWithHeight())
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Range test against the target's position using maxAttackRange. It is false without a target,
	/// which also ends the strike and recovery loops in attackMelee.
	/// </summary>
	protected bool isAttackPos ()
	{
        if (m_actor.actorTarget != null && m_actor.isInRangePosition(m_actor.actorTarget.myTransform.position, m_actor.maxAttackRange))
        {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Base version finds nothing.
	/// </summary>
	protected virtual GameActor findEnemyInRange (float range)
	{
		return null;
	}

	/// <summary>
	/// Only ever considers the player's current actor. That actor is returned when it is within
	/// range and not sneaking; a dead searcher always gets null.
	/// </summary>
	protected GameActor findActorInRange (float range)
	{
		// can't find target as a dead actor
		if (m_actor.isDead) {
			return null;
		}
			
		if (m_actor.isInRangePosition (PlayerInterface.instance.currentActor.myTransform.position, range) && !PlayerInterface.instance.currentActor.isSneaking) {
			return PlayerInterface.instance.currentActor;
		}
		
		return null;
	}

	/// <summary>
	/// Requests re-evaluation through getNextState, but only when no change is pending, so an
	/// explicit readyState(id) made earlier in the same frame is not overwritten with NONE.
	/// </summary>
	public void readyState ()
	{
		if (readyNextState == false) {
			readyState (ActorState.StateId.NONE);
		}
	}

	/// <summary>
	/// Always overwrites any pending request, and NONE means getNextState decides. Nothing changes
	/// until processStates runs.
	/// </summary>
	public void readyState (ActorState.StateId targetStateId)
	{
		nextStateId = targetStateId;
		readyNextState = true;
	}

	public override void onUpdate ()
	{
		processStates ();
	}

	/// <summary>
	/// Applies a pending request once per update. StopAllCoroutines ends the running state
	/// coroutine and any other coroutine on this behaviour. A state that calls readyState therefore
	/// keeps running until the next update stops it.
	/// </summary>
	public void processStates ()
	{
		if (readyNextState) {
			
			StopAllCoroutines ();
			
			readyNextState = false;
			// set old state as finished
			if (currentStateId != ActorState.StateId.NONE) {
				dictStateRoutine [currentStateId].onLeave (this);
			}
			
			// replace with newState
			if (nextStateId == ActorState.StateId.NONE) {
				currentStateId = getNextState ();
			} else {
				currentStateId = nextStateId;
			}
			
			// override state, if actor is dead
			if (m_actor.isDead) {
				if (currentStateId != ActorState.StateId.DEAD) {
					if (currentStateId != ActorState.StateId.DEAD_REMOVE) {
						currentStateId = ActorState.StateId.DEAD;
					}
				}
			}
                        
			// run "non-instant" init routine
			if (currentStateId != ActorState.StateId.NONE) {
				dictStateRoutine [currentStateId].timeLastEnter = Time.time;
				dictStateRoutine [currentStateId].onEnter (this);
				StartCoroutine (dictStateRoutine [currentStateId].getRoutineName ());
			}
			
			nextStateId = ActorState.StateId.NONE;
		}
	}
	
	/// <summary>
	/// The base choice is always defaultStateId; processStates calls this whenever the requested id
	/// is NONE.
	/// </summary>
	public virtual ActorState.StateId getNextState ()
	{
		return defaultStateId;
	}

	/// <summary>
	/// Unit vector from the target to this actor, scaled by len and including any height
	/// difference. For example, with the actor at the origin and the target at (3,0,4) it gives
	/// (-0.6,0,-0.8) times len. Without a target it forces the shared timeout, so the calling
	/// state's wait loop ends, and returns the actor's backward direction.
	/// </summary>
	protected Vector3 getDirFromTarget (GameActor targetActor, float len)
	{
		if (targetActor == null) {
			forceTimeout ();
			return len * -m_actor.myTransform.forward;
		}
		return len * (m_actor.myTransform.position - targetActor.myTransform.position).normalized;
	}

	protected Vector3 getDirFromTarget (GameActor targetActor)
	{
		return getDirFromTarget (targetActor, 1f);
	}

	/// <summary>
	/// Point len units from the target on this actor's side; with the example above and len 2 it is
	/// (1.8,0,2.4). A null target forces the timeout and returns the actor's own position, so the
	/// seek point means standing still.
	/// </summary>
	protected Vector3 getPosFromTarget (GameActor targetActor, float len)
	{
		if (targetActor == null) {
			forceTimeout ();
			return m_actor.myTransform.position;
		}
		return (targetActor.myTransform.position + getDirFromTarget (targetActor, len));
	}

	protected Vector3 getDirToTarget (GameActor targetActor)
	{
		return getDirToTarget (targetActor, 1f);
	}

	/// <summary>
	/// Horizontal direction to the target: the target's y is replaced by the actor's, so rotations
	/// built from it never tilt the actor. The result is normalized, and vScratch is reused as the
	/// working vector.
	/// </summary>
	protected Vector3 getDirToTarget (GameActor targetActor, float len)
	{
		if (targetActor == null) {
			forceTimeout ();
			return m_actor.myTransform.forward;
		}
		vScratch = targetActor.myTransform.position;
		vScratch.y = m_actor.myTransform.position.y;		
		return (vScratch - m_actor.myTransform.position).normalized;
	}

	protected Vector3 getPosToTarget (GameActor targetActor, float len)
	{
		return (m_actor.myTransform.position + getDirToTarget (targetActor, len));
	}
	
	/// <summary>
	/// Tries four spots around the target in order: 2 units to its right, 2 to its left, then
	/// back-left and back-right, which are 2 back and 2 aside (about 2.83 away). It takes the first
	/// spot where isActorBlockingPos finds no other actor. When all four are occupied it falls back
	/// to a point 2 units from the current actorTarget on this actor's side.
	/// </summary>
	public virtual Vector3 getBaseAttackPosition (GameActor targetActor)
	{
		if (targetActor == null) {
			return m_actor.myTransform.position;
		}
		
		if (isActorBlockingPos (targetActor.myTransform.position + targetActor.myTransform.right * 2f) == false) {
			return targetActor.myTransform.position + targetActor.myTransform.right * 2f;
		} else if (isActorBlockingPos (targetActor.myTransform.position + targetActor.myTransform.right * -2f) == false) {
			return targetActor.myTransform.position + targetActor.myTransform.right * -2f;	
		} else if (isActorBlockingPos (targetActor.myTransform.position + (targetActor.myTransform.forward * -2 + targetActor.myTransform.right * -2)) == false) {
			return targetActor.myTransform.position + (targetActor.myTransform.forward * -2 + targetActor.myTransform.right * -2);	
		} else if (isActorBlockingPos (targetActor.myTransform.position + (targetActor.myTransform.forward * -2 + targetActor.myTransform.right * 2)) == false) {
			return targetActor.myTransform.position + (targetActor.myTransform.forward * -2 + targetActor.myTransform.right * 2);	
		}
		
		return getPosFromTarget (m_actor.actorTarget, 2f);
	}

	public void clearTarget ()
	{
		m_actor.actorTarget = null;
	}

	public virtual void onCallForHelp (GameActorNpc srcActorNpc)
	{
	}

	public virtual void callForHelp ()
	{
	
	}

    /// <summary>
    /// Chooses the next combat state. An actor with no weapon first tries equipMelee and flees if
    /// still unarmed. Otherwise the ability entries are checked in list order, and the first one
    /// off cooldown that wins its roll is queued through readyAbility. If none fires, the actor
    /// attacks when already within maxAttackRange and closes in otherwise.
    /// </summary>
    protected virtual ActorState.StateId selectCombatState()
	{
		if (m_actor.hasWeaponEquipped () == false) {
			m_actor.equipMelee ();
			if (m_actor.hasWeaponEquipped () == false) {
				return ActorState.StateId.FLEE;
			}
		}

		// any special combat abilities?
		for (int i = 0; i < listCombatAbilityInfo.Count; i++) {
			// for current, cant use when stunned nor ko'd nor frozen
			if (!m_actor.isDead && !m_actor.isStunned () && !m_actor.isKnockedDown () && !m_actor.isFrozen ()) {
				if (Time.time > listCombatAbilityInfo [i].timeLastUsed + listCombatAbilityInfo [i].interval) {
					// Random.Range with ints excludes the upper bound and gives 0 to 99, so
					// percentChance 25 fires about one time in four, 100 always and 0 never. The
					// ability is picked uniformly from abilityId, and its rank is read from
					// abilityRank at the same index, so abilityRank needs at least as many
					// entries.
					if (Random.Range (0, 100) < listCombatAbilityInfo [i].percentChance) {
						int index = Random.Range (0, listCombatAbilityInfo [i].abilityId.Length);
						string talentId = listCombatAbilityInfo [i].abilityId [index];
						int talentRank = listCombatAbilityInfo [i].abilityRank [index];
						
						readyAbility (talentId, talentRank);
						// The cooldown restarts only when the entry fires; a failed roll leaves
						// timeLastUsed alone, so the entry is rolled again on the next call.
						listCombatAbilityInfo [i].timeLastUsed = Time.time;
						return ActorState.StateId.USE_ABILITY;
					}
				}
			}
		}

        if (isAttackPos())
        {
            return ActorState.StateId.ATTACK_MELEE;
        }

        return ActorState.StateId.CLOSE_MELEE;
	}

	protected virtual bool isEnemyNearby ()
	{
		return false;
	}
	
	/// <summary>
	/// Turns a fraction of the remaining angle each frame. That fraction is deltaTime times
	/// turnRateMultiplier times the animator speed; for example, 1/60 s, 10 and 1 give about 0.17
	/// per frame. Quaternion.Slerp clamps it to 1, and an animator speed of 0 stops turning.
	/// </summary>
	public void faceTarget (GameActor targetActor)
	{
		if (targetActor != null) {
			m_actor.myTransform.rotation = Quaternion.Slerp (m_actor.myTransform.rotation, Quaternion.LookRotation (getDirToTarget (targetActor)), Time.deltaTime * turnRateMultiplier * m_actor.gameModel.animator.speed);
		}
	}

	/// <summary>
	/// A dot product of at least 0.95 between the two unit vectors means within about 18 degrees of
	/// the horizontal direction to the target; returns false without a target.
	/// </summary>
	protected bool isFacingTarget (GameActor targetActor)
	{
		if (targetActor != null) {
			if (Vector3.Dot (m_actor.myTransform.forward, getDirToTarget (targetActor)) >= 0.95f) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Eases toward an absolute world yaw in degrees at the same rate as faceTarget; work uses it
	/// to turn to the angle in its data.
	/// </summary>
	public void seekAngleY (float angleY)
	{
		m_actor.myTransform.rotation = Quaternion.Slerp (m_actor.myTransform.rotation, Quaternion.AngleAxis (angleY, Vector3.up), Time.deltaTime * turnRateMultiplier * m_actor.gameModel.animator.speed);
	}

	/// <summary>
	/// timeout is a single field shared by all states and by the direction helpers; each state arms
	/// it before its wait loop.
	/// </summary>
	protected void setTimeout (float t)
	{
		timeout = Time.time + t;
	}

	/// <summary>
	/// Pushes the deadline about 9999999 seconds ahead, so isTimeout stays false and a loop that
	/// tests it ends only by forceTimeout, its own exit condition or a state change.
	/// </summary>
	protected void clearTimeout ()
	{
        timeout = Time.time + 9999999f;
	}

	protected bool isTimeout ()
	{
		if (Time.time >= timeout) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sets the deadline one second in the past, so the next isTimeout check is true.
	/// </summary>
	protected void forceTimeout ()
	{
		timeout = Time.time - 1f;
	}

	/// <summary>
	/// Checks for enemies once per second, up to three times. If one is near, it plays the attack
	/// sound and leaves early; either way it then lets getNextState pick.
	/// </summary>
	protected IEnumerator guard ()
	{
		actorController.seekPos = m_actor.myTransform.position;
		for (int i = 0; i < 3; i++) {
			if (isEnemyNearby ()) {
				playAttackSound ();
				break;
			}
			yield return new WaitForSeconds (1f);
		}
		readyState ();
	}

	/// <summary>
	/// Holds position; the actor leaves this state when another caller requests one and
	/// processStates stops the coroutine.
	/// </summary>
	protected IEnumerator wait ()
	{
		actorController.seekPos = m_actor.myTransform.position;
		bool done = false;
		
		while (done == false) {
			yield return new WaitForSeconds (1f);
		}
		readyState ();
	}

	/// <summary>
	/// Keeps a point fData units from the player, recomputed every frame, for up to 10 seconds. It
	/// then restores speedFactor to 1 and switches to WAIT. The APPROACH data must be an
	/// ActorStateDataSimple, or the cast throws.
	/// </summary>
	protected IEnumerator approach ()
	{
        ActorStateDataSimple dataSimple = (ActorStateDataSimple)getStateData(ActorState.StateId.APPROACH);

		actorController.seekPos = getPosFromTarget (PlayerInterface.instance.currentActor, dataSimple.fData);
        setTimeout (10);
        while (isAtSeekPos () == false && isTimeout () == false)
		{			
			actorController.seekPos = getPosFromTarget (PlayerInterface.instance.currentActor, dataSimple.fData);
			yield return null;
		}
		m_actor.speedFactor = 1;
		readyState (ActorState.StateId.WAIT);
	}
	
	/// <summary>
	/// Sweeps the character controller's capsule, from its centre up by its height, along dir
	/// against the world layer only. It returns the hit distance, or -1 when nothing is hit within
	/// distance; cc must be set before use.
	/// </summary>
	protected float checkForWorldObstacle (Vector3 dir, float distance)
	{
		p1 = m_actor.myTransform.position + cc.center;
		p2 = p1 + Vector3.up * cc.height;
		if (Physics.CapsuleCast (p1, p2, cc.radius, dir, out hitInfo, distance, MyGameMgr.layerMaskWorld)) {
			return hitInfo.distance;
		} else {
			return -1f;
		}
	}
	
	/// <summary>
	/// A position counts as reachable only when NavMesh.CalculatePath succeeds and the path is
	/// complete, so partial paths are rejected. The NavMeshPath is created once and reused.
	/// </summary>
	protected bool isValidRoamPos (Vector3 pos)
	{
		if (path == null) {
			path = new NavMeshPath ();
		}
		if (NavMesh.CalculatePath (m_actor.myTransform.position, pos, NavMesh.AllAreas, path)) {
			if (path.status == NavMeshPathStatus.PathComplete) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;	
		}	
	}

	/// <summary>
	/// Any collider on the actor layer within 0.5 units that belongs to a GameObject other than
	/// this actor's counts as blocking.
	/// </summary>
	protected bool isActorBlockingPos (Vector3 pos)
	{
		float radius = 0.5f;
		Collider[] overlapped;
		
		overlapped = Physics.OverlapSphere (pos, radius, MyGameMgr.layerMaskActor);
		for (int i = 0; i < overlapped.Length; i++) {
			if (overlapped [i].gameObject != m_actor.gameObject) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Samples random points within roamRange of homePos rather than the current position, so the
	/// actor stays near where it was initialised. Up to three samples are tried, each checked with
	/// isValidRoamPos, and after three failures the actor stays put. A roamRange of 0 or less skips
	/// moving and only idles.
	/// </summary>
	protected IEnumerator roam ()
	{
        if (roamRange > 0)
        {
            bool done = false;

            int attempts = 0;
            while (done == false)
            {
                attempts++;
                offsetCircle = Random.insideUnitCircle * roamRange;
                Vector3 vOffset = new Vector3(offsetCircle.x, 0, offsetCircle.y);
                if (isValidRoamPos(homePos + vOffset))
                {
                    actorController.seekPos = homePos + vOffset;
                    done = true;
                }
                else if (attempts == 3)
                {
                    actorController.seekPos = m_actor.myTransform.position;
                    done = true;
                }
            }

            // Walks for up to 10 seconds, checking for enemies at most once per second; an enemy
            // plays the attack sound and stops the walk.
            setTimeout(10);
            while (actorController.isAtSeekPos() == false && isTimeout() == false)
            {
                yield return null;
                if (Time.time > timeLastEnemyCheck + 1f)
                {
                    timeLastEnemyCheck = Time.time;
                    if (isEnemyNearby())
                    {
                        playAttackSound();
                        break;
                    }
                }
            }
        }
		// Idles 4 to 9 whole seconds, since the int Random.Range excludes 10. Setting i to 9999
		// ends the loop after the current one-second wait when an enemy is near.
		int randomWait = Random.Range (4, 10);
		for (int i = 0; i < randomWait; i++) {
			if (isEnemyNearby()) {
				i = 9999;	
			}
			yield return new WaitForSeconds (1f);
		}
		readyState ();
	}

	/// <summary>
	/// Patrol speed comes from the data, and any value not above zero gives speedFactor 0. Each
	/// pass stops, gets the next route point and waits the end or point delay, truncated to whole
	/// seconds (2.7 becomes 2). It then walks for up to 60 seconds. An enemy near during the walk
	/// plays the sound and calls readyState, so the next update replaces this state.
	/// </summary>
	protected IEnumerator patrol ()
	{
        ActorStateDataPatrol patrol = (ActorStateDataPatrol)getStateData (ActorState.StateId.PATROL);
		if (patrol != null && patrol.speedFactor > 0f) {
			m_actor.speedFactor = patrol.speedFactor;
		} else if (patrol != null) {
			m_actor.speedFactor = 0f;
		}
		if (patrol != null) {
			while (true) {
				actorController.seekPos = m_actor.myTransform.position;
				
				bool isAtEnd;
				Vector3 nextPos = patrol.getNextPatrolPosition (m_actor.myTransform.position, out isAtEnd);
				
				int waitSeconds = 0;
				
				if (isAtEnd) {
					waitSeconds = (int)patrol.delayAtEnd;
				} else {
					waitSeconds = (int)patrol.delayAtPoints;
				}
				
				for (int i = 0; i < waitSeconds; i++) {
					if (isEnemyNearby()) {
						i = 9999;	
					}
					yield return new WaitForSeconds (1f);
				}
				
				setTimeout (60);
				actorController.seekPos = nextPos;
				while (actorController.isAtSeekPos () == false && isTimeout () == false) {
					yield return null;
					if (Time.time > timeLastEnemyCheck + 1f) {
						timeLastEnemyCheck = Time.time;
						if (isEnemyNearby ()) {
							playAttackSound ();
							readyState ();
							break;
						}
					}
				}
				
				// Only on arrival is the nearest route point passed to onReachedPatrol, which may
				// teleport through a doorway. With EXIT_WORLD as the default state, each pass also
				// requests re-evaluation.
				if (actorController.isAtSeekPos ()) {
					int patrolIndex = patrol.getClosestPatrolIndex (m_actor.myTransform.position);
					onReachedPatrol (patrol.tRoutePoints [patrolIndex]);
					yield return null;
				}
					
				if (defaultStateId == ActorState.StateId.EXIT_WORLD) {
					readyState ();
				}
			}
		}
	}

	/// <summary>
	/// A route point carrying a WorldDoorway moves the actor straight to that doorway's destination
	/// transform.
	/// </summary>
	public virtual void onReachedPatrol (Transform t)
	{
		WorldDoorway wd = t.GetComponent<WorldDoorway> ();
		if (wd != null) {
			m_actor.myTransform.position = wd.tDestination.position;
		}
	}

	/// <summary>
	/// Clears isAttacking, then keeps the seek point preferredAttackRange from the target,
	/// re-aiming each frame. If another actor stands on that point, it switches to
	/// getBaseAttackPosition. It ends after 4 seconds, at the point, or once already in attack
	/// range.
	/// </summary>
	protected IEnumerator closeMelee ()
	{
		m_actor.isAttacking = false;
		
		actorController.seekPos = getPosFromTarget (m_actor.actorTarget, preferredAttackRange);
		setTimeout (4);
		while (isAtSeekPosOrAttackPos () == false && isTimeout () == false) {
			actorController.seekPos = getPosFromTarget (m_actor.actorTarget, preferredAttackRange);
			
			if (isActorBlockingPos (actorController.seekPos) == true) {
				actorController.seekPos = getBaseAttackPosition (m_actor.actorTarget);
			}
			yield return null;
		}
		readyState ();
	}

	/// <summary>
	/// Runs in three phases. First, if out of range, it closes in for up to 5 seconds. Then a
	/// strike window of meleeTimeMin to meleeTimeMax seconds keeps isAttacking set while the target
	/// is in range and faced. Finally, after the attack release or 1 second, a recovery pause of
	/// meleeIntervalMin to meleeIntervalMax seconds follows.
	/// </summary>
	protected IEnumerator attackMelee ()
	{		
		if (isAttackPos () == false) {
			actorController.seekPos = getPosFromTarget (m_actor.actorTarget, preferredAttackRange);
			setTimeout (5);
			while (isAtSeekPosOrAttackPos () == false && isTimeout () == false) {
				yield return null;
			}	
		}

		float duration = Random.Range (meleeTimeMin, meleeTimeMax);
		float timeElapsed = 0;
		bool done = false;
		while (done == false) {
			timeElapsed += Time.deltaTime;
			// The strike window ends early when the target is lost or leaves maxAttackRange;
			// leaving range also clears isAttacking.
			if (timeElapsed > duration) {
				done = true;
			} else if (m_actor.actorTarget == null) {
				done = true;
			} else {
				actorController.seekPos = m_actor.myTransform.position;
				faceTarget (m_actor.actorTarget);
				
				if (isAttackPos ()) {
					m_actor.isAttacking = true;
				} else {
					m_actor.isAttacking = false;
					done = true;
				}
			}
			yield return null;
		}
		
		setTimeout (1);
		// Waits for the model to report the attack as released, capped at one second, then one
		// more frame before clearing isAttacking.
		while (isTimeout () == false && m_actor.gameModel.isAttackReleased () == false) {
			yield return null;
		}
		yield return null;
		m_actor.isAttacking = false;

		duration = Random.Range (meleeIntervalMin, meleeIntervalMax);
		timeElapsed = 0;
		done = false;
		while (done == false) {
			if (timeElapsed > duration) {
				done = true;
			} else if (isAttackPos () == false) {
				done = true;
			}
			timeElapsed += Time.deltaTime;
			yield return null;
		}

		readyState ();
	}

	/// <summary>
	/// Queues an ability for useAbility. The talent is added if the actor lacks it, and its rank is
	/// raised one step at a time until it reaches talentLevel; a higher existing rank is kept. The
	/// ability id goes into fresh USE_ABILITY data, and dead actors do nothing.
	/// </summary>
	public void readyAbility (string abilityId, int talentLevel)
	{
		if (m_actor.isDead) {
			return;
		}

		ActorStateDataSimple dataSimple = new ActorStateDataSimple ();
		dataSimple.sData = abilityId;

		TalentInstance talentInst = null;
		if (m_actor.talentMgr.hasTalent (abilityId) == false) {
			talentInst = m_actor.talentMgr.addTalent (abilityId);
		} else {
			talentInst = m_actor.talentMgr.getTalentInstance (abilityId);
		}
		while (talentInst.rank < talentLevel) {
			talentInst.rank++;
		}

		setStateData (ActorState.StateId.USE_ABILITY, dataSimple);
	}


	/// <summary>
	/// Stands still and prepares the talent at the actor's current level, then waits while it is
	/// activating, capped at 3 seconds. Abilities with a target type keep turning to face the
	/// target meanwhile.
	/// </summary>
	protected IEnumerator useAbility ()
	{
        ActorStateDataSimple dataSimple = (ActorStateDataSimple)getStateData (ActorState.StateId.USE_ABILITY);
		
		actorController.seekPos = m_actor.myTransform.position;
        m_actor.isAttacking = false;

		string abilityId = dataSimple.sData;
		TalentDef def = TalentDefMgr.getTalentDef (abilityId);
		m_actor.prepareTalentActivation (m_actor.talentMgr.getCurrentTalentLevel (abilityId));

		setTimeout (3);
		while (isTimeout () == false && m_actor.isActivatingTalent ()) {
			if (def.targetType != TalentDef.TargetType.NONE) {
				faceTarget (m_actor.actorTarget);
			}
			
			yield return null;
		}
		readyState ();	
	}


	protected IEnumerator taunt ()
	{
        print ("running taunt state");
		actorController.seekPos = m_actor.myTransform.position;
        yield return new WaitForSeconds (1f);
		readyState ();
	}

	/// <summary>
	/// Seeks a point 4 units from the target on this actor's side and starts the dodge. It keeps
	/// facing the target for a randomised time around 3 seconds, then goes straight to
	/// ATTACK_MELEE.
	/// </summary>
	protected IEnumerator dodge ()
	{
		actorController.seekPos = getPosFromTarget (m_actor.actorTarget, 4f);
		float timeDone = Time.time + GameUtil.getRandomVariance (3f, DEFAULT_VARIANCE);
        m_actor.dodge();

		while (Time.time < timeDone) {
			if (actorController.isAtSeekPos () && m_actor.hasShieldEquipped ()) {
				
			} 
			faceTarget (m_actor.actorTarget);
			yield return null;
		}
		readyState (ActorState.StateId.ATTACK_MELEE);
	}

	/// <summary>
	/// Backs off to 8 units from the target for up to 10 seconds. With a target still set and a bow
	/// equipped it requests ATTACK_RANGED; otherwise getNextState decides.
	/// </summary>
	protected IEnumerator retreat ()
	{
		actorController.seekPos = getPosFromTarget (m_actor.actorTarget, 8f);
		setTimeout (10);
		while (isAtSeekPos () == false && isTimeout () == false) {
			yield return null;
		}
		
		if (m_actor.actorTarget != null) {
			if (m_actor.hasBowEquipped ()) {
				readyState (ActorState.StateId.ATTACK_RANGED);
			} else {
				readyState ();
			}
		} else {
			readyState ();
		}
	}

	/// <summary>
	/// Every second it aims 10 units directly away from the target, measured from the current
	/// position. If that point has no complete navmesh path, it goes 10 units to the actor's right
	/// instead. It runs 10 seconds, or until the target is lost, which forces the timeout.
	/// </summary>
	protected IEnumerator flee ()
	{	
		actorController.seekPos = getPosFromTarget (m_actor.actorTarget, 10f);
		setTimeout (10);
		while (isTimeout () == false) {
			if (m_actor.actorTarget == null) {
				forceTimeout ();
				yield return null;
			} else {
				actorController.seekPos = m_actor.myTransform.position + getDirFromTarget (m_actor.actorTarget, 10f);
				
				if (isValidRoamPos (actorController.seekPos) == false) {
					actorController.seekPos = m_actor.myTransform.position + m_actor.myTransform.right * 10;	
				}
				yield return new WaitForSeconds (1.0f);
			}
		}
		readyState ();
	}

	protected IEnumerator dead ()
	{		
		// change an npcs layer to prevent it or player from hitting again
		gameObject.layer = MyGameMgr.LAYER_DEAD;
		
		// wait one frame, then start building inventory for loot container
		yield return null;
		
		yield return new WaitForSeconds (3f);
		// Weapons and shields are taken out of the inventory unless their id is in listArtifacts.
		List<ItemInstance> listItems = m_actor.inventory.getAllItems ();
		foreach (ItemInstance itemInstance in listItems) {
			if (itemInstance.def.type == ItemDef.ItemType.SHIELD || itemInstance.def.isWeapon ()) {
                if (!listArtifacts.Contains(itemInstance.def.id))
                {
                    m_actor.inventory.removeItemInstance(itemInstance);
                }
			}
		}
		
		// drop half gold, upper amount will be guaranteed loot
		m_actor.inventory.modifyGold ((int)(-0.5f * m_actor.inventory.getGold ()));
		// A pooled loot container is placed one unit above the model's root position and bound to
		// the inventory, but only when something is left to loot.
		if (m_actor.inventory.isLootEmpty () == false) {
			GameObject objLootContainer = ObjectPoolMgr.instance.retrieveObject (LootDefMgr.POOL_LOOT_CONTAINER);
			objLootContainer.name = m_actor.name + "\n(dead)";
			
			Vector3 p1 = m_actor.gameModel.animator.rootPosition + Vector3.up;
			objLootContainer.transform.position = p1;
			
			LootContainer loot = objLootContainer.GetComponent<LootContainer> ();
			loot.setInventory (m_actor.inventory);
		}
		
		// wait for the allocated loot to be removed from inventory - will remove from world after that	
		while (m_actor.inventory.isLootEmpty () == false) {
			yield return new WaitForSeconds (1.0f);
		}
		
		readyState (ActorState.StateId.DEAD_REMOVE);
	}

	/// <summary>
	/// Fades the model out: shaders switch to transparent and alpha drops linearly from 1 to 0 over
	/// one second, for example to 0.5 at half a second. Start and finish notifications frame the
	/// fade, and no further state is requested.
	/// </summary>
	protected IEnumerator deadRemove ()
	{
		m_actor.notifyStartDeadRemove ();
		
		float timeElapsed = 0f;
		bool done = false;
		float totalTime = 1.0f;
		
		ShaderConfig.configureShaders (m_actor.gameModel.gameObject, ShaderConfig.ShaderMode.TRANSPARENT);
		
		while (done == false) {
			timeElapsed += Time.deltaTime;
			float t = timeElapsed / totalTime;
			if (t >= 1f) {
				t = 1f;
				done = true;
			}
			
			ShaderConfig.configureShaderAlphas (m_actor.gameModel.gameObject, 1f - t);
			yield return null;
		}
	
		m_actor.notifyFinishDeadRemove ();
	}

	/// <summary>
	/// Handles four cases in order. Pets face the player for a second. Enemies of the player face
	/// them for a second and show a refusal line. NPCs with a current dialog, or merchants, turn to
	/// the player, wait up to a second to face them, open the dialog and switch to TALK. Anyone
	/// else just faces the player for a second.
	/// </summary>
	protected IEnumerator greet ()
	{
		faceTarget (PlayerInterface.instance.currentActor);
		actorController.seekPos = m_actor.myTransform.position;
		if (m_actor.tag == MyGameMgr.TAG_PET) {
			setTimeout (1);
			while (isTimeout () == false) {
				faceTarget (PlayerInterface.instance.currentActor);
				yield return null;
			}
			
			readyState ();	
		} else if (m_actor.isEnemy (PlayerInterface.instance.currentActor)) {
			setTimeout (1);
			
			while (isTimeout () == false) {
				faceTarget (PlayerInterface.instance.currentActor);
				yield return null;
			}
			
			// The text is anchored to the actor, 0.15 units above the top of its character
			// controller.
			MyGameMgr.getInstance ().worldText.gameObject.SetActive (true);
			MyGameMgr.getInstance ().worldText.setInfo (
				m_actor.myTransform, 
				(0.15f + m_actor.getCharacterController ().height) * Vector3.up, 
				"I don't deal with outlaws");
			
			readyState ();
		} else if (Util.isValid (m_actor.asNpc ().getNpcDef ().getCurrentDialogId ()) || m_actor.asNpc ().isMerchant ()) {
			m_actor.facePos (PlayerInterface.instance.currentActor.myTransform.position);
			setTimeout (1);
			while (isTimeout () == false) {
				if (isFacingTarget (PlayerInterface.instance.currentActor)) {
					forceTimeout ();
				}
				yield return null;
			}
			
			CutSceneDialog.instance.initDialog (m_actor.asNpc ());
			readyState (ActorState.StateId.TALK);
		} else {		
			setTimeout (1);
			while (isTimeout () == false) {
				faceTarget (PlayerInterface.instance.currentActor);
				yield return null;
			}
			
			readyState ();
		}
	}

	/// <summary>
	/// Holds position while the dialog runs; the state is left when another caller requests one.
	/// </summary>
	protected IEnumerator talk ()
	{
		actorController.seekPos = m_actor.myTransform.position;
		yield return null;
		bool done = false;
		
		while (done == false) {
			yield return new WaitForSeconds (1f);
		}
		
		readyState ();
	}

	protected IEnumerator forage ()
	{
		bool done = false;
		
		while (done == false) {
			yield return null;
		}
		
		yield return null;
	}

	/// <summary>
	/// Turns toward the yaw in fData for one second, then stays in place until another state is
	/// requested.
	/// </summary>
	protected IEnumerator work ()
	{
        ActorStateDataSimple dataSimple = (ActorStateDataSimple)getStateData(ActorState.StateId.WORK);
		setTimeout (1);
		while (isTimeout () == false) {
			seekAngleY (dataSimple.fData);
			yield return null;
		}
		bool done = false;
		
		while (done == false) {
			yield return new WaitForSeconds (1f);
		}
		yield return null;
	}

	/// <summary>
	/// Leads the player to the GameObject named in sData, re-evaluating about once per second with
	/// no time limit. It walks on when the player is within 5 units or already closer to the
	/// destination. Otherwise it stops, waits, and for one second moves toward the player while
	/// they are out of view. During cutscenes it holds still.
	/// </summary>
	protected IEnumerator lead ()
	{
        ActorStateDataSimple dataSimple = (ActorStateDataSimple)getStateData (ActorState.StateId.LEAD);
		GameObject objDestination = GameObject.Find (dataSimple.sData);
		if (objDestination == null) {
			readyState ();
			yield break;
		}
		float moveSpeedScale = dataSimple.fData;
		if (moveSpeedScale > 0) {
		}
		Transform tDest = objDestination.transform;
		
		bool done = false;
		bool destinationReached = false;

		clearTimeout ();
		while (done == false) {
			if (isTimeout () == true) {				
				done = true;	// never reached destination
			} else if (m_actor.isAtPositionIgnoreY (tDest.position)) {
				done = true;
				destinationReached = true;				
			} else if (CutScene.cutSceneIsRunning == true) {				
				actorController.seekPos = m_actor.myTransform.position;
			} else if (m_actor.isInRangePosition (PlayerInterface.instance.currentActor.myTransform.position, 5f)) {
				actorController.resetPathTimer ();
				actorController.seekPos = tDest.position;
			} else if (Vector3.Distance (m_actor.myTransform.position, tDest.position) > Vector3.Distance (PlayerInterface.instance.currentActor.myTransform.position, tDest.position)) {
				actorController.seekPos = tDest.position;
			} else {				
				actorController.seekPos = m_actor.myTransform.position;
				yield return new WaitForSeconds (1f);
				
				if (m_actor.isInRangePosition (PlayerInterface.instance.currentActor.myTransform.position, 5f) == false) {
					float turnTimeStart = Time.time;
					while (Time.time - turnTimeStart < 1f) {
						if (m_actor.isInView (PlayerInterface.instance.currentActor) == false) {
							actorController.seekPos = PlayerInterface.instance.currentActor.myTransform.position;
						} else {
							actorController.seekPos = m_actor.myTransform.position;
						}
						yield return null;
					}
					
				}
				yield return null;
			}
			yield return new WaitForSeconds (1f);
		}
		
		if (destinationReached) {
			yield return new WaitForSeconds (1f);
		}
		readyState ();
	}


	/// <summary>
	/// Walks toward pos1 of the EXIT_WORLD data, checking once per second with no time limit and
	/// holding during cutscenes. On arrival the NPC is prepared for removal and then removed from
	/// the world. The data must be an ActorStateDataPos.
	/// </summary>
	protected IEnumerator exitWorld ()
	{	
        ActorStateDataPos dataPos = (ActorStateDataPos)getStateData (ActorState.StateId.EXIT_WORLD);

        bool destinationReached = false;

		clearTimeout ();
        while (destinationReached == false) {
            if (m_actor.isAtPositionIgnoreY(dataPos.pos1))
            {
                destinationReached = true;
            }
			else if (CutScene.cutSceneIsRunning == true) {				
				actorController.seekPos = m_actor.myTransform.position;
			}
			else {				
				actorController.seekPos = dataPos.pos1;
			}
			yield return new WaitForSeconds (1f);
		}
		
		if (destinationReached) {
            print("Exit World Desitination reached");

            m_actor.asNpc().preRemoveFromWorld();
			m_actor.asNpc ().removeFromWorld ();
		}
		readyState ();
	}

	/// <summary>
	/// Works like lead, but with different fallbacks and tuning. When no object has the name in
	/// sData, the destination comes from the comp field if that is a Transform. bData true keeps
	/// the actor moving during cutscenes. An nData above zero limits how far away the player may be
	/// before the actor waits.
	/// </summary>
	protected IEnumerator journey ()
	{	
        ActorStateDataSimple dataSimple = (ActorStateDataSimple)getStateData (ActorState.StateId.JOURNEY);
        GameObject objDestination = GameObject.Find(dataSimple.sData);
        if (objDestination == null)
        {
            print ("Could not find destination: *" + dataSimple.sData + "*");
            if (dataSimple.comp != null && dataSimple.comp is Transform)
            {
                // if our string didn't work out, try the first class GameObject instead - might help with bugs
                objDestination = dataSimple.comp.gameObject;
            }
            if (objDestination == null)
            {
                readyState ();
                yield break;
            }
        }
		Transform tDest = objDestination.transform;
		float moveSpeedScale = dataSimple.fData;
		if (moveSpeedScale > 0) {
		}

		bool done = false;
		bool destinationReached = false;

		clearTimeout ();
		while (done == false) {
			if (isTimeout () == true) {				
				done = true;	// never reached destination
			} else if (m_actor.isAtPositionIgnoreY (tDest.position)) {
				done = true;
				destinationReached = true;				
			} else if (CutScene.cutSceneIsRunning == true && dataSimple.bData == false) {				
				actorController.seekPos = m_actor.myTransform.position;
			} else if (dataSimple.nData > 0) {
				// don't get too close or too far away
				scratchDist = Vector3.Distance (m_actor.myTransform.position, PlayerInterface.instance.currentActor.myTransform.position);
				// With nData 10 and the player 15 units away, the actor moves on only if the
				// player is already closer to the destination than it is; otherwise it holds until
				// they catch up.
				if (scratchDist > dataSimple.nData) {
					if (Vector3.Distance (m_actor.myTransform.position, tDest.position) > Vector3.Distance (PlayerInterface.instance.currentActor.myTransform.position, tDest.position)) {
						actorController.seekPos = tDest.position;	
					} else {
						actorController.seekPos = m_actor.myTransform.position;
					}
				} else {
					actorController.seekPos = tDest.position;
				}
			} else {
				actorController.seekPos = tDest.position;
			}
			yield return new WaitForSeconds (1f);
		}
		
		if (destinationReached) {
			print ("Journey Desitination reached");
			yield return new WaitForSeconds (1f);
		}
		readyState ();
	}
	
	/// <summary>
	/// Checked once per second. Within 5 units of the player it stands still. Beyond 25 units it
	/// teleports 5 units behind the player, snapped to the world height when getWorldHeight finds
	/// one. During cutscenes it holds; otherwise it walks to the player. The teleport test comes
	/// first, so teleports also happen during cutscenes.
	/// </summary>
	protected IEnumerator follow ()
	{
		Transform tDest = PlayerInterface.instance.currentActor.transform;
		
		bool done = false;
		clearTimeout ();
		while (done == false) {
			if (isTimeout () == true) {				
				done = true;	// never reached destination
			} else if (m_actor.isInRangePosition (tDest.position, 5f)) {
				// at current destination
				actorController.seekPos = m_actor.myTransform.position;
			} else if (m_actor.isInRangePosition (tDest.position, 25f) == false) {
				// teleport
                m_actor.myTransform.position = tDest.position + -5f * tDest.forward;
                float h;
                if (MyGameMgr.getInstance().getWorldHeight(m_actor.myTransform.position, out h))
                {
                    Vector3 pos = m_actor.myTransform.position;
                    pos.y = h;
                    m_actor.myTransform.position = pos;
                }
                actorController.seekPos = m_actor.myTransform.position;
			} else if (CutScene.cutSceneIsRunning == true) {				
				actorController.seekPos = m_actor.myTransform.position;
			} else {
				actorController.seekPos = tDest.position;
			}
			yield return new WaitForSeconds (1f);
		}
		
		readyState ();
	}

	/// <summary>
	/// Equips a melee weapon if none is equipped, waits until the model shows a weapon in hand,
	/// then re-evaluates.
	/// </summary>
	protected IEnumerator readyMelee ()
	{
		if (m_actor.hasMeleeWeaponEquipped () == false) {
			//weapon not equipped
			m_actor.asNpc ().equipMelee ();
			while (m_actor.gameModel.weaponInHand == false) {
				yield return null;
			}
			print ("equipped melee weapon");
		}
		readyState ();
	}

	/// <summary>
	/// Same as readyMelee, for the bow.
	/// </summary>
	protected IEnumerator readyRanged ()
	{
		if (m_actor.hasBowEquipped () == false) {
			m_actor.asNpc ().equipRanged ();
			while (m_actor.gameModel.weaponInHand == false) {
				yield return null;
			}
		}
		readyState ();
	}

	/// <summary>
	/// Dereferenced by almost every method, so it must be set before onGameInit and the states run.
	/// </summary>
	protected GameActor m_actor;
	protected ActorController actorController;
	protected CharacterController cc;
	/// <summary>
	/// Radius around homePos used by roam; 0 or less means the actor only idles there.
	/// </summary>
	public float roamRange;
	/// <summary>
	/// Returned by getNextState; initStateRoutines replaces NONE with GUARD.
	/// </summary>
	public ActorState.StateId defaultStateId = ActorState.StateId.ROAM;
	public BasicStateData[] basicStateData;
	public List<CustomStateData> listCustomStateData = new List<CustomStateData> ();
	public List<UseAbilityInfo> listCombatAbilityInfo = new List<UseAbilityInfo> ();	
	/// <summary>
	/// readyNextState and nextStateId hold the single pending request that processStates consumes.
	/// </summary>
	protected bool readyNextState = false;
	protected ActorState.StateId nextStateId = ActorState.StateId.NONE;
	protected ActorState.StateId currentStateId = ActorState.StateId.GUARD;
	/// <summary>
	/// One ActorState per id, filled by initStateRoutines.
	/// </summary>
	protected Dictionary<ActorState.StateId, ActorState> dictStateRoutine = new Dictionary<ActorState.StateId, ActorState> ();
	protected StateWeightInfoMgr meleeStateWeightInfoMgr;
	
	protected Vector3 homePos;
	protected float timeout;
	protected Vector3 vScratch;
	protected StateWeightInfo selectedStateWeightInfo;
	/// <summary>
	/// Scales turn speed in faceTarget and seekAngleY.
	/// </summary>
	public float turnRateMultiplier = 10;
	
	protected Vector3 p1;
	protected Vector3 p2;
	protected NavMeshPath path;
	private Vector2 offsetCircle;
	protected RaycastHit hitInfo;
	
	/// <summary>
	/// Shared by roam and patrol to limit isEnemyNearby to about once per second.
	/// </summary>
	protected float timeLastEnemyCheck = 0;
	protected float scratchDist;
	
	/// <summary>
	/// In seconds: the strike-window and recovery-pause ranges for attackMelee, drawn with float
	/// Random.Range.
	/// </summary>
	public float meleeTimeMin = 2f;
	public float meleeTimeMax = 4f;
	public float meleeIntervalMin = 0.5f;
	public float meleeIntervalMax = 1f;
}
