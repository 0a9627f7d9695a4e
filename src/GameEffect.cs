using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A timed effect on an actor (or on the world): created from a talent's effectId, released once
/// when it is processed, then ticked every GameEffectMgr.TICK_SECONDS until its ticks run out.
/// While active, its attribute effects modify the target's attributes.
/// The effectId names the kind: a GameEffect subclass (EffectArea), or one of Damage,
/// DamageOverTime, Heal, HealOverTime, Mana, ManaOverTime, Frozen, Stun, Knockdown; any other id
/// (Buff, ...) only applies its attribute effects for its duration.
/// </summary>
public class GameEffect : AttributeModifier
{
	public static string EFFECT_DAMAGE = "Damage";
	public static string EFFECT_DAMAGE_OVER_TIME = "DamageOverTime";
	public static string EFFECT_HEAL = "Heal";
	public static string EFFECT_HEAL_OVER_TIME = "HealOverTime";
	public static string EFFECT_MANA = "Mana";
	public static string EFFECT_MANA_OVER_TIME = "ManaOverTime";
	public static string EFFECT_FROZEN = "Frozen";
	public static string EFFECT_STUN = "Stun";
	public static string EFFECT_KNOCKDOWN = "Knockdown";

	public static float DEFAULT_AREA_RANGE = 4f;

	public string effectId;
	public GameActor sourceActor;
	public GameActor targetActor;
	public GameEffectMgr gameEffectMgr;

	public string stackGroup;
	public string iconName;
	public string chainEffectId;
	public int chainEffectLevel = 1;

	public int ticks;
	public int ticksElapsed;
	public int minPower;
	public int maxPower;
	public int data;
	public string sData;
	public float range;
	public string psHit;
	public string psWorld;
	public GameEventMgr.DamageType damageType;

	public List<AttEffect> listAttEffects;
	public List<GameObject> listParticlesPrepare;
	protected List<GameObject> listParticlesWorld = new List<GameObject>();
	protected Vector3 posRelease;

	/// <summary>
	/// Set to end the effect at its next tick.
	/// </summary>
	public bool remove;

	public GameEffect()
	{
	}

	/// <summary>
	/// A subclass named by effectId is created by name; any other id gives a plain GameEffect that
	/// acts by that id.
	/// </summary>
	public static GameEffect createGameEffectInstance(string effectId, GameActor sourceActor)
	{
		GameEffect eff = null;
		if (Util.isValid(effectId))
		{
			System.Type t = System.Type.GetType(effectId);
			if (t != null && typeof(GameEffect).IsAssignableFrom(t) && !t.IsAbstract)
			{
				eff = (GameEffect)System.Activator.CreateInstance(t);
			}
		}
		if (eff == null)
		{
			eff = new GameEffect();
		}
		eff.effectId = effectId;
		eff.sourceActor = sourceActor;
		return eff;
	}

	public bool isStun()
	{
		return effectId == EFFECT_STUN;
	}

	public bool isKnockdown()
	{
		return effectId == EFFECT_KNOCKDOWN;
	}

	public bool isExpired()
	{
		if (remove)
		{
			return true;
		}
		return ticksElapsed >= ticks;
	}

	public void modifyValue(AttributeModifierInfo modInfo)
	{
		if (listAttEffects == null)
		{
			return;
		}
		foreach (AttEffect ae in listAttEffects)
		{
			if (ae.attId == modInfo.attId)
			{
				modInfo.applyMod(ae.amount);
			}
		}
	}

	/// <summary>
	/// Power rolled between minPower and maxPower; the source's intellect adds a percent each point
	/// to damage and healing.
	/// </summary>
	public int rollPower()
	{
		int power = Random.Range(minPower, maxPower + 1);
		if (sourceActor != null)
		{
			power = (int)(power * (1f + 0.01f * sourceActor.attMgr.getAttributeValue(Attribute.AttributeId.INTELLECT)));
		}
		return power;
	}

	/// <summary>
	/// Called once when the effect is processed by its GameEffectMgr.
	/// </summary>
	public virtual void onRelease()
	{
		releasePrepareParticles();
		if (targetActor == null)
		{
			// released in the world: around the source, on the source's enemies
			posRelease = sourceActor != null ? sourceActor.myTransform.position : Vector3.zero;
			createWorldParticles(posRelease);
			if (effectId == EFFECT_DAMAGE)
			{
				applyDamageInArea();
			}
			return;
		}
		createHitParticles();

		if (effectId == EFFECT_DAMAGE)
		{
			applyDamage(targetActor, rollPower());
		}
		else if (effectId == EFFECT_HEAL)
		{
			applyHeal(rollPower());
		}
		else if (effectId == EFFECT_MANA)
		{
			targetActor.setCurrentMana(targetActor.currentMana + rollPower());
		}
		else if (effectId == EFFECT_FROZEN || effectId == EFFECT_STUN || effectId == EFFECT_KNOCKDOWN)
		{
			targetActor.onDisabledByEffect(this);
		}
	}

