using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A character of the game, player or NPC: health, mana and breath with their maxima from its
/// attributes, level and XP, its inventory, talents, model and effects, its movement through the
/// CharacterController, its sight of other actors, its equipment and combat state. It keeps its
/// state in its DataTable for the save game.
/// </summary>
public class GameActor : Actor, AttributeModifier
{
	public static float DEFAULT_GRAVITY = -20f;
	public static float MAX_FALL_SPEED = -40f;
	/// <summary>
	/// Vertical speed at which a landing starts to hurt; each unit of speed beyond it costs
	/// FALL_DAMAGE_PER_SPEED percent of the maximum health.
	/// </summary>
	public static float FALL_DAMAGE_SPEED = -14f;
	public static float FALL_DAMAGE_PER_SPEED = 4f;
	public static float FALLING_SPEED = -6f;

	public static float RUN_SPEED = 5f;
	public static float SNEAK_SPEED_FACTOR = 0.5f;
	public static float SWIM_SPEED_FACTOR = 0.6f;
	public static float TURN_SPEED = 540f;
	public static float DODGE_SPEED = 8f;
	public static float DODGE_TIME = 0.4f;
	public static float CLIMB_SPEED = 2f;
	public static float RIDE_SPEED_MAX = 12f;

	public static int BASE_HEALTH = 50;
	public static int HEALTH_PER_LEVEL = 10;
	public static int HEALTH_PER_ENDURANCE = 5;
	public static int BASE_MANA = 30;
	public static int MANA_PER_LEVEL = 5;
	public static int MANA_PER_SPIRIT = 5;
	/// <summary>
	/// Percent of the maximum regained per second out of combat; a quarter of it in combat.
	/// </summary>
	public static float HEALTH_REGEN_PERCENT = 1f;
	public static float MANA_REGEN_PERCENT = 2f;
	public static float BREATH_SECONDS = 30f;
	public static float DROWN_DAMAGE_PERCENT = 10f;

	public static int MAX_LEVEL = 50;
	public static int ATTRIBUTE_POINTS_PER_LEVEL = 3;
	public static int TALENT_POINTS_PER_LEVEL = 1;
	public static int KILL_XP_PERCENT = 10;

	public static float COMBAT_TIME = 7f;
	public static float TALENT_ACTION_TIME = 0.6f;
	public static int INTERRUPT_CHANCE = 50;
	public static float DEFAULT_ATTACK_RANGE = 2f;
	public static float BOW_ATTACK_RANGE = 25f;
	public static float BASE_WEIGHT = 100f;
	public static float WEIGHT_PER_STRENGTH = 5f;
	public static float UPDATE_INTERVAL = 0.25f;

	public static string ITEM_DATA_FISHING_POLE = "FishingPole";
	public static string ITEM_DATA_TORCH = "Torch";
	public static string TAG_LEDGE = "Ledge";

	public static string PROP_HEALTH = "Actor.health";
	public static string PROP_MANA = "Actor.mana";
	public static string PROP_BREATH = "Actor.breath";
	public static string PROP_LEVEL = "Actor.level";
	public static string PROP_XP = "Actor.xp";
	public static string PROP_NAME = "Actor.name";
	public static string PROP_CLASS_ID = "Actor.classId";
	public static string PROP_MODEL_ID = "Actor.modelId";
	public static string PROP_DEFAULT_MODEL_ID = "Actor.defaultModelId";
	public static string PROP_TALENT_GROUPS = "Actor.talentGroups";
	public static string PROP_FACTION = "Actor.faction";
	public static string PROP_DEAD = "Actor.dead";
	public static string PROP_POS = "Actor.pos";
	public static string PROP_ROT = "Actor.rot";
	public static string PROP_EFFECT_PREFIX = "Actor.";

	/// <summary>
	/// Every actor in the world, player and NPCs.
	/// </summary>
	public static List<GameActor> listAllActors = new List<GameActor>();

	//-------------------------------------------------------
	// character

	public string classId;
	public string defaultModelId;
	protected string m_modelId;
	public List<string> listTalentGroupIds = new List<string>();
	public FactionMgr.FactionId primaryFaction = FactionMgr.FactionId.NONE;

	public int level = 1;
	public int xp;
	public int currentHealth;
	public int currentMana;
	protected float currentBreath = 100f;
	protected float regenHealth;
	protected float regenMana;

	public AttributeMgr attMgr;
	public TalentMgr talentMgr;
	public Inventory inventory = new Inventory();
	public GameModel gameModel;
	public GameEffectMgr gameEffectMgr;

	//-------------------------------------------------------
	// movement

	public Vector3 moveDir;
	public float moveY;
	public float speedFactor = 1f;
	public Vector3 platformMove;
	public Vector3 climbMove;
	public GameObject objClimbTarget;
	public float waterDepth;
	public EnvironmentEffectWater waterEffect;

	public bool groundedLastFrame = true;
	public bool isFalling;
	public bool isFlying;
	public bool isSwimming;
	public bool isUnderwater;
	public bool isClimbing;
	public bool isRiding;
	public bool isSneaking;

	protected bool isDodging;
	protected float timeDodgeEnd;
	protected Vector3 dodgeDir;
	protected float climbTopY;
	protected Vehicle vehicle;

	//-------------------------------------------------------
	// combat

	public bool isDead;
	public bool isAttacking;
	public bool isCombatReady;
	public float timeInCombat;
	public float maxAttackRange = DEFAULT_ATTACK_RANGE;

	protected GameActor m_actorTarget;
	protected TalentActivation talentActivation;
	protected float timeTalentRelease;

	protected float timeLastHit = -9999f;
	protected float timeLastBlock = -9999f;
	protected float timeLastParry = -9999f;
	protected float timeLastCriticalHit = -9999f;
	protected float timeLastInterrupt = -9999f;

	protected List<ActorListener> listeners = new List<ActorListener>();
	protected ActorStateMgr stateMgr;
	protected AudioSource voiceSource;
	protected float timeLastUpdate;

	/// <summary>
	/// The model prefab's name; setting another one swaps the actor's model for it.
	/// </summary>
	public string modelId
	{
		get { return m_modelId; }
		set
		{
			if (value != m_modelId)
			{
				m_modelId = value;
				if (myTransform != null && Util.isValid(value) && (gameModel == null || gameModel.name != value))
				{
					createGameModel(value);
				}
			}
		}
	}

	/// <summary>
	/// Setting a new target tells the listeners, with the previous target.
	/// </summary>
	public GameActor actorTarget
	{
		get { return m_actorTarget; }
		set
		{
			if (value != m_actorTarget)
			{
				GameActor previous = m_actorTarget;
				m_actorTarget = value;
				foreach (ActorListener listener in listeners.ToArray())
				{
					listener.onActorTargetChanged(this, previous);
				}
			}
		}
	}

