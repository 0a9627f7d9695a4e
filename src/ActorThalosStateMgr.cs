/*
 * Picks states for a melee NPC that guards an area and alerts its allies. At init level THREE it
 * builds a weighted table of attack, special and dodge states, stores a home position and readies
 * the current state. getNextState refreshes the target through updateEnemyTarget and
 * findEnemyInRange. Having a target makes the NPC alert its allies and choose a combat state.
 * Being hit, or answering an ally's call, goes through attackGameActor, which sets the target and
 * readies a combat state at once. The player can only become a target after the
 * "Temple_barrier_broken" achievement exists.
 */
using UnityEngine;

public class ActorThalosStateMgr : ActorStateMgr {

    public MeleeStateInfo meleeStateInfo;

    public float callHelpRange = 8;

    public ActorThalosStateMgr() {
    }

    void Awake() {
        GameMgr.registerGameBehaviour(this, 0.25f);
        // The components are cached in Awake so that onGameInit and the later state methods find
        // m_actor and actorController already set.
        m_actor = GetComponent<GameActor>();
        actorController = GetComponent<ActorController>();
        cc = GetComponent<CharacterController>();
    }

    public override void onGameInit(GameBehaviour.InitLevel level) {
        if (level == GameBehaviour.InitLevel.THREE) {
            initStateRoutines();

            actorController.seekPos = m_actor.myTransform.position;

            StateWeightInfo info = null;

            // combat state selection
            meleeStateWeightInfoMgr = new StateWeightInfoMgr();
            // These are the three combat candidates, each weighted from meleeStateInfo. Only dodge
            // gets a minimum interval between repeats.
            meleeStateWeightInfoMgr.addInfo(new StateWeightInfo(ActorState.StateId.ATTACK_MELEE, meleeStateInfo.attackWeight, null, 0));
            meleeStateWeightInfoMgr.addInfo(new StateWeightInfo(ActorState.StateId.CUSTOM_ACTION1, meleeStateInfo.specialWeight, null, 0));
            info = new StateWeightInfo(ActorState.StateId.DODGE, meleeStateInfo.dodgeWeight, null, 0);
            info.minStateInterval = meleeStateInfo.dodgeMinInterval;
            meleeStateWeightInfoMgr.addInfo(info);

            actorController.seekPos = m_actor.myTransform.position;
            homePos = transform.position;

            // The current state is readied only after the weight table, seekPos and homePos are in
            // place.
            readyState(currentStateId);

            gameObject.layer = MyGameMgr.LAYER_ACTOR;
            m_actor.asNpc().equipMelee();
        }
    }

    public override void onUpdate() {
        processStates();
    }

    public override void onCallForHelp(GameActorNpc srcActorNpc) {
        // Calls from allies farther away than callHelpRange (8 by default) are ignored.
        if (Vector3.Distance(srcActorNpc.myTransform.position, m_actor.myTransform.position) > callHelpRange) {
            return;
        }
        // A player who is not sneaking is attacked directly, even if this NPC cannot see them. A
        // sneaking player only sends this NPC to a point near the caller, at distance 3.
        if (!PlayerInterface.instance.currentActor.isSneaking) {
            attackGameActor(PlayerInterface.instance.currentActor);
        }
        else {
            actorController.seekPos = getPosFromTarget(srcActorNpc, 3);
        }
    }

    public override void callForHelp() {
        // Alerts each active, living NPC on the same layer except itself. onCallForHelp leads to
        // attackGameActor, which does not call callForHelp again, so alerts do not cascade through
        // further allies.
        foreach (GameActorNpc npc in GameActorNpc.listAllNpc) {
            if (npc.gameObject.activeInHierarchy && npc.gameObject.layer == m_actor.gameObject.layer && !npc.isDead && npc != m_actor) {
                ActorStateMgr stateMgr = npc.getStateMgr();
                if (stateMgr != null) {
                    stateMgr.onCallForHelp(m_actor.asNpc());
                }
                else {
                    Debug.Log("StateMgr is null for " + npc.name);
                    Debug.DebugBreak();
                }
            }
        }
    }

    protected override bool isEnemyNearby() {
        if (CutScene.cutSceneIsRunning) {
            return false;
        }
        if (findEnemyInRange(meleeStateInfo.aggroRange)) {
            return true;
        }
        return false;
    }

    public override ActorState.StateId getNextState() {
        // The target is recomputed whenever a next state is chosen. While a target exists, allies
        // are alerted again on every one of these calls.
        m_actor.actorTarget = updateEnemyTarget();
        if (m_actor.actorTarget != null) {
            callForHelp();
            return selectCombatState();
        }
        else {
            return defaultStateId;
        }
    }

    public override void onHit(GameActor actorSource, int damage) {
        if (m_actor.isDead) {
            return;
        }
        if (actorSource == null) {
            return;
        }
        // A hit switches to attacking the source only when there is no current target, so an
        // existing target is kept. Allies are alerted on every hit either way.
        if (m_actor.actorTarget == null) {
            print("hit by actor: " + actorSource.name);
            attackGameActor(actorSource);
        }
        callForHelp();
    }

    public override void attackGameActor(GameActor actor) {
        m_actor.actorTarget = actor;
        readyState(selectCombatState());
    }

    protected virtual GameActor updateEnemyTarget() {
        if (CutScene.cutSceneIsRunning) {
            return null;
        }
        // An existing target is kept while it is alive and within 140 units. Otherwise this call
        // returns null instead of searching, so a new target can only be found on a later call.
        if (m_actor.actorTarget != null) {
            if (m_actor.actorTarget.isDead) {
                return null;
            }
            if (m_actor.isInRangePosition(m_actor.actorTarget.myTransform.position, 140)) {
                return m_actor.actorTarget;
            }
            return null;
        }
        // search for target
        return findEnemyInRange(meleeStateInfo.aggroRange);
    }

    protected override GameActor findEnemyInRange(float range) {
        // No enemy is ever found before this achievement exists.
        if (!PlayerDataMgr.instance.achievementMgr.verifyAchievement("Temple_barrier_broken")) {
            return null;
        }
        if (m_actor.isInRangePosition(PlayerInterface.instance.currentActor.myTransform.position, range)) {
            if (PlayerInterface.instance.currentActor.isDead) {
                return null;
            }
            if (PlayerInterface.instance.currentActor.isSneaking) {
                return null;
            }
            // A player outside the line of sight is still noticed within a third of the range. For
            // example, aggroRange 9 gives 2.97 units.
            if (!m_actor.isInViewWithRaycast(PlayerInterface.instance.currentActor, range)) {
                if (m_actor.isInRangePosition(PlayerInterface.instance.currentActor.myTransform.position, range * 0.33f)) {
                    return PlayerInterface.instance.currentActor;
                }
                return null;
            }
            return PlayerInterface.instance.currentActor;
        }
        return null;
    }

    public void onActivate() {
    }
}