	/// <summary>
	/// Called every tick while the effect is active.
	/// </summary>
	public virtual void onTick()
	{
		if (targetActor == null)
		{
			if (effectId == EFFECT_DAMAGE_OVER_TIME)
			{
				applyDamageInArea();
			}
			return;
		}
		if (targetActor.isDead)
		{
			remove = true;
			return;
		}

		if (effectId == EFFECT_DAMAGE_OVER_TIME)
		{
			createHitParticles();
			applyDamage(targetActor, rollPower());
		}
		else if (effectId == EFFECT_HEAL_OVER_TIME)
		{
			applyHeal(rollPower());
		}
		else if (effectId == EFFECT_MANA_OVER_TIME)
		{
			targetActor.setCurrentMana(targetActor.currentMana + rollPower());
		}
	}

	/// <summary>
	/// Called when the effect ends or is replaced; clears what it created.
	/// </summary>
	public void onRemove()
	{
		releasePrepareParticles();
		if (ObjectPoolMgr.instance != null)
		{
			foreach (GameObject go in listParticlesWorld)
			{
				if (go != null)
				{
					ObjectPoolMgr.instance.returnObject(go);
				}
			}
		}
		listParticlesWorld.Clear();
	}

	public virtual void onSaveData(string prefix, DataTable dt)
	{
		if (targetActor == null)
		{
			dt.setVector3(prefix + "posRelease", posRelease);
		}
	}

	public virtual void onRestoreData(string prefix, DataTable dt)
	{
		if (targetActor == null)
		{
			posRelease = dt.getVector3(prefix + "posRelease");
		}
	}

	protected void applyDamage(GameActor target, int damage)
	{
		if (damage <= 0 || target.isDead)
		{
			return;
		}
		target.applyHealthChange(-damage, sourceActor);
		if (GamePanel.instance != null)
		{
			GamePanel.instance.showStatusMsgDamage(target, damage);
		}
		ActorStateMgr stateMgr = target.getStateMgr();
		if (stateMgr != null && sourceActor != null && sourceActor != target)
		{
			stateMgr.onHit(sourceActor, damage);
		}
	}

	/// <summary>
	/// Damages the source's enemies within range (DEFAULT_AREA_RANGE without one) of the release
	/// point.
	/// </summary>
	protected void applyDamageInArea()
	{
		if (sourceActor == null)
		{
			remove = true;
			return;
		}
		float r = range > 0f ? range : DEFAULT_AREA_RANGE;
		foreach (GameActor actor in sourceActor.getEnemyActorsInArea(posRelease, r))
		{
			applyDamage(actor, rollPower());
		}
	}

	protected void applyHeal(int amount)
	{
		if (amount <= 0 || targetActor.isDead)
		{
			return;
		}
		targetActor.applyHealthChange(amount, sourceActor);
		if (GamePanel.instance != null)
		{
			GamePanel.instance.showStatusMsg(targetActor, "+" + amount, Color.green);
		}
	}

	protected void createHitParticles()
	{
		if (!Util.isValid(psHit) || targetActor == null || ObjectPoolMgr.instance == null)
		{
			return;
		}
		ParticleSystemDef def = ParticleSystemDefMgr.getParticleSystemDef(psHit);
		if (def != null)
		{
			def.createParticles(targetActor);
		}
	}

	public void createWorldParticles(Vector3 pos)
	{
		if (!Util.isValid(psWorld) || ObjectPoolMgr.instance == null)
		{
			return;
		}
		ParticleSystemDef def = ParticleSystemDefMgr.getParticleSystemDef(psWorld);
		if (def != null)
		{
			listParticlesWorld.AddRange(def.createParticles(pos));
		}
	}

	protected void releasePrepareParticles()
	{
		if (listParticlesPrepare == null)
		{
			return;
		}
		if (ObjectPoolMgr.instance != null)
		{
			foreach (GameObject go in listParticlesPrepare)
			{
				if (go != null)
				{
					ObjectPoolMgr.instance.returnObject(go);
				}
			}
		}
		listParticlesPrepare = null;
	}
}