	//-------------------------------------------------------
	protected virtual void Awake()
	{
		myTransform = transform;
		controller = GetComponent<CharacterController>();
		attMgr = GetComponent<AttributeMgr>();
		if (attMgr == null)
		{
			attMgr = gameObject.AddComponent<AttributeMgr>();
		}
		talentMgr = GetComponent<TalentMgr>();
		if (talentMgr == null)
		{
			talentMgr = gameObject.AddComponent<TalentMgr>();
		}
		if (inventory == null)
		{
			inventory = new Inventory();
		}
		gameEffectMgr = new GameEffectMgr(this);
		attMgr.addModifier(talentMgr);
		attMgr.addModifier(this);
		stateMgr = GetComponent<ActorStateMgr>();
		if (GetComponent<ActorControllerFlyer>() != null)
		{
			isFlying = true;
		}
		initGameModel();

		currentHealth = (int)getMaxHealth();
		currentMana = (int)getMaxMana();

		// actors destroyed without OnDestroy (a whole world torn down) leave the list here
		listAllActors.RemoveAll(a => a == null);
		if (!listAllActors.Contains(this))
		{
			listAllActors.Add(this);
		}
		updateFrame = true;
		GameMgr.registerGameBehaviour(this, UPDATE_INTERVAL);
	}

	protected virtual void OnDestroy()
	{
		listAllActors.Remove(this);
		GameMgr.unregisterGameBehaviour(this);
	}

	public static GameActor findActorById(string id)
	{
		if (!Util.isValid(id))
		{
			return null;
		}
		foreach (GameActor actor in listAllActors)
		{
			if (actor != null && actor.ID == id)
			{
				return actor;
			}
		}
		return null;
	}

	//-------------------------------------------------------
	// model

	/// <summary>
	/// Uses the GameModel below the actor; without one, the model named by modelId is loaded from
	/// GameModel.RESOURCE_BASE, or a plain model object is made.
	/// </summary>
	protected void initGameModel()
	{
		if (gameModel == null)
		{
			gameModel = GetComponentInChildren<GameModel>();
		}
		if (gameModel == null && Util.isValid(modelId))
		{
			createGameModel(modelId);
		}
		if (gameModel == null)
		{
			GameObject obj = new GameObject("Model");
			obj.transform.parent = myTransform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			gameModel = obj.AddComponent<GameModel>();
		}
		gameModel.setActor(this);
	}

	/// <summary>
	/// Replaces the model with the prefab RESOURCE_BASE + id, keeping the customization of the old
	/// model. Returns false (keeping the old model) when there is no such prefab.
	/// </summary>
	public bool createGameModel(string id)
	{
		GameObject prefab = Resources.Load(GameModel.RESOURCE_BASE + id) as GameObject;
		if (prefab == null)
		{
			return false;
		}
		GameObject obj = Instantiate(prefab) as GameObject;
		obj.name = id;
		GameModel newModel = obj.GetComponent<GameModel>();
		if (newModel == null)
		{
			newModel = obj.AddComponent<GameModel>();
		}
		obj.transform.parent = myTransform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;

		if (gameModel != null && gameModel != newModel)
		{
			DataTable dt = new DataTable();
			gameModel.storeCustomizationData(dt);
			newModel.restoreCustomizationData(dt);
			if (gameModel.gameObject != gameObject)
			{
				Destroy(gameModel.gameObject);
			}
			else
			{
				Destroy(gameModel);
			}
		}
		gameModel = newModel;
		gameModel.setActor(this);
		m_modelId = id;
		return true;
	}

	//-------------------------------------------------------
	// listeners

