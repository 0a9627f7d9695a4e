using UnityEngine;

/// <summary>
/// Combat rules: resolving an attack that reached its target, and the critical hit chance.
/// </summary>
public class GameEventMgr
{
	public enum DamageType
	{
		PHYSICAL,
		FALL,
		BLEED,
		FIRE,
		ICE,
		NATURE,
		WRATH,
		POISON,
		ENCHANTMENT
	}

	// a block, parry or critical hit counts as recent (for talent requirements) for this long
	public static float REQ_STATE_MAX_DELAY = 2f;

	public static int MAX_CRITICAL_CHANCE = 75;
	public static float CRITICAL_FACTOR = 2f;
	public static float BLOCK_FACTOR = 0.5f;

	/// <summary>
	/// Critical chance in percent: the critical attribute plus a fifth of agility.
	/// </summary>
	public static int calcCriticalChance(GameActor actor)
	{
		int chance = actor.attMgr.getAttributeValueInt(Attribute.AttributeId.CRITICAL_CHANCE)
			+ actor.attMgr.getAttributeValueInt(Attribute.AttributeId.AGILITY) / 5;
		return Mathf.Clamp(chance, 0, MAX_CRITICAL_CHANCE);
	}

	/// <summary>
	/// An attack reached target: parry, block, critical hit, damage bonuses, resistance and armor
	/// decide the damage, which the target then takes. The outcome is kept in the event.
	/// </summary>
	public static void onAttackHit(CombatEvent evt, GameActor target)
	{
		if (evt == null || target == null || target.isDead) {
			return;
		}
		GameActor src = evt.srcActor;
		evt.targetActor = target;

		// melee attacks can be parried by an armed target
		if (!evt.isRanged && target.hasMeleeWeaponEquipped()
			&& Random.Range(0, 100) < target.attMgr.getAttributeValueInt(Attribute.AttributeId.PARRY_CHANCE)) {
			evt.combatResult = CombatEvent.CombatResult.Parry;
			evt.damage = 0;
			showResult(target, evt.combatResult);
			return;
		}

		float damage = evt.rollWeaponDamage();
		evt.combatResult = CombatEvent.CombatResult.Hit;

		if (src != null) {
			damage *= getAttackFactor(evt, src);
			if (Random.Range(0, 100) < calcCriticalChance(src)) {
				damage *= CRITICAL_FACTOR;
				evt.combatResult = CombatEvent.CombatResult.Critical;
			}
		}

		if (target.hasShieldEquipped()
			&& Random.Range(0, 100) < target.attMgr.getAttributeValueInt(Attribute.AttributeId.BLOCK_CHANCE)) {
			damage *= BLOCK_FACTOR;
			evt.combatResult = CombatEvent.CombatResult.Block;
		}

		damage *= getResistFactor(evt.damageType, target);

		int armor = target.attMgr.getAttributeValueInt(Attribute.AttributeId.NATURAL_ARMOR);
		if (target.inventory != null) {
			armor += target.inventory.getTotalArmor();
		}
		if (evt.damageType == DamageType.PHYSICAL && armor > 0) {
			damage *= 100f / (100f + armor);
		}

		evt.damage = Mathf.Max(1, Mathf.RoundToInt(damage));
		if (evt.combatResult != CombatEvent.CombatResult.Hit) {
			showResult(target, evt.combatResult);
		}

		target.applyHealthChange(-evt.damage, src);
		if (GamePanel.instance != null) {
			GamePanel.instance.showStatusMsgDamage(target, evt.damage);
		}
		ActorStateMgr stateMgr = target.getStateMgr();
		if (stateMgr != null && src != null) {
			stateMgr.onHit(src, evt.damage);
		}

		// The player hurting someone not hostile to him is a crime.
		if (src != null && src.isPlayer() && !src.isEnemy(target)) {
			onCrime(src);
		}
	}

