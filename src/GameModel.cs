using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The visible model of a GameActor: its mount points, the models of the equipped items (sheathed
/// on the back or in hand), its animator, the customization prefabs and head mesh of a player
/// model, its combat sounds, and the timing of the attacks of the weapon in hand.
/// </summary>
public class GameModel : MonoBehaviour
{
	public enum MountPointID
	{
		Root,
		Head,
		Primary,
		Secondary,
		Special,
		Back
	}

	public static string RESOURCE_BASE = "models/";
	public static string RESOURCE_BASE_CUSTOMIZE = "modelsCustomize/";
	public static string RESOURCE_PROJECTILE = "Prefabs/Arrow";
	public static string ANIM_GROUP_EMOTE_DEFAULT = "TalkIdle";

	public static string PROP_CUSTOMIZE_COUNT = "CustomizeCount";

	/// <summary>
	/// Seconds to draw or sheathe the weapons when no animation event does it first.
	/// </summary>
	public static float TIME_DRAW_WEAPON = 0.5f;
	/// <summary>
	/// Part of the attack interval before the swing is released.
	/// </summary>
	public static float ATTACK_RELEASE_FACTOR = 0.4f;
	public static float DEFAULT_ATTACK_INTERVAL = 1.2f;

	public Transform tMountHead;
	public Transform tMountPrimary;
	public Transform tMountSecondary;
	public Transform tMountSpecial;
	public Transform tMountBack;

	public SoundPoolCombatSource.PoolId combatSourcePoolId = SoundPoolCombatSource.PoolId.HUMANMALE;
	public SoundPoolCombatTarget.PoolId combatTargetPoolId = SoundPoolCombatTarget.PoolId.FLESH;

	public Animator animator;
	public AnimatorGameModel animatorGameModel;

	/// <summary>
	/// False for models whose weapons are always in hand (creatures with natural weapons).
	/// </summary>
	public bool canSheathWeapons = true;
	public bool weaponInHand;

	public List<GameModelPrefabCustomization> listPrefabCustomize = new List<GameModelPrefabCustomization>();

	protected GameActor actor;
	protected Dictionary<MountPointID, Transform> dictMountPoint = new Dictionary<MountPointID, Transform>();
	protected Dictionary<ItemInstance, List<ItemMeshInfo>> dictItemMesh = new Dictionary<ItemInstance, List<ItemMeshInfo>>();
	protected List<ItemInstance> listEquippedShown = new List<ItemInstance>();

	protected float timeDrawStart = -1f;
	protected bool attackInProgress;
	protected bool attackReleased = true;
	protected float timeAttackRelease;
	protected float timeNextAttack;
	protected CombatEvent currentCombatEvent;
	protected ItemModel attackItemModel;

	void Awake()
	{
		if (animator == null)
		{
			animator = GetComponent<Animator>();
		}
		if (animator == null)
		{
			animator = GetComponentInChildren<Animator>();
		}
		if (animatorGameModel == null)
		{
			animatorGameModel = GetComponent<AnimatorGameModel>();
		}
		if (animatorGameModel == null)
		{
			animatorGameModel = GetComponentInChildren<AnimatorGameModel>();
		}
		// The actor's code always reaches the animator through here, so a model has both.
		if (animator == null)
		{
			animator = gameObject.AddComponent<Animator>();
		}
		if (animatorGameModel == null)
		{
			animatorGameModel = gameObject.AddComponent<AnimatorHumanoid>();
		}
	}

	void Start()
	{
		if (actor == null)
		{
			setActor(transform.root.GetComponent<GameActor>());
		}
	}

	public void setActor(GameActor actor)
	{
		this.actor = actor;
	}

	//-------------------------------------------------------
	// mount points

	public Transform getMountPoint(MountPointID mountPointId)
	{
		Transform t = null;
		switch (mountPointId)
		{
			case MountPointID.Head: t = tMountHead; break;
			case MountPointID.Primary: t = tMountPrimary; break;
			case MountPointID.Secondary: t = tMountSecondary; break;
			case MountPointID.Special: t = tMountSpecial; break;
			case MountPointID.Back: t = tMountBack; break;
			case MountPointID.Root: return transform;
		}
		if (t != null)
		{
			return t;
		}

		// Unassigned mount points are looked up once among the children by name ("Head" or
		// "MountHead"); a model without one gets an empty child at the usual place on a body.
		if (!dictMountPoint.TryGetValue(mountPointId, out t) || t == null)
		{
			t = findChild(transform, mountPointId.ToString());
			if (t == null)
			{
				t = findChild(transform, "Mount" + mountPointId.ToString());
			}
			if (t == null)
			{
				GameObject obj = new GameObject(mountPointId.ToString());
				t = obj.transform;
				t.parent = transform;
				t.localPosition = getDefaultMountPos(mountPointId);
				t.localRotation = Quaternion.identity;
			}
			dictMountPoint[mountPointId] = t;
		}
		return t;
	}

	protected static Vector3 getDefaultMountPos(MountPointID mountPointId)
	{
		switch (mountPointId)
		{
			case MountPointID.Head: return new Vector3(0f, 1.6f, 0f);
			case MountPointID.Primary: return new Vector3(0.3f, 1f, 0.2f);
			case MountPointID.Secondary: return new Vector3(-0.3f, 1f, 0.2f);
			case MountPointID.Special: return new Vector3(0f, 1f, 0.3f);
			case MountPointID.Back: return new Vector3(0f, 1.3f, -0.2f);
		}
		return Vector3.zero;
	}

	protected Transform findChild(Transform parent, string childName)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == childName)
			{
				return child;
			}
			Transform found = findChild(child, childName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public void attach(GameObject obj, MountPointID mountPointId)
	{
		if (obj == null)
		{
			return;
		}
		Transform t = obj.transform;
		t.parent = getMountPoint(mountPointId);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
	}

	public static MountPointID convertMountPointID(string s, MountPointID defaultId)
	{
		if (!Util.isValid(s))
		{
			return defaultId;
		}
		foreach (MountPointID id in System.Enum.GetValues(typeof(MountPointID)))
		{
			if (string.Compare(id.ToString(), s, true) == 0)
			{
				return id;
			}
		}
		return defaultId;
	}

	//-------------------------------------------------------
	// equipment

	/// <summary>
	/// Rebuilds the item models when the actor's equipped items differ from those shown.
	/// </summary>
	public void refreshEquipment()
	{
		if (actor == null || actor.inventory == null)
		{
			return;
		}
		List<ItemInstance> listEquipped = actor.getEquippedItems();
		bool changed = listEquipped.Count != listEquippedShown.Count;
		if (!changed)
		{
			foreach (ItemInstance ii in listEquipped)
			{
				if (!listEquippedShown.Contains(ii))
				{
					changed = true;
					break;
				}
			}
		}
		if (!changed)
		{
			return;
		}

		// A weapon change mid-swing ends that swing.
		interruptAttack();

		foreach (ItemInstance ii in listEquippedShown)
		{
			if (!listEquipped.Contains(ii))
			{
				removeItemMeshes(ii);
			}
		}
		foreach (ItemInstance ii in listEquipped)
		{
			if (!dictItemMesh.ContainsKey(ii))
			{
				createItemMeshes(ii);
			}
		}
		listEquippedShown.Clear();
		listEquippedShown.AddRange(listEquipped);

		if (!actor.hasWeaponEquipped())
		{
			weaponInHand = false;
		}
		else if (!canSheathWeapons)
		{
			weaponInHand = true;
		}
		updateItemMounts();
	}

	protected void createItemMeshes(ItemInstance ii)
	{
		List<ItemMeshInfo> list = new List<ItemMeshInfo>();
		dictItemMesh[ii] = list;
		if (ii.def.prefabDefs == null)
		{
			return;
		}
		foreach (PrefabDef pd in ii.def.prefabDefs)
		{
			GameObject prefab = Resources.Load(ItemDefMgr.RESOURCE_BASE_EQUIP + pd.prefabName) as GameObject;
			if (prefab == null)
			{
				continue;
			}
			GameObject obj = Instantiate(prefab) as GameObject;
			obj.name = pd.prefabName;
			ItemMeshInfo info = new ItemMeshInfo(pd.prefabName, obj, convertMountPointID(pd.mountName, MountPointID.Root));
			if (info.itemModel != null)
			{
				info.itemModel.itemInstance = ii;
			}
			list.Add(info);
			attach(obj, info.mountPoint);
		}
	}

	protected void removeItemMeshes(ItemInstance ii)
	{
		List<ItemMeshInfo> list;
		if (dictItemMesh.TryGetValue(ii, out list))
		{
			foreach (ItemMeshInfo info in list)
			{
				info.destroy();
			}
			dictItemMesh.Remove(ii);
		}
	}

	/// <summary>
	/// Weapons hang on the back while sheathed; in hand the first goes to Primary, a second weapon or
	/// a shield to Secondary. Other items stay on the mount their definition names.
	/// </summary>
	protected void updateItemMounts()
	{
		bool primaryUsed = false;
		foreach (KeyValuePair<ItemInstance, List<ItemMeshInfo>> entry in dictItemMesh)
		{
			ItemDef def = entry.Key.def;
			bool isHeld = def.isWeapon() || def.type == ItemDef.ItemType.SHIELD;
			if (!isHeld)
			{
				continue;
			}
			MountPointID mount;
			if (!weaponInHand && canSheathWeapons)
			{
				mount = MountPointID.Back;
			}
			else if (def.isWeapon() && !primaryUsed && def.type != ItemDef.ItemType.SHIELD)
			{
				mount = MountPointID.Primary;
				primaryUsed = true;
			}
			else
			{
				mount = MountPointID.Secondary;
			}
			foreach (ItemMeshInfo info in entry.Value)
			{
				info.mountPoint = mount;
				attach(info.obj, mount);
			}
		}
	}

	/// <summary>
	/// The weapon used for attacks: a bow if one is equipped, else the first melee weapon.
	/// </summary>
	public ItemInstance getWeaponInHand()
	{
		if (actor == null || actor.inventory == null)
		{
			return null;
		}
		ItemInstance melee = null;
		foreach (ItemInstance ii in actor.getEquippedItems())
		{
			if (ii.def.isRangedWeapon())
			{
				return ii;
			}
			if (melee == null && ii.def.isMeleeWeapon())
			{
				melee = ii;
			}
		}
		return melee;
	}

	public ItemModel getItemModel(ItemInstance ii)
	{
		List<ItemMeshInfo> list;
		if (ii != null && dictItemMesh.TryGetValue(ii, out list))
		{
			foreach (ItemMeshInfo info in list)
			{
				if (info.itemModel != null)
				{
					return info.itemModel;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Animation event of the draw animation; also called once TIME_DRAW_WEAPON has passed.
	/// </summary>
	public void onWeaponDrawn()
	{
		timeDrawStart = -1f;
		if (actor != null && actor.hasWeaponEquipped())
		{
			weaponInHand = true;
			updateItemMounts();
		}
	}

	/// <summary>
	/// Animation event of the sheathe animation; also called once TIME_DRAW_WEAPON has passed.
	/// </summary>
	public void onWeaponSheathed()
	{
		timeDrawStart = -1f;
		interruptAttack();
		weaponInHand = false;
		updateItemMounts();
	}

	protected void updateWeaponInHand()
	{
		if (!canSheathWeapons)
		{
			weaponInHand = actor.hasWeaponEquipped();
			return;
		}
		bool wantInHand = actor.isCombatReady && !actor.isDead && !actor.isSwimming && !actor.isClimbing && actor.hasWeaponEquipped();
		if (wantInHand == weaponInHand)
		{
			timeDrawStart = -1f;
			return;
		}
		if (timeDrawStart < 0f)
		{
			timeDrawStart = Time.time;
		}
		else if (Time.time - timeDrawStart >= TIME_DRAW_WEAPON)
		{
			if (wantInHand)
			{
				onWeaponDrawn();
			}
			else
			{
				onWeaponSheathed();
			}
		}
	}

	//-------------------------------------------------------
	// attacks

	void Update()
	{
		if (actor == null)
		{
			return;
		}
		if (MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY)
		{
			return;
		}
		refreshEquipment();
		updateWeaponInHand();
		updateAttack();
	}

	/// <summary>
	/// While the actor attacks with a weapon in hand, one swing starts every attack interval and is
	/// released ATTACK_RELEASE_FACTOR of the interval later. A fishing pole stays cast until the
	/// actor stops attacking.
	/// </summary>
	protected void updateAttack()
	{
		if (actor.isDead || actor.isStunned() || actor.isKnockedDown() || actor.isFrozen())
		{
			interruptAttack();
			return;
		}
		bool holdAttack = actor.hasFishingPoleEquipped();
		if (attackInProgress)
		{
			if (holdAttack)
			{
				if (!actor.isAttacking)
				{
					releaseAttack();
				}
			}
			else if (Time.time >= timeAttackRelease)
			{
				releaseAttack();
			}
			return;
		}
		if (actor.isAttacking && weaponInHand && Time.time >= timeNextAttack && !actor.isActivatingTalent())
		{
			startAttack();
		}
	}

	protected float getAttackInterval()
	{
		ItemInstance weapon = getWeaponInHand();
		float interval = DEFAULT_ATTACK_INTERVAL;
		if (weapon != null && weapon.def.speed > 0f)
		{
			interval = weapon.def.speed;
		}
		if (animator != null && animator.speed > 0f)
		{
			interval /= animator.speed;
		}
		return interval;
	}

	protected void startAttack()
	{
		ItemInstance weapon = getWeaponInHand();
		currentCombatEvent = new CombatEvent(actor, actor.actorTarget, weapon);
		attackInProgress = true;
		attackReleased = false;
		timeAttackRelease = Time.time + getAttackInterval() * ATTACK_RELEASE_FACTOR;
		actor.recordAttackTime();
		if (!actor.hasFishingPoleEquipped())
		{
			playSound(SoundPoolCombatSource.EventId.ATTACK);
		}
		attackItemModel = getItemModel(weapon);
		if (attackItemModel != null)
		{
			attackItemModel.onAttackStart(currentCombatEvent);
		}
	}

	protected void releaseAttack()
	{
		attackInProgress = false;
		attackReleased = true;
		timeNextAttack = Time.time + getAttackInterval() * (1f - ATTACK_RELEASE_FACTOR);
		CombatEvent evt = currentCombatEvent;
		currentCombatEvent = null;
		if (attackItemModel != null)
		{
			attackItemModel.onAttackRelease();
			attackItemModel = null;
		}
		if (evt == null || actor.hasFishingPoleEquipped())
		{
			return;
		}

		// The target is the one at release time, so a swing follows a target picked mid-swing.
		GameActor target = actor.actorTarget;
		if (target == null || target.isDead || !actor.isEnemy(target))
		{
			return;
		}
		evt.targetActor = target;
		float range = actor.maxAttackRange;
		if (target.getCharacterController() != null)
		{
			range += target.getCharacterController().radius;
		}
		if (actor.getDistance(target) > range)
		{
			return;
		}
		if (evt.isRanged)
		{
			if (!actor.isInViewWithRaycast(target, range))
			{
				return;
			}
			// the arrow flies from the shoulder and hits whoever its flight meets
			ItemProjectile projectile = ObjectPoolMgr.instance.retrieveStandaloneObject(RESOURCE_PROJECTILE, actor.myTransform.position + Vector3.up * 1.5f, Quaternion.identity).GetComponent<ItemProjectile>();
			projectile.configure(evt);
			projectile.onFire(target.getCharacterController().bounds.center);
			return;
		}
		else if (!actor.isPositionInView(target.myTransform.position, 0.5f))
		{
			return;
		}
		GameEventMgr.onAttackHit(evt, target);
		actor.recordCombatResult(evt);
	}

	/// <summary>
	/// Ends a swing before its release, e.g. when the actor is hit, stunned or changes weapons.
	/// </summary>
	public void interruptAttack()
	{
		if (!attackInProgress)
		{
			return;
		}
		attackInProgress = false;
		attackReleased = true;
		currentCombatEvent = null;
		if (attackItemModel != null)
		{
			attackItemModel.onInterrupt();
			attackItemModel = null;
		}
		if (actor != null)
		{
			actor.recordInterruptTime();
		}
	}

	public bool isAttackReleased()
	{
		return attackReleased;
	}

	//-------------------------------------------------------
	// sounds and feedback

	public void playSound(SoundPoolCombatSource.EventId eventId)
	{
		if (SoundPoolMgr.instance == null)
		{
			return;
		}
		SoundPoolCombatSource pool = SoundPoolMgr.instance.getSoundPoolCombatSource(combatSourcePoolId);
		if (pool != null)
		{
			pool.playPoolClip(gameObject, eventId);
		}
	}

	public void playSound(SoundPoolCombatTarget.EventId eventId)
	{
		if (SoundPoolMgr.instance == null)
		{
			return;
		}
		SoundPoolCombatTarget pool = SoundPoolMgr.instance.getSoundPoolCombatTarget(combatTargetPoolId);
		if (pool != null)
		{
			pool.playPoolClip(gameObject, eventId);
		}
	}

	/// <summary>
	/// Landing after a fall: an exertion sound and the animation back to its resting state.
	/// </summary>
	public void onLanded()
	{
		playSound(SoundPoolCombatSource.EventId.EXERT);
		if (animatorGameModel != null && animator != null)
		{
			animatorGameModel.resetAnimationState();
		}
	}

	//-------------------------------------------------------
	// customization

	public void setCustomizationPrefab(int index, int option)
	{
		if (index < 0 || index >= listPrefabCustomize.Count)
		{
			return;
		}
		GameModelPrefabCustomization info = listPrefabCustomize[index];
		info.clear();
		if (info.prefabNames == null || option < 0 || option >= info.prefabNames.Length)
		{
			// -1 (or an option out of range) shows nothing.
			info.currentOption = -1;
			return;
		}
		info.currentOption = option;
		if (!Util.isValid(info.prefabNames[option]))
		{
			return;
		}
		GameObject prefab = Resources.Load(RESOURCE_BASE_CUSTOMIZE + info.prefabNames[option]) as GameObject;
		if (prefab == null)
		{
			return;
		}
		GameObject obj = Instantiate(prefab) as GameObject;
		obj.name = info.prefabNames[option];
		attach(obj, info.mountPoint);
		info.addCurrent(obj);
	}

	public void setCustomizationPrefabColor(int index, Color c)
	{
		if (index < 0 || index >= listPrefabCustomize.Count)
		{
			return;
		}
		listPrefabCustomize[index].setColor(c);
	}

	public MeshModMgr getCustomHeadMeshModMgr()
	{
		Transform tHead = getMountPoint(MountPointID.Head);
		MeshModMgr mgr = tHead.GetComponentInChildren<MeshModMgr>();
		if (mgr == null)
		{
			mgr = GetComponentInChildren<MeshModMgr>();
		}
		return mgr;
	}

	public Renderer getSkinnedMeshRenderer()
	{
		Renderer r = GetComponentInChildren<Renderer>();
		if (r == null)
		{
			r = gameObject.AddComponent<MeshRenderer>();
		}
		return r;
	}

	protected string getCustomizeDataId(int index, string suffix)
	{
		return "Customize." + index + "." + suffix;
	}

	/// <summary>
	/// Writes the chosen prefab option and colour of each customization slot, and the head mesh
	/// modifiers.
	/// </summary>
	public void storeCustomizationData(DataTable dt)
	{
		dt.setInt(PROP_CUSTOMIZE_COUNT, listPrefabCustomize.Count);
		for (int i = 0; i < listPrefabCustomize.Count; i++)
		{
			GameModelPrefabCustomization info = listPrefabCustomize[i];
			dt.setInt(getCustomizeDataId(i, "option"), info.currentOption);
			dt.setFloat(getCustomizeDataId(i, "r"), info.color.r);
			dt.setFloat(getCustomizeDataId(i, "g"), info.color.g);
			dt.setFloat(getCustomizeDataId(i, "b"), info.color.b);
			dt.setFloat(getCustomizeDataId(i, "a"), info.color.a);
		}
		MeshModMgr mgr = getCustomHeadMeshModMgr();
		if (mgr != null)
		{
			mgr.saveData(dt);
		}
	}

	public void restoreCustomizationData(DataTable dt)
	{
		int count = Mathf.Min(dt.getInt(PROP_CUSTOMIZE_COUNT, 0), listPrefabCustomize.Count);
		for (int i = 0; i < count; i++)
		{
			setCustomizationPrefab(i, dt.getInt(getCustomizeDataId(i, "option"), -1));
			Color c = new Color(dt.getFloat(getCustomizeDataId(i, "r")), dt.getFloat(getCustomizeDataId(i, "g")),
				dt.getFloat(getCustomizeDataId(i, "b")), dt.getFloat(getCustomizeDataId(i, "a")));
			setCustomizationPrefabColor(i, c);
		}
		MeshModMgr mgr = getCustomHeadMeshModMgr();
		if (mgr != null && dt.getInt(MeshModMgr.PROP_MESH_MODIFIER_COUNT, 0) > 0)
		{
			mgr.loadData(dt);
		}
	}
}