	public void addListener(ActorListener listener)
	{
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	//-------------------------------------------------------
	// kind of actor

	public GameActorNpc asNpc()
	{
		return this as GameActorNpc;
	}

	public GameActorPlayer asPlayer()
	{
		return this as GameActorPlayer;
	}

	public bool isPlayer()
	{
		return this is GameActorPlayer;
	}

	public ActorStateMgr getStateMgr()
	{
		if (stateMgr == null)
		{
			stateMgr = GetComponent<ActorStateMgr>();
		}
		return stateMgr;
	}

	public bool isMale()
	{
		string id = Util.isValid(defaultModelId) ? defaultModelId : modelId;
		if (id == null)
		{
			return true;
		}
		return id.ToLower().IndexOf("female") < 0;
	}

	public bool isTroll()
	{
		string id = Util.isValid(defaultModelId) ? defaultModelId : modelId;
		return id != null && id.ToLower().IndexOf("troll") >= 0;
	}

	//-------------------------------------------------------
	// health, mana, breath

	public float getMaxHealth()
	{
		return BASE_HEALTH + HEALTH_PER_LEVEL * (level - 1)
			+ HEALTH_PER_ENDURANCE * attMgr.getAttributeValue(Attribute.AttributeId.ENDURANCE)
			+ attMgr.getAttributeValue(Attribute.AttributeId.MAX_HEALTH_BONUS);
	}

	public float getMaxMana()
	{
		return BASE_MANA + MANA_PER_LEVEL * (level - 1)
			+ MANA_PER_SPIRIT * attMgr.getAttributeValue(Attribute.AttributeId.SPIRIT)
			+ attMgr.getAttributeValue(Attribute.AttributeId.MAX_MANA_BONUS);
	}

	public float getMaxWeight()
	{
		return BASE_WEIGHT + WEIGHT_PER_STRENGTH * attMgr.getAttributeValue(Attribute.AttributeId.STRENGTH);
	}

	/// <summary>
	/// Breath in percent: 100 at the surface, falling while underwater.
	/// </summary>
	public int getCurrentBreath()
	{
		return (int)currentBreath;
	}

	public void setCurrentHealth(float health)
	{
		currentHealth = (int)Mathf.Clamp(health, 0f, getMaxHealth());
		if (currentHealth <= 0 && !isDead)
		{
			onDeath(null);
		}
	}

	public void setCurrentMana(float mana)
	{
		currentMana = (int)Mathf.Clamp(mana, 0f, getMaxMana());
	}

	/// <summary>
	/// Positive values heal, negative values hurt; a hit on a living actor keeps it in combat, may
	/// interrupt a talent it prepares, and at zero health kills it, crediting source with the kill.
	/// </summary>
	public void applyHealthChange(float delta, GameActor source)
	{
		if (isDead)
		{
			return;
		}
		int change = (int)delta;
		if (change == 0)
		{
			return;
		}
		currentHealth = Mathf.Clamp(currentHealth + change, 0, (int)getMaxHealth());

		if (change < 0)
		{
			recordHitTime();
			timeInCombat = Time.time + COMBAT_TIME;
			if (currentHealth > 0)
			{
				interruptTalentActivation();
				if (gameModel != null)
				{
					gameModel.playSound(SoundPoolCombatSource.EventId.PAIN);
				}
			}
		}

		if (currentHealth <= 0)
		{
			onDeath(source);
		}
	}

	/// <summary>
	/// Health is paid only while the actor keeps at least one point.
	/// </summary>
	public bool payHealthCost(int cost)
	{
		if (cost <= 0)
		{
			return true;
		}
		if (currentHealth <= cost)
		{
			onGameMessage("Not enough health.");
			return false;
		}
		currentHealth -= cost;
		return true;
	}

	/// <summary>
	/// The mana efficiency bonus takes its percentage off the cost.
	/// </summary>
	public bool payManaCost(int cost)
	{
		if (cost <= 0)
		{
			return true;
		}
		int costActual = Mathf.Max(0, (int)(cost * (1f - attMgr.getAttributeValueAsPercent(Attribute.AttributeId.MANA_EFFICIENCY_BONUS))));
		if (currentMana < costActual)
		{
			onGameMessage("Not enough energy.");
			return false;
		}
		currentMana -= costActual;
		return true;
	}

	protected void updateRegeneration(float elapsed)
	{
		if (isDead)
		{
			return;
		}
		float factor = isInCombat() ? 0.25f : 1f;
		regenHealth += elapsed * factor * getMaxHealth() * HEALTH_REGEN_PERCENT * 0.01f
			* attMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.HEALTH_REGEN_BONUS);
		regenMana += elapsed * factor * getMaxMana() * MANA_REGEN_PERCENT * 0.01f
			* attMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.MANA_REGEN_BONUS);
		if (regenHealth >= 1f)
		{
			int n = (int)regenHealth;
			regenHealth -= n;
			if (currentHealth < getMaxHealth())
			{
				currentHealth = Mathf.Min(currentHealth + n, (int)getMaxHealth());
			}
		}
		if (regenMana >= 1f)
		{
			int n = (int)regenMana;
			regenMana -= n;
			if (currentMana < getMaxMana())
			{
				currentMana = Mathf.Min(currentMana + n, (int)getMaxMana());
			}
		}
	}

	/// <summary>
	/// Underwater the breath runs out over BREATH_SECONDS; then the actor drowns a tenth of its
	/// health per second. Above water it comes back four times as fast.
	/// </summary>
	protected void updateBreath(float elapsed)
	{
		if (isDead)
		{
			return;
		}
		if (isSwimming && isUnderwater)
		{
			currentBreath -= elapsed * 100f / BREATH_SECONDS;
			if (currentBreath <= 0f)
			{
				currentBreath = 0f;
				applyHealthChange(-Mathf.Max(1f, getMaxHealth() * DROWN_DAMAGE_PERCENT * 0.01f * elapsed), null);
			}
		}
		else if (currentBreath < 100f)
		{
			currentBreath = Mathf.Min(100f, currentBreath + elapsed * 400f / BREATH_SECONDS);
		}
	}

	//-------------------------------------------------------
	// level and xp

	/// <summary>
	/// Adds percent of the xp between this level and the next (raised by the XP bonus), and levels
	/// up as often as the new total allows.
	/// </summary>
	public void addPercentXP(int percent)
	{
		if (percent <= 0 || level >= MAX_LEVEL)
		{
			return;
		}
		int span = MyGameMgr.getXpForLevel(level + 1) - MyGameMgr.getXpForLevel(level);
		int gain = Mathf.RoundToInt(percent * 0.01f * span * attMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.XP_BONUS));
		if (gain < 1)
		{
			gain = 1;
		}
		xp += gain;
		if (isPlayer() && GameEventLog.instance != null)
		{
			GameEventLog.instance.onGameEvent("XP +" + gain, MyGameMgr.getInstance() != null ? MyGameMgr.getInstance().iconTexXP : null);
		}
		while (level < MAX_LEVEL && xp >= MyGameMgr.getXpForLevel(level + 1))
		{
			levelUp();
		}
	}

	/// <summary>
	/// One level more: attribute and talent points to spend, health and mana refilled.
	/// </summary>
	protected void levelUp()
	{
		level++;
		attMgr.attributePointsToSpend += ATTRIBUTE_POINTS_PER_LEVEL;
		talentMgr.talentPointsToSpend += TALENT_POINTS_PER_LEVEL;
		currentHealth = (int)getMaxHealth();
		currentMana = (int)getMaxMana();
		if (isPlayer())
		{
			string msg = "You reached level " + level + "!";
			if (GameEventLog.instance != null)
			{
				GameEventLog.instance.onGameEvent(msg);
			}
			if (MyGameMgr.getInstance() != null)
			{
				MyGameMgr.getInstance().showMessage(msg);
			}
		}
	}

	/// <summary>
	/// Sets the level directly, with the xp at that level's start.
	/// </summary>
	public void setLevel(int newLevel)
	{
		level = Mathf.Clamp(newLevel, 1, MAX_LEVEL);
		xp = MyGameMgr.getXpForLevel(level);
		currentHealth = (int)getMaxHealth();
		currentMana = (int)getMaxMana();
	}

	//-------------------------------------------------------
	// death

	protected void onDeath(GameActor killer)
	{
		if (isDead)
		{
			return;
		}
		isDead = true;
		currentHealth = 0;
		moveDir = Vector3.zero;
		isAttacking = false;
		isCombatReady = false;
		talentActivation = null;
		if (isRiding)
		{
			dismount(true);
		}
		isClimbing = false;
		moveStateBase = MoveState.NONE;
		gameEffectMgr.clear();
		if (gameModel != null)
		{
			gameModel.interruptAttack();
			gameModel.playSound(SoundPoolCombatSource.EventId.DIE);
			if (gameModel.animator != null)
			{
				gameModel.animator.SetBool(AnimatorGameModel.PARAM_DEAD, true);
			}
			if (gameModel.animatorGameModel != null && gameModel.animator != null)
			{
				gameModel.animatorGameModel.resetAnimationState();
			}
		}
		foreach (ActorListener listener in listeners.ToArray())
		{
			listener.onDeath(this);
		}
		if (killer != null && killer != this)
		{
			killer.onKilled(this);
		}
		ActorStateMgr mgr = getStateMgr();
		if (mgr != null)
		{
			mgr.readyState(ActorState.StateId.DEAD);
		}
	}

	/// <summary>
	/// This actor killed victim: XP by the level difference, and for the player the kill counts for
	/// achievements and quests.
	/// </summary>
	protected void onKilled(GameActor victim)
	{
		if (actorTarget == victim)
		{
			actorTarget = null;
		}
		if (!isPlayer())
		{
			return;
		}
		int percent = Mathf.Clamp(KILL_XP_PERCENT + 2 * (victim.level - level), 1, 4 * KILL_XP_PERCENT);
		addPercentXP(percent);

		GameActorNpc npc = victim.asNpc();
		if (npc != null && npc.getNpcDef() != null && PlayerDataMgr.instance != null)
		{
			string npcId = npc.getNpcDef().id;
			if (PlayerDataMgr.instance.achievementMgr != null)
			{
				// the kill counter that KILL conditions and the slayer achievements read
				PlayerDataMgr.instance.achievementMgr.incrementAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.KILL, npcId));
				PlayerDataMgr.instance.achievementMgr.onNpcKilled(npcId);
			}
			if (PlayerDataMgr.instance.questMgr != null)
			{
				PlayerDataMgr.instance.questMgr.onNpcKilled(npcId);
			}
		}
	}

	/// <summary>
	/// Brings a dead actor back with full health and mana.
	/// </summary>
	public void revive()
	{
		isDead = false;
		currentHealth = (int)getMaxHealth();
		currentMana = (int)getMaxMana();
		currentBreath = 100f;
		moveY = 0f;
		moveStateBase = MoveState.NORMAL;
		if (gameModel != null && gameModel.animator != null)
		{
			gameModel.animator.SetBool(AnimatorGameModel.PARAM_DEAD, false);
		}
	}

	/// <summary>
	/// The corpse starts fading out: it no longer blocks or collides.
	/// </summary>
	public void notifyStartDeadRemove()
	{
		if (controller != null)
		{
			controller.enabled = false;
		}
		actorTarget = null;
	}

	/// <summary>
	/// The corpse has faded out and leaves the world.
	/// </summary>
	public virtual void notifyFinishDeadRemove()
	{
		gameObject.SetActive(false);
	}

	//-------------------------------------------------------
	// game loop

	public override void onGameInit(InitLevel initLevel)
	{
		if (initLevel == InitLevel.GLOBAL)
		{
			// the id is fixed now, while the object still has its scene name and place
			getID();
		}
		else if (initLevel == InitLevel.THREE)
		{
			timeLastUpdate = Time.time;
			if (hasDataTable())
			{
				restoreState(getDataTable());
			}
		}
	}

	public override void onGameLoad()
	{
		if (hasDataTable())
		{
			restoreState(getDataTable());
		}
	}

	public override void onGameSave()
	{
		saveState(getDataTable());
	}

	/// <summary>
	/// Every UPDATE_INTERVAL: regeneration, breath, combat state, attack range and the listeners'
	/// onActorUpdate.
	/// </summary>
	public override void onUpdate()
	{
		float elapsed = Time.time - timeLastUpdate;
		timeLastUpdate = Time.time;
		if (elapsed < 0f || elapsed > 5f)
		{
			elapsed = 0f;
		}
		updateRegeneration(elapsed);
		updateBreath(elapsed);
		updateCombatState();
		updateAttackRange();
		foreach (ActorListener listener in listeners.ToArray())
		{
			listener.onActorUpdate(this);
		}
	}

	/// <summary>
	/// Every frame: a pending talent release, the listeners' onActorFrame, and the movement of the
	/// actor when no ActorController moves it.
	/// </summary>
	public override void onFrame()
	{
		updateTalentActivation();
		foreach (ActorListener listener in listeners.ToArray())
		{
			listener.onActorFrame(this);
		}
		if (isSelfMoving())
		{
			doMovement();
		}
	}

	/// <summary>
	/// Actors without an ActorController (the player) move themselves each frame.
	/// </summary>
	protected bool isSelfMoving()
	{
		return GetComponent<ActorController>() == null;
	}

	protected void updateCombatState()
	{
		if (isDead)
		{
			return;
		}
		if (!isPlayer() && actorTarget != null && !actorTarget.isDead && isEnemy(actorTarget))
		{
			timeInCombat = Time.time + COMBAT_TIME;
			isCombatReady = true;
		}
		if (isCombatReady && !isAttacking && !isInCombat() && !isActivatingTalent())
		{
			isCombatReady = false;
		}
	}

	/// <summary>
	/// The reach of the weapon in hand: a bow's BOW_ATTACK_RANGE, a melee weapon's range.
	/// </summary>
	protected void updateAttackRange()
	{
		float range = DEFAULT_ATTACK_RANGE;
		foreach (ItemInstance ii in getEquippedItems())
		{
			if (ii.def.isRangedWeapon())
			{
				range = Mathf.Max(range, BOW_ATTACK_RANGE);
			}
			else if (ii.def.isMeleeWeapon())
			{
				range = Mathf.Max(range, ii.def.range);
			}
		}
		maxAttackRange = range;
	}

	public bool isInCombat()
	{
		return Time.time < timeInCombat;
	}

	//-------------------------------------------------------
	// movement

	protected bool isFirstPersonPlayer()
	{
		return CameraMgr.instance != null && CameraMgr.instance.cameraModeId == CameraMgr.Mode.First
			&& PlayerInterface.instance != null && PlayerInterface.instance.currentActor == this;
	}

	public bool isDisabled()
	{
		return isFrozen() || isStunned() || isKnockedDown();
	}

	/// <summary>
	/// Speed in units per second for a full moveDir: run speed, scaled by speedFactor for NPCs, the
	/// move speed bonus, sneaking and swimming.
	/// </summary>
	public float getMoveSpeed()
	{
		float speed = RUN_SPEED * attMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.MOVE_SPEED_BONUS);
		if (!isPlayer() && speedFactor > 0.01f)
		{
			speed *= speedFactor;
		}
		if (isSneaking)
		{
			speed *= SNEAK_SPEED_FACTOR;
		}
		if (isSwimming)
		{
			speed *= SWIM_SPEED_FACTOR;
		}
		return speed;
	}

	/// <summary>
	/// Points moveDir along the ground toward pos.
	/// </summary>
	public void updateMoveDir(Vector3 pos)
	{
		Vector3 dir = pos - myTransform.position;
		dir.y = 0f;
		if (dir.sqrMagnitude < 0.0001f)
		{
			moveDir = Vector3.zero;
			return;
		}
		moveDir = dir.normalized;
	}

	/// <summary>
	/// Moves the actor one frame through its CharacterController: turning toward moveDir, walking,
	/// gravity and falling, swimming, climbing, dodging, riding and the movement of the platform it
	/// stands on.
	/// </summary>
	public void doMovement()
	{
		if (controller == null || !controller.enabled)
		{
			return;
		}
		float dt = Time.deltaTime;
		if (dt <= 0f)
		{
			return;
		}
		if (isDead || isDisabled())
		{
			moveDir = Vector3.zero;
			isAttacking = false;
		}

		Vector3 motion = Vector3.zero;
		if (platformMove != Vector3.zero)
		{
			motion += platformMove;
			platformMove = Vector3.zero;
		}

		if (isClimbing)
		{
			doClimbMovement(dt, motion);
			return;
		}

		if (isRiding && vehicle != null)
		{
			vehicle.updateRide(this, dt);
			motion += vehicle.gameModelRidable.moveDir.normalized * vehicle.gameModelRidable.currentRideSpeed * dt;
			if (vehicle.gameModelRidable.moveDir.sqrMagnitude > 0.0001f)
			{
				turnTowards(vehicle.gameModelRidable.moveDir, dt);
			}
		}
		else if (isDodging)
		{
			if (Time.time >= timeDodgeEnd)
			{
				isDodging = false;
				moveStateBase = MoveState.NORMAL;
			}
			else
			{
				motion += dodgeDir * DODGE_SPEED * dt;
			}
		}
		else
		{
			Vector3 flatDir = moveDir;
			flatDir.y = 0f;
			float power = Mathf.Clamp01(moveDir.magnitude);
			if (flatDir.sqrMagnitude > 0.0001f)
			{
				if (!isFirstPersonPlayer())
				{
					turnTowards(flatDir, dt);
				}
				motion += flatDir.normalized * power * getMoveSpeed() * dt;
			}
		}

		updateVertical(dt);
		motion += Vector3.up * moveY * dt;

		controller.Move(motion);
		updateGrounded();
		updateMoveState();
	}

	protected void turnTowards(Vector3 dir, float dt)
	{
		dir.y = 0f;
		if (dir.sqrMagnitude < 0.0001f)
		{
			return;
		}
		myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, Quaternion.LookRotation(dir), TURN_SPEED * dt);
	}

	/// <summary>
	/// Gravity, unless swimming (the water holds the actor up) or flying alive.
	/// </summary>
	protected void updateVertical(float dt)
	{
		if (isSwimming)
		{
			return;
		}
		if (isFlying && !isDead)
		{
			return;
		}
		if (groundedLastFrame && moveY <= 0f)
		{
			// A small downward speed keeps the actor pressed to the ground.
			moveY = Mathf.Max(moveY, -1f);
		}
		moveY += DEFAULT_GRAVITY * dt;
		if (moveY < MAX_FALL_SPEED)
		{
			moveY = MAX_FALL_SPEED;
		}
	}

	protected void updateGrounded()
	{
		bool grounded = controller.isGrounded;
		if (grounded && !groundedLastFrame)
		{
			onLanded(moveY);
		}
		if (grounded && moveY < 0f)
		{
			moveY = -1f;
		}
		groundedLastFrame = grounded;
		isFalling = !grounded && !isSwimming && !(isFlying && !isDead) && moveY < FALLING_SPEED;
	}

	/// <summary>
	/// A hard landing hurts (less with fall resistance); the player's camera feels it.
	/// </summary>
	protected void onLanded(float landSpeed)
	{
		if (landSpeed < FALL_DAMAGE_SPEED && !isDead)
		{
			float percent = (FALL_DAMAGE_SPEED - landSpeed) * FALL_DAMAGE_PER_SPEED;
			float damage = getMaxHealth() * percent * 0.01f * (1f - attMgr.getAttributeValueAsPercent(Attribute.AttributeId.RESIST_FALL));
			if (damage >= 1f)
			{
				applyHealthChange(-damage, null);
			}
		}
		if (landSpeed < FALLING_SPEED && PlayerInterface.instance != null && PlayerInterface.instance.currentActor == this
			&& CameraMgr.instance != null)
		{
			CameraMgr.instance.cameraMode.onLanded(-landSpeed);
		}
	}

	protected void updateMoveState()
	{
		if (isDead)
		{
			moveStateBase = MoveState.NONE;
		}
		else if (isClimbing)
		{
			moveStateBase = MoveState.CLIMB;
		}
		else if (isRiding)
		{
			moveStateBase = MoveState.RIDE;
		}
		else if (isDodging)
		{
			moveStateBase = MoveState.EVADE;
		}
		else if (isSwimming)
		{
			moveStateBase = MoveState.SWIM;
		}
		else if (isFalling)
		{
			moveStateBase = MoveState.FALL;
		}
		else if (isSneaking)
		{
			moveStateBase = MoveState.SNEAK;
		}
		else
		{
			moveStateBase = MoveState.NORMAL;
		}
	}

	/// <summary>
	/// Quick sidestep: backwards, or along moveDir while moving; runs the Dodge action on the model.
	/// </summary>
	public void dodge()
	{
		if (isDead || isRiding || isClimbing || isDodging || isDisabled())
		{
			return;
		}
		dodgeDir = moveDir;
		dodgeDir.y = 0f;
		if (dodgeDir.sqrMagnitude < 0.01f)
		{
			dodgeDir = -myTransform.forward;
		}
		dodgeDir.Normalize();
		isDodging = true;
		timeDodgeEnd = Time.time + DODGE_TIME;
		moveStateBase = MoveState.EVADE;
		if (gameModel != null && gameModel.animatorGameModel != null && gameModel.animator != null)
		{
			gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.Dodge, true);
		}
	}

	/// <summary>
	/// Climbs the ledge in objClimbTarget: up to its top, then a step onto it.
	/// </summary>
	public void climb()
	{
		if (objClimbTarget == null || isClimbing || isDead || isRiding)
		{
			return;
		}
		Collider c = objClimbTarget.GetComponent<Collider>();
		climbTopY = c != null ? c.bounds.max.y : objClimbTarget.transform.position.y;
		if (climbTopY <= myTransform.position.y)
		{
			climbTopY = myTransform.position.y + 1f;
		}
		Vector3 dir = objClimbTarget.transform.position - myTransform.position;
		dir.y = 0f;
		if (dir.sqrMagnitude > 0.0001f)
		{
			myTransform.rotation = Quaternion.LookRotation(dir);
		}
		isClimbing = true;
		isSwimming = false;
		isUnderwater = false;
		moveY = 0f;
		moveStateBase = MoveState.CLIMB;
	}

	protected void doClimbMovement(float dt, Vector3 motion)
	{
		climbMove = Vector3.up * CLIMB_SPEED * dt;
		if (myTransform.position.y + climbMove.y >= climbTopY)
		{
			// over the edge: up to the top and a step forward onto it
			climbMove = Vector3.up * (climbTopY - myTransform.position.y + 0.05f) + myTransform.forward * 0.6f;
			isClimbing = false;
			objClimbTarget = null;
			moveY = 0f;
		}
		controller.Move(motion + climbMove);
		if (!isClimbing)
		{
			// standing on the ledge now
			controller.Move(Vector3.zero);
			groundedLastFrame = true;
		}
		climbMove = Vector3.zero;
		updateMoveState();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == TAG_LEDGE)
		{
			objClimbTarget = other.gameObject;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (objClimbTarget != null && other.gameObject == objClimbTarget && !isClimbing)
		{
			objClimbTarget = null;
		}
	}

	/// <summary>
	/// Puts the actor on the world surface below it.
	/// </summary>
	public void placeMyselfOnGround()
	{
		float height;
		if (MyGameMgr.getInstance() != null && MyGameMgr.getInstance().getWorldHeight(myTransform.position, out height))
		{
			Vector3 pos = myTransform.position;
			pos.y = height;
			myTransform.position = pos;
		}
		if (controller != null && controller.enabled)
		{
			controller.Move(Vector3.zero);
		}
		moveY = 0f;
		isFalling = false;
		groundedLastFrame = true;
	}

	public void setWorldPositionAndRotation(Vector3 pos, Quaternion rot)
	{
		myTransform.position = pos;
		myTransform.rotation = rot;
		moveY = 0f;
		platformMove = Vector3.zero;
		moveDir = Vector3.zero;
		isFalling = false;
		isDodging = false;
		if (isClimbing)
		{
			isClimbing = false;
			objClimbTarget = null;
		}
		// settles the controller at the new place
		if (controller != null && controller.enabled)
		{
			controller.Move(Vector3.zero);
		}
		groundedLastFrame = true;
	}

	//-------------------------------------------------------
	// riding

	public Vehicle getVehicle()
	{
		return vehicle;
	}

	/// <summary>
	/// Riding is not allowed indoors, in water or while climbing.
	/// </summary>
	public bool canRideHere()
	{
		if (isSwimming || isClimbing || isDead)
		{
			return false;
		}
		SceneInfo sceneInfo = GameConfig.getSceneInfo(Application.loadedLevelName);
		if (sceneInfo != null && sceneInfo.indoors)
		{
			return false;
		}
		if (WorldLightMgr.instance != null && WorldLightMgr.instance.worldLightMode == WorldLightMgr.LightMode.INDOOR)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Climbs onto the vehicle; the player's camera changes to Ride.
	/// </summary>
	public bool mount(Vehicle v)
	{
		if (v == null || isRiding || !canRideHere() || v.getRider() != null)
		{
			return false;
		}
		vehicle = v;
		isRiding = true;
		isSneaking = false;
		isAttacking = false;
		vehicle.onMount(this);
		moveStateBase = MoveState.RIDE;
		if (isPlayer() && CameraMgr.instance != null)
		{
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.Ride;
		}
		return true;
	}

	/// <summary>
	/// Gets off the vehicle. Immediate (a doorway or death) leaves it where it stands at once;
	/// otherwise the rider steps off to the side.
	/// </summary>
	public void dismount(bool immediate)
	{
		if (!isRiding)
		{
			return;
		}
		isRiding = false;
		Vehicle v = vehicle;
		vehicle = null;
		if (v != null)
		{
			v.onDismount(this, immediate);
		}
		if (!immediate)
		{
			if (controller != null && controller.enabled)
			{
				controller.Move(-myTransform.right * 1.0f);
			}
		}
		moveY = 0f;
		moveStateBase = MoveState.NORMAL;
		if (isPlayer() && CameraMgr.instance != null && CameraMgr.instance.cameraModeId == CameraMgr.Mode.Ride)
		{
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
		}
	}

	//-------------------------------------------------------
	// facing and sight

	public void facePos(Vector3 pos)
	{
		Vector3 dir = pos - myTransform.position;
		dir.y = 0f;
		if (dir.sqrMagnitude > 0.0001f)
		{
			myTransform.rotation = Quaternion.LookRotation(dir);
		}
	}

	public void faceTargetPos()
	{
		if (actorTarget != null)
		{
			facePos(actorTarget.myTransform.position);
		}
	}

	/// <summary>
	/// Turns a frame's worth toward the target, for attacks while the stick is free.
	/// </summary>
	public void turnTowardsTargetPos()
	{
		if (actorTarget == null)
		{
			return;
		}
		Vector3 dir = actorTarget.myTransform.position - myTransform.position;
		turnTowards(dir, Time.deltaTime);
	}

	public float getDistance(GameActor actor)
	{
		if (actor == null)
		{
			return float.MaxValue;
		}
		return Vector3.Distance(myTransform.position, actor.myTransform.position);
	}

	public bool isInView(GameActor actor)
	{
		if (actor == null)
		{
			return false;
		}
		return isPositionInView(actor.myTransform.position);
	}

	protected Vector3 getEyePos()
	{
		float height = controller != null ? controller.height * 0.9f : 1.6f;
		return myTransform.position + Vector3.up * height;
	}

	/// <summary>
	/// In range, in the view cone, and no world geometry between the eyes and the target.
	/// </summary>
	public bool isInViewWithRaycast(GameActor actor, float range)
	{
		if (actor == null)
		{
			return false;
		}
		return isInViewWithRaycast(actor.getEyePos(), range);
	}

	public bool isInViewWithRaycast(Vector3 pos, float range)
	{
		if (!isInRangePosition(pos, range))
		{
			return false;
		}
		if (!isPositionInView(pos))
		{
			return false;
		}
		if (Physics.Linecast(getEyePos(), pos, MyGameMgr.layerMaskWorld))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Hostility comes from the two actors' factions.
	/// </summary>
	public bool isEnemy(GameActor actor)
	{
		if (actor == null || actor == this)
		{
			return false;
		}
		if (FactionMgr.instance == null)
		{
			return false;
		}
		return FactionMgr.instance.isFactionHostile(primaryFaction, actor.primaryFaction);
	}

	/// <summary>
	/// The living enemies of this actor within radius of pos.
	/// </summary>
	public List<GameActor> getEnemyActorsInArea(Vector3 pos, float radius)
	{
		List<GameActor> list = new List<GameActor>();
		foreach (GameActor actor in listAllActors.ToArray())
		{
			if (actor == null || actor.isDead || !actor.gameObject.activeInHierarchy)
			{
				continue;
			}
			if (Vector3.Distance(actor.myTransform.position, pos) <= radius && isEnemy(actor))
			{
				list.Add(actor);
			}
		}
		return list;
	}

	//-------------------------------------------------------
	// equipment

	public List<ItemInstance> getEquippedItems()
	{
		if (inventory == null)
		{
			return new List<ItemInstance>();
		}
		return inventory.getEquippedItems();
	}

	/// <summary>
	/// Equipped items modify the attributes with their own and their rune's effects.
	/// </summary>
	public void modifyValue(AttributeModifierInfo modInfo)
	{
		if (inventory == null)
		{
			return;
		}
		foreach (ItemInstance ii in inventory.getEquippedItems())
		{
			ii.modifyValue(modInfo);
		}
	}

	/// <summary>
	/// Equips the item in its slot when the actor meets its requirement.
	/// </summary>
	public void equipItem(ItemInstance item)
	{
		if (item == null)
		{
			return;
		}
		if (!item.canEquip(this))
		{
			onGameMessage("Requires " + item.def.attReqId + " " + item.def.attReqValue + ".");
			return;
		}
		Inventory.EquipSlot slot = item.def.slot;
		if (slot == Inventory.EquipSlot.None)
		{
			return;
		}
		// A second one-handed weapon goes to the off hand when the main hand is taken.
		if (slot == Inventory.EquipSlot.PRIMARY && item.def.isMeleeWeapon() && !Inventory.isTwoHanded(item.def))
		{
			ItemInstance primary = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
			ItemInstance secondary = inventory.getEquippedItem(Inventory.EquipSlot.SECONDARY);
			if (primary != null && primary != item && primary.def.isMeleeWeapon() && !Inventory.isTwoHanded(primary.def)
				&& secondary == null && attMgr.getAttributeValue(Attribute.AttributeId.DUAL_DAMAGE_BONUS) > 0f)
			{
				slot = Inventory.EquipSlot.SECONDARY;
			}
		}
		inventory.equip(item, slot);
		updateAttackRange();
		if (gameModel != null)
		{
			gameModel.refreshEquipment();
		}
	}

	/// <summary>
	/// Equips the strongest melee weapon carried when none is equipped.
	/// </summary>
	public void equipMelee()
	{
		if (hasMeleeWeaponEquipped())
		{
			return;
		}
		ItemInstance best = null;
		foreach (ItemInstance ii in inventory.getAllItems())
		{
			if (ii.def.isMeleeWeapon() && ii.canEquip(this) && (best == null || ii.def.power > best.def.power))
			{
				best = ii;
			}
		}
		if (best != null)
		{
			equipItem(best);
		}
	}

	protected bool hasEquipped(System.Predicate<ItemDef> match)
	{
		if (inventory == null)
		{
			return false;
		}
		foreach (ItemInstance ii in inventory.getEquippedItems())
		{
			if (match(ii.def))
			{
				return true;
			}
		}
		return false;
	}

	public bool hasWeaponEquipped()
	{
		return hasEquipped(d => d.isWeapon());
	}

	public bool hasMeleeWeaponEquipped()
	{
		return hasEquipped(d => d.isMeleeWeapon());
	}

	public bool hasBowEquipped()
	{
		return hasEquipped(d => d.isRangedWeapon());
	}

	public bool hasShieldEquipped()
	{
		return hasEquipped(d => d.type == ItemDef.ItemType.SHIELD);
	}

	public bool hasStaffEquipped()
	{
		return hasEquipped(d => d.type == ItemDef.ItemType.STAFF || d.type == ItemDef.ItemType.STAFF_RANGED);
	}

	public bool hasTwoHandedEquipped()
	{
		return hasEquipped(d => d.isWeapon() && Inventory.isTwoHanded(d));
	}

	/// <summary>
	/// A fishing pole is an item whose data says so, or whose model is a fishing pole.
	/// </summary>
	public bool hasFishingPoleEquipped()
	{
		if (hasEquipped(d => d.data == ITEM_DATA_FISHING_POLE))
		{
			return true;
		}
		if (gameModel != null)
		{
			foreach (ItemInstance ii in getEquippedItems())
			{
				if (gameModel.getItemModel(ii) is ItemModelFishingPole)
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool hasTorchEquipped()
	{
		return hasEquipped(d => d.data == ITEM_DATA_TORCH);
	}

	public bool isDualWielding()
	{
		int count = 0;
		foreach (ItemInstance ii in getEquippedItems())
		{
			if (ii.def.isMeleeWeapon() && !ii.def.isNatural())
			{
				count++;
			}
		}
		return count >= 2;
	}

	//-------------------------------------------------------
	// combat timers

	/// <summary>
	/// An attack keeps the actor in combat for COMBAT_TIME.
	/// </summary>
	public void recordAttackTime()
	{
		timeInCombat = Time.time + COMBAT_TIME;
	}

	public void recordHitTime()
	{
		timeLastHit = Time.time;
	}

	public void recordBlockTime()
	{
		timeLastBlock = Time.time;
	}

	public void recordParryTime()
	{
		timeLastParry = Time.time;
	}

	public void recordCriticalHitTime()
	{
		timeLastCriticalHit = Time.time;
	}

	public void recordInterruptTime()
	{
		timeLastInterrupt = Time.time;
	}

	public bool hasTimeElapsedSinceBlock(float t)
	{
		return Time.time - timeLastBlock > t;
	}

	public bool hasTimeElapsedSinceParry(float t)
	{
		return Time.time - timeLastParry > t;
	}

	public bool hasTimeElapsedSinceCriticalHit(float t)
	{
		return Time.time - timeLastCriticalHit > t;
	}

	public bool hasTimeElapsedSinceInterrupt(float t)
	{
		return Time.time - timeLastInterrupt > t;
	}

	/// <summary>
	/// Whole seconds since the actor was last hit.
	/// </summary>
	public int timeSinceHit()
	{
		return (int)Mathf.Min(Time.time - timeLastHit, 99999f);
	}

	/// <summary>
	/// Reads the outcome of an attack this actor made: a critical hit, or the target's block or
	/// parry, start the reaction windows of talent requirements.
	/// </summary>
	public void recordCombatResult(CombatEvent evt)
	{
		if (evt == null)
		{
			return;
		}
		if (evt.combatResult == CombatEvent.CombatResult.Critical)
		{
			recordCriticalHitTime();
		}
		else if (evt.targetActor != null && evt.combatResult == CombatEvent.CombatResult.Block)
		{
			evt.targetActor.recordBlockTime();
		}
		else if (evt.targetActor != null && evt.combatResult == CombatEvent.CombatResult.Parry)
		{
			evt.targetActor.recordParryTime();
		}
	}

	//-------------------------------------------------------
	// disabling effects

	public bool isFrozen()
	{
		return gameEffectMgr != null && gameEffectMgr.hasEffect(GameEffect.EFFECT_FROZEN);
	}

	public bool isStunned()
	{
		return gameEffectMgr != null && gameEffectMgr.hasEffect(GameEffect.EFFECT_STUN);
	}

	public bool isKnockedDown()
	{
		return gameEffectMgr != null && gameEffectMgr.hasEffect(GameEffect.EFFECT_KNOCKDOWN);
	}

	/// <summary>
	/// A freezing, stunning or knockdown effect stops what the actor was doing.
	/// </summary>
	public void onDisabledByEffect(GameEffect eff)
	{
		moveDir = Vector3.zero;
		isAttacking = false;
		isDodging = false;
		talentActivation = null;
		recordInterruptTime();
		if (gameModel != null)
		{
			gameModel.interruptAttack();
			if (gameModel.animatorGameModel != null && gameModel.animator != null)
			{
				if (eff.isStun())
				{
					gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.Stun, true);
				}
				else if (eff.isKnockdown())
				{
					gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.Knockdown, true);
				}
			}
		}
	}

	//-------------------------------------------------------
	// talents

	public void prepareTalentActivation(TalentLevel tl)
	{
		prepareTalentActivation(tl, null);
	}

	/// <summary>
	/// Starts a talent (or an item's talent when itemId is set): it must be ready, its requirements
	/// met and an enemy target present for enemy talents. Instant talents release at once, the
	/// others after their action, when the costs are paid.
	/// </summary>
	public void prepareTalentActivation(TalentLevel tl, string itemId)
	{
		if (tl == null || isDead || isDisabled() || talentActivation != null)
		{
			return;
		}
		TalentDef def = tl.talentDef;
		if (itemId == null)
		{
			TalentInstance ti = talentMgr.getTalentInstance(def.id);
			if (ti != null && !ti.isReady())
			{
				onGameMessage(def.name + " is not ready.");
				return;
			}
		}
		else
		{
			ItemInstance item = inventory.findItembyId(itemId);
			if (item != null && !item.isReady())
			{
				onGameMessage(item.def.name + " is not ready.");
				return;
			}
		}
		if (def.targetType == TalentDef.TargetType.Enemy && (actorTarget == null || actorTarget.isDead || !isEnemy(actorTarget)))
		{
			onGameMessage("No target.");
			return;
		}
		if (!def.verifyEffectRequirements(this, isPlayer()))
		{
			return;
		}

		TalentActivation ta = new TalentActivation(this, tl);
		ta.itemId = itemId;
		if (gameModel == null || gameModel.animatorGameModel == null)
		{
			if (!def.isInstant())
			{
				return;
			}
		}
		else if (!ta.onPrepare())
		{
			return;
		}
		if (def.targetType == TalentDef.TargetType.Enemy)
		{
			faceTargetPos();
			isCombatReady = true;
			timeInCombat = Time.time + COMBAT_TIME;
		}
		talentActivation = ta;
		timeTalentRelease = Time.time + (def.isInstant() ? 0f : TALENT_ACTION_TIME);
		if (def.isInstant())
		{
			releaseTalentActivation();
		}
	}

	/// <summary>
	/// A hit may disrupt a talent still being prepared: INTERRUPT_CHANCE percent, less a percent for
	/// each point of intellect.
	/// </summary>
	protected void interruptTalentActivation()
	{
		if (talentActivation == null)
		{
			return;
		}
		int chance = INTERRUPT_CHANCE - attMgr.getAttributeValueInt(Attribute.AttributeId.INTELLECT);
		if (Random.Range(0, 100) < chance)
		{
			talentActivation = null;
			recordInterruptTime();
			if (gameModel != null && gameModel.animatorGameModel != null && gameModel.animator != null && gameModel.animatorGameModel.canInterruptState())
			{
				gameModel.animatorGameModel.runInterrupt();
			}
			onGameMessage("Interrupted!");
		}
	}

	public bool isActivatingTalent()
	{
		return talentActivation != null;
	}

	protected void updateTalentActivation()
	{
		if (talentActivation != null && Time.time >= timeTalentRelease)
		{
			releaseTalentActivation();
		}
	}

	/// <summary>
	/// Animation event of a talent's action; also called once TALENT_ACTION_TIME has passed.
	/// </summary>
	public void releaseTalentActivation()
	{
		TalentActivation ta = talentActivation;
		talentActivation = null;
		if (ta == null || isDead)
		{
			return;
		}
		if (!ta.payCosts())
		{
			return;
		}
		ta.onRelease();
		if (ta.itemId == null)
		{
			TalentInstance ti = talentMgr.getTalentInstance(ta.tl.talentDef.id);
			if (ti != null)
			{
				ti.reset();
			}
		}
		else
		{
			ItemInstance item = inventory.findItembyId(ta.itemId);
			if (item != null)
			{
				item.reset();
			}
		}
		if (ta.tl.talentDef.targetType == TalentDef.TargetType.Enemy)
		{
			recordAttackTime();
		}
	}

	//-------------------------------------------------------
	// messages and voice

	/// <summary>
	/// Game messages are shown for the player; other actors have no one to tell.
	/// </summary>
	public void onGameMessage(string msg)
	{
		if (!isPlayer() || !Util.isValid(msg))
		{
			return;
		}
		if (MyGameMgr.getInstance() != null)
		{
			MyGameMgr.getInstance().showMessage(msg);
		}
		else
		{
			Debug.Log(msg);
		}
	}

	/// <summary>
	/// Speaks the voice clip from DialogDef.RESOURCE_BASE and plays the emote; returns the clip's
	/// length in seconds (0 without a clip).
	/// </summary>
	public float onVoiceDialog(string voiceClipName, string emoteGroup)
	{
		if (gameModel != null && gameModel.animator != null && Util.isValid(emoteGroup))
		{
			gameModel.animator.CrossFade(emoteGroup, 0.2f);
		}
		if (!Util.isValid(voiceClipName))
		{
			return 0f;
		}
		AudioClip clip = Resources.Load(DialogDef.RESOURCE_BASE + voiceClipName) as AudioClip;
		if (clip == null)
		{
			return 0f;
		}
		if (voiceSource == null)
		{
			voiceSource = gameObject.AddComponent<AudioSource>();
			voiceSource.playOnAwake = false;
			voiceSource.loop = false;
		}
		voiceSource.Stop();
		voiceSource.clip = clip;
		voiceSource.Play();
		return clip.length;
	}

	public void stopVoiceDialog()
	{
		if (voiceSource != null && voiceSource.isPlaying)
		{
			voiceSource.Stop();
		}
		if (gameModel != null && gameModel.animatorGameModel != null && gameModel.animator != null)
		{
			gameModel.animatorGameModel.resetAnimationState();
		}
	}

	//-------------------------------------------------------
	// save and load

	/// <summary>
	/// Writes the actor's state; the player's attributes and talents are saved by PlayerDataMgr.
	/// </summary>
	protected virtual void saveState(DataTable dt)
	{
		dt.setString(PROP_NAME, name);
		dt.setInt(PROP_LEVEL, level);
		dt.setInt(PROP_XP, xp);
		dt.setInt(PROP_HEALTH, currentHealth);
		dt.setInt(PROP_MANA, currentMana);
		dt.setFloat(PROP_BREATH, currentBreath);
		dt.setString(PROP_CLASS_ID, classId != null ? classId : string.Empty);
		dt.setString(PROP_MODEL_ID, modelId != null ? modelId : string.Empty);
		dt.setString(PROP_DEFAULT_MODEL_ID, defaultModelId != null ? defaultModelId : string.Empty);
		DataStringList groups = new DataStringList();
		groups.AddRange(listTalentGroupIds);
		dt.setDataStringList(PROP_TALENT_GROUPS, groups);
		dt.setInt(PROP_FACTION, (int)primaryFaction);
		dt.setInt(PROP_DEAD, isDead ? 1 : 0);
		dt.setVector3(PROP_POS, myTransform.position);
		dt.setVector3(PROP_ROT, myTransform.rotation.eulerAngles);
		inventory.saveData(dt);
		gameEffectMgr.saveData(PROP_EFFECT_PREFIX, dt);
		if (!isPlayer())
		{
			attMgr.saveData(dt);
			talentMgr.saveData(dt);
		}
		if (gameModel != null)
		{
			gameModel.storeCustomizationData(dt);
		}
	}

	protected virtual void restoreState(DataTable dt)
	{
		string savedName = dt.getString(PROP_NAME, null);
		if (Util.isValid(savedName))
		{
			name = savedName;
		}
		classId = emptyToNull(dt.getString(PROP_CLASS_ID, null));
		defaultModelId = emptyToNull(dt.getString(PROP_DEFAULT_MODEL_ID, null));
		string savedModelId = emptyToNull(dt.getString(PROP_MODEL_ID, null));
		if (savedModelId != null)
		{
			modelId = savedModelId;
		}
		DataStringList groups = dt.getDataStringList(PROP_TALENT_GROUPS);
		listTalentGroupIds.Clear();
		if (groups != null)
		{
			listTalentGroupIds.AddRange(groups);
		}
		primaryFaction = (FactionMgr.FactionId)dt.getInt(PROP_FACTION, (int)primaryFaction);

		if (!isPlayer())
		{
			attMgr.loadData(dt);
			talentMgr.clear();
			talentMgr.loadData(dt);
		}
		level = Mathf.Max(1, dt.getInt(PROP_LEVEL, level));
		xp = dt.getInt(PROP_XP, xp);
		inventory.loadData(dt);
		if (gameModel != null)
		{
			gameModel.restoreCustomizationData(dt);
			gameModel.refreshEquipment();
		}
		updateAttackRange();
		gameEffectMgr.loadData(PROP_EFFECT_PREFIX, dt);

		currentHealth = Mathf.Clamp(dt.getInt(PROP_HEALTH, (int)getMaxHealth()), 0, (int)getMaxHealth());
		currentMana = Mathf.Clamp(dt.getInt(PROP_MANA, (int)getMaxMana()), 0, (int)getMaxMana());
		currentBreath = dt.getFloat(PROP_BREATH, 100f);
		bool dead = dt.getInt(PROP_DEAD, 0) == 1;
		if (dead && !isDead)
		{
			isDead = true;
			currentHealth = 0;
			moveStateBase = MoveState.NONE;
			onRestoredDead();
		}
		else if (!dead && isDead)
		{
			revive();
		}
	}

	/// <summary>
	/// The save says the actor was dead: its corpse is long gone.
	/// </summary>
	protected virtual void onRestoredDead()
	{
		notifyFinishDeadRemove();
	}

	protected static string emptyToNull(string s)
	{
		if (!Util.isValid(s))
		{
			return null;
		}
		return s;
	}
}
