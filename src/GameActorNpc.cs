using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A computer-run actor: set up from its NpcDef (level, attributes, loot), driven by its
/// ActorStateMgr, and able to leave the world for good.
/// </summary>
public class GameActorNpc : GameActor
{
	public static string PROP_REMOVED = "Npc.removed";

	/// <summary>
	/// Every NPC in the world.
	/// </summary>
	public static List<GameActorNpc> listAllNpc = new List<GameActorNpc>();

	/// <summary>
	/// Id of the NpcDef; the object's name is tried when empty.
	/// </summary>
	public string npcId;
	public bool merchant;
	/// <summary>
	/// Keeps the level given in the inspector instead of rolling one from the NpcDef.
	/// </summary>
	public bool fixedLevel;

	protected NpcDef npcDef;
	protected string npcDefId;		// id of the last lookup, so a missing def is looked up once
	protected Vector3 posStart;
	protected bool isRemoved;
	protected bool isInitialized;

	protected override void Awake()
	{
		posStart = transform.position;
		base.Awake();
		listAllNpc.RemoveAll(n => n == null);
		if (!listAllNpc.Contains(this))
		{
			listAllNpc.Add(this);
		}
	}

	protected override void OnDestroy()
	{
		listAllNpc.Remove(this);
		base.OnDestroy();
	}

	/// <summary>
	/// The id keeps the start position, so NPCs of the same name in a scene keep their own tables.
	/// </summary>
	public override string generateID()
	{
		return ID_PREFIX + Application.loadedLevelName + "_" + gameObject.name + "_" + posStart.ToString("F1");
	}

	public NpcDef getNpcDef()
	{
		if (npcDef == null && npcDefId != getNpcDefId())
		{
			npcDefId = getNpcDefId();
			npcDef = NpcDefMgr.getNpcDef(npcDefId);
		}
		return npcDef;
	}

	protected string getNpcDefId()
	{
		return Util.isValid(npcId) ? npcId : gameObject.name;
	}

	public bool isMerchant()
	{
		return merchant;
	}

	/// <summary>
	/// The player tapped this NPC (SwipeLook.MSG_ACTIVATE): out of combat it greets him, which
	/// opens its dialog when it has one.
	/// </summary>
	public void onActivate()
	{
		ActorStateMgr mgr = getStateMgr();
		if (mgr == null || isDead || isInCombat() || CutScene.cutSceneIsRunning)
		{
			return;
		}
		mgr.readyState(ActorState.StateId.GREET);
	}

	public override void onGameInit(InitLevel initLevel)
	{
		if (initLevel == InitLevel.ZERO)
		{
			initFaction();
			initFromNpcDef();
		}
		base.onGameInit(initLevel);
	}

	/// <summary>
	/// Without a faction set, the kind of AI decides: enemies, animals and guardians are ENEMY,
	/// allies and pets side with the PLAYER, others stay neutral.
	/// </summary>
	protected void initFaction()
	{
		if (primaryFaction != FactionMgr.FactionId.NONE)
		{
			return;
		}
		ActorStateMgr mgr = getStateMgr();
		if (mgr is ActorMeleeEnemyStateMgr || mgr is ActorRangedEnemyStateMgr || mgr is ActorAnimalStateMgr || mgr is ActorThalosStateMgr)
		{
			primaryFaction = FactionMgr.FactionId.ENEMY;
		}
		else if (mgr is ActorAllyStateMgr || mgr is ActorPetStateMgr)
		{
			primaryFaction = FactionMgr.FactionId.PLAYER;
		}
	}

	/// <summary>
	/// Level from the NpcDef (following the player's level by autoLevelFactor, within min and max),
	/// its attributes and its loot.
	/// </summary>
	protected void initFromNpcDef()
	{
		if (isInitialized)
		{
			return;
		}
		isInitialized = true;
		NpcDef def = getNpcDef();
		if (def == null)
		{
			return;
		}
		if (!fixedLevel && def.maxLevel > 0)
		{
			int minLevel = Mathf.Max(1, def.minLevel);
			int maxLevel = Mathf.Max(minLevel, def.maxLevel);
			int newLevel = Random.Range(minLevel, maxLevel + 1);
			if (def.autoLevelFactor > 0f && PlayerDataMgr.instance != null && PlayerDataMgr.instance.mainActor != null)
			{
				newLevel = Mathf.Clamp((int)(PlayerDataMgr.instance.mainActor.level * def.autoLevelFactor), minLevel, maxLevel);
			}
			setLevel(newLevel);
		}
		foreach (AttConfig attConfig in def.listAttConfig)
		{
			attMgr.setAttribute(attConfig.attId, attConfig.val);
		}
		if (Util.isValid(def.lootId))
		{
			LootDef lootDef = LootDefMgr.getLootDef(def.lootId);
			if (lootDef != null)
			{
				lootDef.fillInventory(inventory);
			}
		}
		currentHealth = (int)getMaxHealth();
		currentMana = (int)getMaxMana();
	}

	/// <summary>
	/// Equips the strongest bow carried when none is equipped.
	/// </summary>
	public void equipRanged()
	{
		if (hasBowEquipped())
		{
			return;
		}
		ItemInstance best = null;
		foreach (ItemInstance ii in inventory.getAllItems())
		{
			if (ii.def.isRangedWeapon() && (best == null || ii.def.power > best.def.power))
			{
				best = ii;
			}
		}
		if (best != null)
		{
			equipItem(best);
		}
	}

	/// <summary>
	/// Stops the NPC before it leaves the world: no AI, no target, no movement.
	/// </summary>
	public void preRemoveFromWorld()
	{
		ActorStateMgr mgr = getStateMgr();
		if (mgr != null)
		{
			mgr.StopAllCoroutines();
			mgr.enabled = false;
		}
		ActorController actorController = GetComponent<ActorController>();
		if (actorController != null)
		{
			actorController.enabled = false;
		}
		actorTarget = null;
		isAttacking = false;
		moveDir = Vector3.zero;
		stopVoiceDialog();
		foreach (GameActor actor in listAllActors.ToArray())
		{
			if (actor != null && actor.actorTarget == this)
			{
				actor.actorTarget = null;
			}
		}
	}

	/// <summary>
	/// The NPC leaves the world for good; the save remembers it.
	/// </summary>
	public void removeFromWorld()
	{
		isRemoved = true;
		if (GameDataMgr.dataMgr != null)
		{
			getDataTable().setInt(PROP_REMOVED, 1);
		}
		gameEffectMgr.clear();
		listAllNpc.Remove(this);
		gameObject.SetActive(false);
	}

	public void onRemove()
	{
		preRemoveFromWorld();
		removeFromWorld();
	}

	public override void notifyFinishDeadRemove()
	{
		preRemoveFromWorld();
		base.notifyFinishDeadRemove();
	}

	protected override void onRestoredDead()
	{
		preRemoveFromWorld();
		base.onRestoredDead();
	}

	protected override void saveState(DataTable dt)
	{
		base.saveState(dt);
		dt.setInt(PROP_REMOVED, isRemoved ? 1 : 0);
	}

	protected override void restoreState(DataTable dt)
	{
		isInitialized = true;
		base.restoreState(dt);
		if (dt.getInt(PROP_REMOVED, 0) == 1)
		{
			onRemove();
			return;
		}
		if (!isDead)
		{
			myTransform.position = dt.getVector3(PROP_POS);
			myTransform.rotation = Quaternion.Euler(dt.getVector3(PROP_ROT));
		}
	}
}
