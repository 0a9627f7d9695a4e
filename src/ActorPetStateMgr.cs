/*
 * Runs a pet actor that fights only to help the player. Each update refreshes the pet's target
 * and, if one remains, readies a combat state before processing states. Setup runs at init level
 * THREE, where it records the home position, readies the current state and may equip a weapon.
 * Targets come from the player's own target and are dropped when dead, farther than 20 units away,
 * or the main actor.
 */
using UnityEngine;
public class ActorPetStateMgr : ActorStateMgr
{
    public bool aidPlayerInCombat;
    public bool autoEquipWeapon;

    void Awake()
    {
        GameMgr.registerGameBehaviour(this, 0.25f);
        m_actor = GetComponent<GameActor>();
        actorController = GetComponent<ActorController>();
        cc = GetComponent<CharacterController>();
    }

    override public void onGameInit(GameBehaviour.InitLevel level)
    {
        if (level == GameBehaviour.InitLevel.THREE)
        {
            initStateRoutines();
            // Starts the controller's seek point where the actor stands.
            actorController.seekPos = m_actor.myTransform.position;
            homePos = transform.position;
            readyState(currentStateId);
            gameObject.layer = MyGameMgr.LAYER_ACTOR;
            if (autoEquipWeapon)
            {
                // A ranged weapon wins over melee when the inventory holds one.
                if (m_actor.inventory.hasRangedWeapon())
                    m_actor.asNpc().equipRanged();
                else
                    m_actor.asNpc().equipMelee();
            }
        }
    }

    override public void onUpdate()
    {
        // A dead pet picks no target, but its states still run below.
        if(!m_actor.isDead)
        {
            m_actor.actorTarget = updateEnemyTarget();
            if (m_actor.actorTarget != null)
            {
                readyState(selectCombatState());
            }
        }
        
        processStates();
    }

    override protected GameActor findEnemyInRange(float range)
    {
        // The player's target is only adopted when aiding is on, the player isn't sneaking, the
        // target is this pet's enemy, and the player is within half the range; with range 20, the
        // player must be under 10 units away.
        if (!aidPlayerInCombat) return null;
        if (PlayerInterface.instance.currentActor.isSneaking) return null;
        if (m_actor.isEnemy(PlayerInterface.instance.currentActor.actorTarget) && 
            Vector3.Distance(PlayerInterface.instance.currentActor.myTransform.position, m_actor.myTransform.position) < range * 0.5f)
            return PlayerInterface.instance.currentActor.actorTarget;
        return null;
    }

    public override ActorState.StateId getNextState()
    {
        m_actor.actorTarget = updateEnemyTarget();
        if (m_actor.actorTarget != null && !m_actor.actorTarget.isDead)
            return selectCombatState();
        return defaultStateId;
    }

    protected GameActor updateEnemyTarget()
    {
        // A held target is kept only while it is alive, not the main actor, and within 20 units. A
        // new one is searched for only when none is held.
        if (m_actor.actorTarget != null)
        {
            if (m_actor.actorTarget.isDead) return null;
            if (m_actor.actorTarget == PlayerDataMgr.instance.mainActor) return null;
            if(m_actor.isInRangePosition(m_actor.actorTarget.myTransform.position, 20f))
                return m_actor.actorTarget;
            return null;
        }
        return findEnemyInRange(20f);
    }

    public void onActivate()
    {}
}