	/// <summary>
	/// A crime of the player (hurting someone not hostile to him, stealing): the law that sees it
	/// thinks less of him, and one of its living NPCs near him arrests him.
	/// </summary>
	public static void onCrime(GameActor player)
	{
		FactionMgr.FactionId lawFaction = FactionMgr.instance.findCrimeWitnessFaction();
		if (lawFaction != FactionMgr.FactionId.NONE) {
			FactionMgr.instance.modifyFactionRating(player.primaryFaction, lawFaction, FactionMgr.RATING_FACTION_HOSTILE);
			foreach (GameActorNpc npc in GameActorNpc.listAllNpc) {
				if (CutSceneArrest.instance != null && npc.primaryFaction == lawFaction && !npc.isDead && npc.gameObject.activeInHierarchy && npc.getDistance(player) <= 30f) {
					CutSceneArrest.instance.initArrest(npc);
					break;
				}
			}
		}
	}

	protected static void showResult(GameActor target, CombatEvent.CombatResult result)
	{
		if (GamePanel.instance != null) {
			GamePanel.instance.showStatusMsg(target, result, Color.white);
		}
	}

	/// <summary>
	/// Strength (melee) or agility (ranged) add 2% each, then the weapon style bonus and the bonus
	/// of the damage type.
	/// </summary>
	protected static float getAttackFactor(CombatEvent evt, GameActor src)
	{
		AttributeMgr att = src.attMgr;
		float factor;
		if (evt.isRanged) {
			factor = 1f + att.getAttributeValue(Attribute.AttributeId.AGILITY) * 0.02f;
			factor *= att.getAttributeValueAsPercentFactor(Attribute.AttributeId.BOW_DAMAGE_BONUS);
		}
		else {
			factor = 1f + att.getAttributeValue(Attribute.AttributeId.STRENGTH) * 0.02f;
			if (src.hasStaffEquipped()) {
				factor *= att.getAttributeValueAsPercentFactor(Attribute.AttributeId.STAFF_DAMAGE_BONUS);
			}
			else if (src.hasTwoHandedEquipped()) {
				factor *= att.getAttributeValueAsPercentFactor(Attribute.AttributeId.TWO_HANDED_DAMAGE_BONUS);
			}
			else if (src.isDualWielding()) {
				factor *= att.getAttributeValueAsPercentFactor(Attribute.AttributeId.DUAL_DAMAGE_BONUS);
			}
			else {
				factor *= att.getAttributeValueAsPercentFactor(Attribute.AttributeId.SINGLE_DAMAGE_BONUS);
			}
		}
		switch (evt.damageType) {
			case DamageType.BLEED: factor *= att.getAttributeValueAsPercentFactor(Attribute.AttributeId.BLEED_BONUS); break;
			case DamageType.FIRE: factor *= att.getAttributeValueAsPercentFactor(Attribute.AttributeId.FIRE_BONUS); break;
			case DamageType.ICE: factor *= att.getAttributeValueAsPercentFactor(Attribute.AttributeId.ICE_BONUS); break;
			case DamageType.NATURE: factor *= att.getAttributeValueAsPercentFactor(Attribute.AttributeId.NATURE_BONUS); break;
			case DamageType.WRATH: factor *= att.getAttributeValueAsPercentFactor(Attribute.AttributeId.WRATH_BONUS); break;
			case DamageType.POISON: factor *= att.getAttributeValueAsPercentFactor(Attribute.AttributeId.POISON_BONUS); break;
			case DamageType.ENCHANTMENT: factor *= att.getAttributeValueAsPercentFactor(Attribute.AttributeId.ENCHANTMENT_BONUS); break;
		}
		return factor;
	}

	/// <summary>
	/// The target's resistance to the damage type in percent takes off that share of the damage.
	/// </summary>
	protected static float getResistFactor(DamageType damageType, GameActor target)
	{
		Attribute.AttributeId resistId;
		switch (damageType) {
			case DamageType.FALL: resistId = Attribute.AttributeId.RESIST_FALL; break;
			case DamageType.FIRE: resistId = Attribute.AttributeId.RESIST_FIRE; break;
			case DamageType.ICE: resistId = Attribute.AttributeId.RESIST_ICE; break;
			case DamageType.NATURE: resistId = Attribute.AttributeId.RESIST_NATURE; break;
			case DamageType.WRATH: resistId = Attribute.AttributeId.RESIST_WRATH; break;
			case DamageType.POISON: resistId = Attribute.AttributeId.RESIST_POISON; break;
			case DamageType.ENCHANTMENT: resistId = Attribute.AttributeId.RESIST_ENCHANTMENT; break;
			default: return 1f;
		}
		return Mathf.Clamp01(1f - target.attMgr.getAttributeValue(resistId) / 100f);
	}
}
