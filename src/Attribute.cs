/*
 * Describes character attributes at two levels: a static table of display info per attribute id,
 * and per instance a base value that a list of modifiers can adjust. AttInfo is the record for a
 * name, a description and whether the value shows as a percentage. getValue resets one reusable
 * modifier info to the base value and passes it through each modifier in turn, and the final value
 * is its result. The other members read or change only the base value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AttInfo
{
	public string name;
	public string desc;
	public bool isPercentage;
	
	/// <summary>
	/// This form leaves isPercentage false, so AttEffect prints no "%" for the attribute.
	/// </summary>
	public AttInfo(string name, string desc)
	{
		this.name = name;
		this.desc = desc;
		this.isPercentage = false;
	}
	
	public AttInfo(string name, string desc, bool isPercentage)
	{
		this.name = name;
		this.desc = desc;
		this.isPercentage = isPercentage;
	}
}

public class Attribute
{
	/// <summary>
	/// AttributeMgr saves these ids as ints and casts them back on load, so inserting or reordering
	/// members changes which attribute a saved number loads as.
	/// </summary>
	public enum AttributeId
	{
		STRENGTH,
		AGILITY,
		ENDURANCE,
		INTELLECT,
		SPIRIT,
		
		MAX_HEALTH_BONUS,
		MAX_MANA_BONUS,
		HEALTH_REGEN_BONUS,
		MANA_REGEN_BONUS,
		
		PARRY_CHANCE,
		BLOCK_CHANCE,
		CRITICAL_CHANCE,
		
		SINGLE_DAMAGE_BONUS,
		DUAL_DAMAGE_BONUS,
		TWO_HANDED_DAMAGE_BONUS,
		BOW_DAMAGE_BONUS,
		STAFF_DAMAGE_BONUS,
		
		BLEED_BONUS,
		FIRE_BONUS,
		ICE_BONUS,
		NATURE_BONUS,
		WRATH_BONUS,
		POISON_BONUS,
		ENCHANTMENT_BONUS,
		
		RESIST_FALL,
		RESIST_FIRE,
		RESIST_ICE,
		RESIST_NATURE,
		RESIST_WRATH,
		RESIST_POISON,
		RESIST_ENCHANTMENT,
		
		ALCHEMY,
		SMITHING,
		TAILORING,
		COOKING,
		
		MANA_EFFICIENCY_BONUS,
		MOVE_SPEED_BONUS,
		
		GOLD_BONUS,
		XP_BONUS,
		
		NATURAL_ARMOR,
		
		RESERVED2,
		RESERVED3,
		RESERVED4,
		RESERVED5,
		LAST
	}
	
	/// <summary>
	/// The static constructor fills this table, and AttEffect.ToString indexes it directly.
	/// </summary>
	public static Dictionary<AttributeId,AttInfo> attInfo;
	
	/// <summary>
	/// Only some ids get display info; the bleed bonus, natural armor and the reserved ids have no
	/// entry, and lookups for them throw.
	/// </summary>
	static Attribute()
	{
		attInfo = new Dictionary<AttributeId, AttInfo>();
		
		attInfo.Add(AttributeId.STRENGTH,	  	new AttInfo("Strength", "Strength increases your melee damage."));
		attInfo.Add(AttributeId.AGILITY,	  	new AttInfo("Agility", "Agility increases your ranged weapon damage and your chance to land a critical hit."));
		attInfo.Add(AttributeId.ENDURANCE,	  	new AttInfo("Endurance", "Endurance increases your maximum health."));
		attInfo.Add(AttributeId.INTELLECT,	  	new AttInfo("Intellect", "Intellect increases your spell damage and reduces the chance of an attack disrupting your spells."));
		attInfo.Add(AttributeId.SPIRIT,		  	new AttInfo("Spirit", "Spirit increaes your maximum energy."));

		attInfo.Add(AttributeId.MAX_HEALTH_BONUS,  	    	new AttInfo("MaxHealthBonus", "Max Health Bonus"));
		attInfo.Add(AttributeId.MAX_MANA_BONUS, 	  	new AttInfo("MaxManaBonus", "Max Energy Bonus"));
		
		attInfo.Add(AttributeId.PARRY_CHANCE,	  	new AttInfo("Parry", "Parry", true));
		attInfo.Add(AttributeId.BLOCK_CHANCE,	  	new AttInfo("Block", "Block", true));
		attInfo.Add(AttributeId.CRITICAL_CHANCE,	  	new AttInfo("Critical", "Critical", true));
		
		attInfo.Add(AttributeId.SINGLE_DAMAGE_BONUS, 	new AttInfo("Single Damage Bonus", "Single Damage Bonus", true));
		attInfo.Add(AttributeId.DUAL_DAMAGE_BONUS,	 			new AttInfo("Dual Damage Bonus", "Dual Damage Bonus", true));
		attInfo.Add(AttributeId.TWO_HANDED_DAMAGE_BONUS,  new AttInfo("Two-Handed Damage Bonus", "Two-Handed Damage Bonus", true));
		attInfo.Add(AttributeId.BOW_DAMAGE_BONUS, 				new AttInfo("Bow Damage Bonus", "Bow Damage Bonus", true));
		attInfo.Add(AttributeId.STAFF_DAMAGE_BONUS, 			new AttInfo("Staff Damage Bonus", "S Damage Bonus", true));
		
		attInfo.Add(AttributeId.MANA_EFFICIENCY_BONUS, new AttInfo("Mana Efficiency Bonus", "Energy Efficiency Bonus", true));
		attInfo.Add(AttributeId.MOVE_SPEED_BONUS, 			 new AttInfo("Move Speed", "Move Speed", true));
		
		attInfo.Add(AttributeId.GOLD_BONUS, 		new AttInfo("Gold Bonus", "Gold Bonus", true));
		attInfo.Add(AttributeId.XP_BONUS, 			new AttInfo("XP Bonus", "XP Bonus", true));
		
		attInfo.Add(AttributeId.HEALTH_REGEN_BONUS,	 	new AttInfo("Health Regeneration", "Health Regeneration", true));
		attInfo.Add(AttributeId.MANA_REGEN_BONUS,  	    new AttInfo("Energy Regeneration", "Energy Regeneration", true));
		
		attInfo.Add(AttributeId.FIRE_BONUS,			 		new AttInfo("Fire", "Fire", true));
		attInfo.Add(AttributeId.ICE_BONUS,			 		new AttInfo("Ice", "Ice", true));
		attInfo.Add(AttributeId.WRATH_BONUS,			 	new AttInfo("Wrath", "Wrath", true));
		attInfo.Add(AttributeId.NATURE_BONUS,	 			new AttInfo("Nature", "Nature", true));
		attInfo.Add(AttributeId.ENCHANTMENT_BONUS,	 		new AttInfo("Enchantment", "Enchantment", true));
		attInfo.Add(AttributeId.POISON_BONUS,	 			new AttInfo("Poison", "Poison", true));
		
		attInfo.Add(AttributeId.RESIST_FALL,	 			new AttInfo("Fall Damage Resist", "Fall Damage Resist", true));
		attInfo.Add(AttributeId.RESIST_POISON,	 			new AttInfo("Poison Resist", "Poison Resist", true));
		attInfo.Add(AttributeId.RESIST_FIRE,	 			new AttInfo("Fire Resist", "Fire Resist", true));
		attInfo.Add(AttributeId.RESIST_ICE,	 				new AttInfo("Ice Resist", "Ice Resist", true));
		attInfo.Add(AttributeId.RESIST_WRATH,	 			new AttInfo("Wrath Resist", "Wrath Resist", true));
		attInfo.Add(AttributeId.RESIST_NATURE,	 			new AttInfo("Nature Resist", "Nature Resist", true));
		attInfo.Add(AttributeId.RESIST_ENCHANTMENT,	 		new AttInfo("Enchantment Resist", "Enchantment Resist", true));
		
		attInfo.Add(AttributeId.ALCHEMY,	 		new AttInfo("Alchemy", "Alchemy"));
		attInfo.Add(AttributeId.SMITHING,	 		new AttInfo("Smithing", "Smithing"));
		attInfo.Add(AttributeId.TAILORING,	 		new AttInfo("Tailoring", "Tailoring"));
		attInfo.Add(AttributeId.COOKING,	 		new AttInfo("Cooking", "Cooking"));
	}
	
	/// <summary>
	/// Enum.Parse is case sensitive here and throws ArgumentException for a name that matches no
	/// member; ConditionDef uses this for attribute threshold conditions.
	/// </summary>
	public static AttributeId convertAttributeId(string s)
	{
		return (AttributeId)System.Enum.Parse(typeof(AttributeId),s);
	}
	
	public AttributeId attId;
	protected float baseVal;
	/// <summary>
	/// Each instance owns one info object and reuses it on every getValue call instead of
	/// allocating a new one.
	/// </summary>
	protected AttributeModifierInfo modInfo = new AttributeModifierInfo();
	
	public Attribute(AttributeId attId, float baseVal)
	{
		this.attId = attId;
		this.baseVal = baseVal;
		// The id is copied into the info so that every modifier handed the info can see which
		// attribute it is changing.
		this.modInfo.attId = this.attId;
	}
	
	/// <summary>
	/// A null list gives the bare base value. Otherwise modValue restarts at the base with isZero
	/// cleared, and each modifier updates it in list order, so an empty list also gives the base.
	/// The order matters once the isZero cap is set, because later additions are then ignored.
	/// </summary>
	public float getValue( List<AttributeModifier> modifiers)
	{
		if(modifiers != null)
		{
			modInfo.modValue = baseVal;
			modInfo.isZero = false;
			
			foreach(AttributeModifier m in modifiers)
			{
				m.modifyValue(modInfo);
			}
			
			return modInfo.modValue;
		}
		
		return baseVal;
	}
	
	public float getBaseValue()
	{
		return baseVal;
	}
	
	public void setBase(float val)
	{
		baseVal = val;
	}
	
	public void modifyBase(float valDelta)
	{
		baseVal += valDelta;
	}
	
	/// <summary>
	/// isMaxValue returns false here, so increment adds 1 and returns true on every call.
	/// </summary>
	public bool increment()
	{
		if(isMaxValue())
		{
			return false;
		}
		
		baseVal += 1f;
		
		return true;
	}
	
	public bool isMaxValue()
	{
		return false;
	}
}
