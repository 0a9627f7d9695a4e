using UnityEngine;

/// <summary>
/// One attack: who attacks whom with what, and once resolved its result and damage.
/// </summary>
public class CombatEvent
{
	public enum CombatResult
	{
		None,
		Hit,
		Critical,
		Miss,
		Dodge,
		Parry,
		Block,
		Resist
	}

	public GameActor srcActor;
	public GameActor targetActor;
	public ItemInstance weapon;
	public GameEventMgr.DamageType damageType;
	public bool isRanged;
	public float timeCreated;

	public CombatResult combatResult = CombatResult.None;
	public int damage;

	public CombatEvent(GameActor srcActor, GameActor targetActor, ItemInstance weapon)
	{
		this.srcActor = srcActor;
		this.targetActor = targetActor;
		this.weapon = weapon;
		if (weapon != null)
		{
			damageType = weapon.def.damageType;
			isRanged = weapon.def.isRangedWeapon();
		}
		timeCreated = Time.time;
	}

	/// <summary>
	/// Rolls the weapon's damage: power varied by its variance, e.g. power 10 with variance 0.25
	/// gives 7 to 13. Without a weapon the attacker's strength gives a small unarmed hit.
	/// </summary>
	public int rollWeaponDamage()
	{
		if (weapon == null)
		{
			int unarmed = 1;
			if (srcActor != null)
			{
				unarmed += srcActor.attMgr.getAttributeValueInt(Attribute.AttributeId.STRENGTH) / 5;
			}
			return unarmed;
		}
		float min = MyGameMgr.getMinValue(weapon.def.power, weapon.def.variance);
		float max = MyGameMgr.getMaxValue(weapon.def.power, weapon.def.variance);
		return Mathf.Max(1, (int)Random.Range(min, max + 1f));
	}
}
