/*
 * Defines the fixed description of an item kind: its type, equip slot, grade, combat numbers,
 * pricing inputs, attached prefabs and materials, attribute effects and talent link. A loader can
 * turn text into enum values with convertItemType and convertItemGrade, then fill the lists and
 * dictionary with the add methods, which create each collection on first use. The classification
 * checks work on the order of ItemType members, and getGoldValue, isLinkable and getCategory build
 * on them. Per-copy state such as quantity and cooldown lives in the ItemInstance objects made by
 * the virtual createItemInstance.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Pairs a prefab name with the mount name it attaches to; addPrefabDef appends these and
/// hasPrefabs reports whether any are used.
/// </summary>
public class PrefabDef
{
	public string prefabName;
	public string mountName;
	
	public PrefabDef(string prefabName, string mountName)
	{
		this.prefabName = prefabName;
		this.mountName = mountName;
	}
}

public class MaterialDef
{
	public string matName;
	public int index;
	
	public MaterialDef(string matName, int index)
	{
		this.matName = matName;
		this.index = index;
	}

	/// <summary>
	/// Returns true only for index -1; any other index, including other negatives, counts as not
	/// set.
	/// </summary>
	public bool isMaterialSet()
	{
		if (index == -1) {
			return true;
		}
		return false;
	}
}

public class ItemDef : DataDef
{
	/// <summary>
	/// isArmor, getCategory and the weapon checks compare by position, so inserting or reordering
	/// members changes which types count as weapons or armor; the reserved entries sit inside those
	/// ranges.
	/// </summary>
	public enum ItemType
	{
		GENERIC,
		
		SIMPLE_WEAPON,
		SHORT_BLADE,
		LONG_BLADE,
		TWO_HANDED_BLADE,
		AXE,
		BLUNT,
		STAFF,
		BOW,
		STAFF_RANGED,
		NATURAL,
		
		WEAPON_RESERVED10,
		
		ARROWS,
		BOLTS,
		
		LIGHT_ARMOR,
		MEDIUM_ARMOR,
		HEAVY_ARMOR,
		ARMOR_RESERVED16,
		SHIELD,
		POISON,
		
		CLOAK,
		RUNE,
		SPELL,
		JEWELRY,
		PLANT,
		STONE,
		KEY,
		GEM,
		BOOK,
		
		FURNITURE,
		FOOD,
		RING,
		
		LAST
	}
	
	public enum ItemCategory
	{
		WEAPON,
		ARMOR,
		OTHER,
		EQUIPPED_ALL,
		EQUIPPED_WEAPONS
	}
	
	public enum ItemGrade
	{
		GRADE0,
		GRADE1,
		GRADE2,
		GRADE3,
		GRADE4,
		GRADE5
	}

	public string id;
	public string name;
	public ItemType type;
	public Inventory.EquipSlot slot;
	public ItemGrade grade;
	public float power = 1;
	public float speed;
	public int stackSize = 1;
	public int charges = -1;
	public float variance = 0.25f;
	public float range = 2.5f;
	public bool twoHanded;
	
	public string iconName;
	public float weight;
	public int myGoldValue;
	
	public string questId;
	public string data;
	
	public int cooldownSeconds = 4;
	
	public GameEventMgr.DamageType damageType;
	
	public List<PrefabDef> prefabDefs;
	public List<MaterialDef> matDefs;
	
	public Dictionary<Attribute.AttributeId,AttEffect> attEffects = new Dictionary<Attribute.AttributeId,AttEffect>();
	
	public string talentId;
	public int talentLevel;
	
	public Attribute.AttributeId attReqId;
	public int attReqValue;
	
	public ItemDef(string defId, string name, ItemDef.ItemType type, ItemDef.ItemGrade grade)
	{
		this.id = defId;
		this.name = name;
		this.type = type;
		this.grade = grade;
	}
	
	static public ItemDef.ItemType convertItemType(string s)
	{
		// Enum.Parse matches the member name case-sensitively, e.g. "BOW", and throws on a name
		// that is not a member.
		return (ItemDef.ItemType)Enum.Parse(typeof(ItemDef.ItemType), s);
	}
	
	static public ItemDef.ItemGrade convertItemGrade(string s)
	{
		// The text is the grade number, so "3" gives GRADE3; int.Parse throws on non-numeric text.
		return (ItemDef.ItemGrade) (int.Parse(s));
	}
	
	
	public Texture getGuiIconTexture()
	{
		if (iconName == null) {
			return null;
		}
		
		return Resources.Load(ItemDefMgr.RESOURCE_BASE_ICONS+iconName) as Texture;
	}
	
	public bool hasPrefabs()
	{
		if (prefabDefs == null) {
			return false;
		}
		
		// HEAD-slot items report no prefabs even when prefabDefs has entries.
		if (slot == Inventory.EquipSlot.HEAD) {
			return false;
		}
		
		return true;
	}
	
	public bool isStackable()
	{
		if (stackSize > 1) {
			return true;
		}
		
		return false;
	}
	
	public bool isWeapon()
	{
		if (isMeleeWeapon()) {
			return true;
		}		
		else if (isRangedWeapon()) {
			return true;
		}		
		
		return false;
	}

	public bool isMeleeWeapon()
	{
		if (type == ItemType.SIMPLE_WEAPON 
			|| type == ItemType.SHORT_BLADE 
			|| type == ItemType.LONG_BLADE 
			|| type == ItemType.TWO_HANDED_BLADE 
			|| type == ItemType.AXE 
			|| type == ItemType.BLUNT 
			|| type == ItemType.STAFF 
			|| type == ItemType.NATURAL) {
			return true;
		}
		
		return false;
	}

	
	public bool isRangedWeapon()
	{
		if (type == ItemType.BOW || type == ItemType.STAFF_RANGED) {
			return true;
		}
		
		return false;
	}
	
	public bool isNatural()
	{
		if (type == ItemType.NATURAL) {
			return true;
		}
		
		return false;
	}
	
	public bool isArmor()
	{
		if (type >= ItemType.LIGHT_ARMOR && type <= ItemType.SHIELD) {
			return true;
		}
		
		return false;
	}
	
	public virtual int getGoldValue()
	{
		// Weapons and armor are priced from power alone and ignore myGoldValue, e.g. power 3 gives
		// 60 as a weapon or 120 as armor; other items use myGoldValue when it is positive.
		if (isWeapon()) {
			return (int)(power*20);
		}
		else if (isArmor()) {
			return (int)(power*40);
		}
		else if (myGoldValue > 0) {
			return myGoldValue;
		}
		
		// Remaining items scale inversely with weight: food with power 5 and weight 0.5 gives
		// 5*(10/0.5)=100, any other type with power 2 and weight 1 gives 20*10=200; furniture
		// instead uses weight*50, so weight 4 gives 200.
		float f = 0;
		
		if (type == ItemType.FURNITURE) {
			return (int)(weight*50);
		}
		else if (type == ItemType.FOOD) {
			f = power;
		}
		else {
			f = 10*power;
		}
		
		// based on power and weight
		return (int)(f*(10/weight));
	}
	
	public bool isLinkable()
	{
		// Weapons are always linkable, poisons and runes never, and anything else only when it
		// names an activation talent.
		if (isWeapon()) {
			return true;
		}
		else if (type == ItemType.POISON) {
			return false;
		}
		else if (type == ItemType.RUNE) {
			return false;
		}
		else if (hasTalentActivation()) {
			return true;
		}
		
		return false;
	}
	
	// quest items are not destroyable via drop
	public bool isDestroyable()
	{
		if (questId == null) {
			return true;
		}
		
		// if quest is finished or not started, destroy item
		if (!PlayerDataMgr.instance.questMgr.isStarted(questId)) {
			return true;
		}
		else if (PlayerDataMgr.instance.questMgr.isComplete(questId)) {
			return true;
		}

		return false;
	}
	
	public virtual ItemInstance createItemInstance()
	{
		return new ItemInstance(this);
	}
	
	public ItemCategory getCategory()
	{
		// The weapon range also takes in WEAPON_RESERVED10, ARROWS and BOLTS, so ammunition counts
		// as WEAPON here although isWeapon returns false for it.
		if (type >= ItemType.SIMPLE_WEAPON && type <= ItemType.BOLTS) {
			return ItemCategory.WEAPON;
		}
		else if (type >= ItemType.LIGHT_ARMOR && type <= ItemType.SHIELD) {
			return ItemCategory.ARMOR;
		}
		
		return ItemCategory.OTHER;
	}
	
	public void addPrefabDef(string prefabName, string mountName)
	{
		if (prefabDefs == null) {
			prefabDefs = new List<PrefabDef>();
		}
		
		prefabDefs.Add(new PrefabDef(prefabName, mountName));
	}
	
	public void addAttributEffect(Attribute.AttributeId attId, float amount)
	{
		if (attEffects == null) {
			attEffects = new Dictionary<Attribute.AttributeId, AttEffect>();
		}
		
		AttEffect ae = new AttEffect(attId, amount);
		// Dictionary.Add throws ArgumentException if the attribute already has an effect, so each
		// attribute can be added only once per definition.
		attEffects.Add(attId, ae);
	}
	
	public void addMaterialDef(string matName, int index)
	{
		if (matDefs == null) {
			matDefs = new List<MaterialDef>();
		}
		
		matDefs.Add(new MaterialDef(matName, index));
	}
	
	public bool hasTalentActivation()
	{
		if (Util.isValid(talentId)) {
			return true;
		}
		
		return false;
	}
}
