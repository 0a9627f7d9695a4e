/*
 * Holds the per-copy state of an item built from an ItemDef: stack quantity, stolen flag, an
 * optional rune attachment, a timed enchantment and a cooldown clock. The cooldown methods compare
 * MyGameMgr.gameTimeSeconds with gameTimeReset plus the definition's cooldownSeconds, and reset
 * starts a new cooldown. The info methods build display text from the definition, adding the sell
 * price, the attribute requirement and the attribute bonuses that modifyValue combines from the
 * definition and the rune.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemInstance
{
	public ItemDef def;
	public bool isStolen;

	public ItemDef runeDef; // attachment
	public ItemEnchantment enchantment;
	
	protected List<ItemMeshInfo> listMeshInfo = new List<ItemMeshInfo>();
	
	public int currentQuantity = 1;
	/// <summary>
	/// Starts far in the past so a new item is ready at once, as long as game time exceeds this plus
	/// the cooldown.
	/// </summary>
	public float gameTimeReset = -9999;
	
	public ItemInstance(ItemDef def)
	{
		this.def = def;
	}

	public void cloneEnchantments(ItemInstance itemSource)
	{
		// The enchantment is copied field by field into a new object, so later changes to either
		// side do not affect the other; the rune definition is shared by reference.
		if (itemSource.enchantment != null) {
			enchantment = new ItemEnchantment();
			enchantment.enchantName = itemSource.enchantment.enchantName;
			enchantment.talentId = itemSource.enchantment.talentId;
			enchantment.talentLevel = itemSource.enchantment.talentLevel;
			enchantment.gameTickExpire = itemSource.enchantment.gameTickExpire;
		}

		if (itemSource.runeDef != null) {
			runeDef = itemSource.runeDef;
		}
	}

	/// <summary>
	/// Builds a fresh instance through the definition's virtual factory and copies only the
	/// quantity; the enchantment, rune and stolen flag are not carried over, and cloneEnchantments
	/// can add the first two.
	/// </summary>
	public ItemInstance createClone()
	{
		ItemInstance ii = def.createItemInstance();
		ii.currentQuantity = currentQuantity;
		return ii;
	}
	
	public void setEnchantment(ItemEnchantment enchant)
	{
		enchantment = enchant;
	}
	
	public float gameTimeReady {
		get { return (gameTimeReset + (float)def.cooldownSeconds); }
	}
	
	public bool isReady()
	{
		if (MyGameMgr.gameTimeSeconds > gameTimeReady) {
			return true;
		}
		
		return false;
	}
	
	public void reset()	
	{
		gameTimeReset = MyGameMgr.gameTimeSeconds;
	}

	/// <summary>
	/// Returns cooldown progress from 0 to 1: with a cooldown of 4, a reset at time 10 and the
	/// clock at 11, the ready time is 14 and the result is 1-(3/4)=0.25; a cooldown of zero or less
	/// gives 1 at once.
	/// </summary>
	public float getReadyFactor()
	{
		if (gameTimeReady-gameTimeReset <= 0) {
			return 1;
		}
		
		return (1-Mathf.Clamp((gameTimeReady-MyGameMgr.gameTimeSeconds)/(gameTimeReady-gameTimeReset), 0, 1));
	}
	
	public void addQuantity(int n)
	{
		currentQuantity += n;
	}
	
	public void setQuantity(int n)
	{
		currentQuantity = n;
	}
	
	public bool hasStackSpace()
	{
		if (currentQuantity < def.stackSize) {
			return true;
		}
		return false;
	}
	
	public bool canEquip(GameActor actor)
	{
		// Only players are checked, against the attribute's base value, so bonuses do not count
		// toward the requirement; non-players pass every time.
		if (actor.isPlayer() && def.attReqValue > 0) {
			if (actor.attMgr.getAttribute(def.attReqId).getBaseValue() < def.attReqValue) {
				return false;
			}
		}
		
		return true;
	}
	
	public bool hasGuiPrefab()
	{
		if (def.iconName == null || def.iconName == string.Empty) {
				return false;	
		}
		
		return true;
	}
	
	public Texture getGuiIconTexture()
	{
		return def.getGuiIconTexture();
	}
	
	public string getBasicItemInfo()
	{
		return getBasicItemInfo(1.0f);
	}
	
	public string getBasicItemInfo(float goldValueFactor)
	{
		string s = string.Empty;
		
		if (def.slot != Inventory.EquipSlot.NONE) {
			s += def.slot.ToString() + "\n";
		}
		
		// Weapons list the gold line before the requirement, while armor lists the requirement
		// first.
		if (def.isWeapon()) {
			s += MyGameMgr.getMinValue(def.power, def.variance) + " - " + MyGameMgr.getMaxValue(def.power, def.variance) + " Damage\n";
			s += getWeightAndGoldInfo(goldValueFactor);
			s += getAttReqDesc();			
		}
		else if (def.isArmor()) {
			s += def.power + " Armor\n";
			s += getAttReqDesc();
			s += getWeightAndGoldInfo(goldValueFactor);
		}
		else if (def.type == ItemDef.ItemType.FOOD) {
			s += def.power + " Food\n";
			s += getWeightAndGoldInfo(goldValueFactor);
		}
		else if (def.type == ItemDef.ItemType.POISON) {
			s += "Weapon Poison\n";
			s += getWeightAndGoldInfo(goldValueFactor);
			s += getAttReqDesc();
		}
		else if (def.type == ItemDef.ItemType.RUNE) {
			s += "Item Enchantment\n";
			s += getWeightAndGoldInfo(goldValueFactor);
		}
		else {
			s += getWeightAndGoldInfo(goldValueFactor);			
			s += getAttReqDesc();
		}
		
		s += getOtherItemInfo();
		
		return s;
	}
	
	protected string getWeightAndGoldInfo(float goldValueFactor)
	{
		// At or above the buy factor no price line is returned; below it the line shows the sell
		// amount.
		if (goldValueFactor >= GuiInventory.GOLD_FACTOR_BUY) {
			return string.Empty;
		}
		return "Sell: " + getGoldValue(goldValueFactor) + " gold";
	}
	
	protected string getAttReqDesc()
	{
		if (def.attReqValue > 0) {
			return "\nMin " + def.attReqId + ": " + def.attReqValue + "\n";
		}
		
		return string.Empty;
	}
	
	// total sum (factor * stack size * peritem)
	public int getGoldValue(float goldValueFactor)
	{
		// The factor is applied to one item and truncated before multiplying by quantity, e.g.
		// factor 0.5, value 60 and quantity 3 give 30*3=90; any result below 1 becomes 1.
		int nGold = (int)(goldValueFactor*def.getGoldValue());
		nGold *= currentQuantity;
		
		if (nGold < 1) {
			nGold = 1;
		}
		
		return nGold;
	}
	
	public string getOtherItemInfo()
	{
		return getOtherItemInfo("\n", ",");
	}
	
	public string getOtherItemInfo(string prefix, string separator)
	{
		string s = prefix;
		
		if (s == null) {
			s = string.Empty;
		}
		
		if (def.charges > 1) {
			s += "Charges: " + def.charges + "\n";
		}
		
		bool bFirstAttEffect = true;
		
		AttributeModifierInfo modInfo = new AttributeModifierInfo();
		
		// Visits every attribute id from STRENGTH through LAST inclusive, resetting modInfo each
		// time, and lists only non-zero totals as whole numbers joined by separator.
		modInfo.attId = Attribute.AttributeId.STRENGTH;
		while (modInfo.attId <= Attribute.AttributeId.LAST) {
			modInfo.isZero = false;
			modInfo.modValue = 0;
			
			modifyValue(modInfo);
			
			float modValue = modInfo.modValue;

			if (modValue != 0) {
				if (!bFirstAttEffect) {
					s += separator;
				}
				
				s += Attribute.attInfo[modInfo.attId].name + " +" + (int)modValue;
				bFirstAttEffect = false;
			}
			
			modInfo.attId++;
		}
		
		if (def.hasTalentActivation()) {
			TalentDef td = TalentDefMgr.getTalentDef(def.talentId);
			if (!bFirstAttEffect) {
				// The newline before the talent line is added only when attribute bonuses were
				// written.
				s += "\n";
			}
			s += td.name + " " + def.talentLevel + "\n";
		}
		
		return s;
	}
	
	public void modifyValue(AttributeModifierInfo modInfo)
	{
		// Bonuses from the definition and from an attached rune both go through applyMod, so their
		// effects combine for the same attribute.
		if (def.attEffects != null && def.attEffects.ContainsKey(modInfo.attId)) {
			modInfo.applyMod(def.attEffects[modInfo.attId].amount);
		}
		
		if (runeDef != null && runeDef.attEffects.ContainsKey(modInfo.attId)) {
			modInfo.applyMod(runeDef.attEffects[modInfo.attId].amount);
		}
	}
	
	protected void attachEnhancementPrefabs(GameModel model)
	{
		if (!def.hasPrefabs()) {
			return;
		}
	}
	
	public void updateEnhancementMaterials()
	{
	}

	protected void detachEnhancementPrefabs()
	{
	}
}
