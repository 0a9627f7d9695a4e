/*
 * Keeps the effects active on one owner, or on no owner for a world manager, and releases, ticks,
 * saves and restores them. processGameEffect points the effect at this manager and owner, drops
 * any effect of the same stack group, releases it, then either keeps it active or ends it at once
 * and runs its chain effect. Active effects become attribute modifiers of the owner and start the
 * runTicks coroutine, which calls tick until the list is empty. Every processed effect, removal,
 * clear and load then notifies the static listeners, which all managers share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The active effects of one actor (or of the world, for MyGameMgr's manager). Effects of the same
/// stack group replace each other; each active effect ticks every TICK_SECONDS and modifies the
/// owner's attributes while it lasts. Listeners hear of every change.
/// </summary>
public class GameEffectMgr
{
	/// <summary>
	/// One tick is two seconds, the first one second after release (see TalentLevel.getDurationSeconds).
	/// </summary>
	public static float TICK_SECONDS = 2f;
	/// <summary>
	/// Appended to the save prefix to form the key that holds how many effects were saved.
	/// </summary>
	public static string PROP_EFFECT_COUNT = "EffectCount";

	/// <summary>
	/// Static, so one list serves every manager; destroyed listeners compare equal to null and are
	/// pruned in notifyListeners.
	/// </summary>
	protected static List<GameEffectListener> listeners = new List<GameEffectListener>();

	public List<GameEffect> listGameEffects = new List<GameEffect>();
	protected GameActor owner;
	/// <summary>
	/// True while a runTicks coroutine runs for this manager, so adding more effects never starts a
	/// second one.
	/// </summary>
	protected bool isTicking;

	public GameEffectMgr()
	{
	}

	public GameEffectMgr(GameActor owner)
	{
		this.owner = owner;
	}

	public static void addListener(GameEffectListener listener)
	{
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	protected void notifyListeners()
	{
		// Walking backwards keeps RemoveAt from skipping the entry after a pruned one.
		for (int i = listeners.Count - 1; i >= 0; i--)
		{
			if (listeners[i] == null)
			{
				listeners.RemoveAt(i);
			}
			else
			{
				listeners[i].onGameEffectChange(this);
			}
		}
	}

	/// <summary>
	/// Releases the effect on the owner; an effect with ticks stays active, replacing any effect of
	/// the same stack group.
	/// </summary>
	public void processGameEffect(GameEffect eff)
	{
		if (eff == null)
		{
			return;
		}
		eff.gameEffectMgr = this;
		eff.targetActor = owner;

		if (Util.isValid(eff.stackGroup))
		{
			GameEffect existing = getGameEffectByStackGroup(eff.stackGroup);
			if (existing != null)
			{
				// Passing false means the replaced effect does not fire its chain effect; this
				// happens before the new effect is released.
				removeGameEffect(existing, false);
			}
		}

		eff.onRelease();

		// An effect without ticks, or one that set remove during onRelease (as area damage does
		// without a source), ends here, but its chain effect still runs.
		if (eff.ticks > 0 && !eff.remove)
		{
			addActiveEffect(eff);
		}
		else
		{
			eff.onRemove();
			processChainEffect(eff);
		}
		notifyListeners();
	}

	protected void addActiveEffect(GameEffect eff)
	{
		listGameEffects.Add(eff);
		// A world manager has no owner, so its effects modify no attributes but still tick.
		if (owner != null && eff.listAttEffects != null)
		{
			// an attribute the owner lacks reads 0 whatever modifies it, so the effect's are made
			foreach (AttEffect ae in eff.listAttEffects)
			{
				owner.attMgr.getAttribute(ae.attId, true);
			}
			owner.attMgr.addModifier(eff);
		}
		startTicking();
	}

	public GameEffect getGameEffectByStackGroup(string stackGroup)
	{
		foreach (GameEffect eff in listGameEffects)
		{
			if (eff.stackGroup == stackGroup)
			{
				return eff;
			}
		}
		return null;
	}

	public bool hasEffect(string effectId)
	{
		foreach (GameEffect eff in listGameEffects)
		{
			if (eff.effectId == effectId && !eff.remove)
			{
				return true;
			}
		}
		return false;
	}

	public void removeGameEffect(GameEffect eff)
	{
		removeGameEffect(eff, true);
	}

	protected void removeGameEffect(GameEffect eff, bool chain)
	{
		if (!listGameEffects.Remove(eff))
		{
			return;
		}
		if (owner != null)
		{
			owner.attMgr.removeModifier(eff);
		}
		eff.onRemove();
		if (chain)
		{
			processChainEffect(eff);
		}
		notifyListeners();
	}

	/// <summary>
	/// Removes every effect without chaining, e.g. when the owner dies or leaves the world.
	/// </summary>
	public void clear()
	{
		foreach (GameEffect eff in listGameEffects)
		{
			if (owner != null)
			{
				owner.attMgr.removeModifier(eff);
			}
			eff.onRemove();
		}
		listGameEffects.Clear();
		notifyListeners();
	}

	/// <summary>
	/// An ended effect with a chain effect id releases that talent's effect at chainEffectLevel
	/// (1-based) on the same target.
	/// </summary>
	protected void processChainEffect(GameEffect eff)
	{
		if (!Util.isValid(eff.chainEffectId))
		{
			return;
		}
		TalentDef def = TalentDefMgr.getTalentDef(eff.chainEffectId);
		if (def == null || def.talentLevels.Count == 0)
		{
			return;
		}
		// Converts the 1-based level to an index kept in range: level 3 with two talent levels
		// gives index 1, level 0 gives index 0.
		int index = Mathf.Clamp(eff.chainEffectLevel - 1, 0, def.talentLevels.Count - 1);
		if (eff.sourceActor == null)
		{
			return;
		}
		TalentActivation ta = new TalentActivation(eff.sourceActor, def.talentLevels[index]);
		GameEffect chained = ta.createGameEffect();
		// A world manager or a dead owner never receives the chained effect.
		if (owner == null || owner.isDead)
		{
			return;
		}
		processGameEffect(chained);
	}

	protected void startTicking()
	{
		if (isTicking)
		{
			return;
		}
		// The coroutine runs on the owner while its object is active in the hierarchy, otherwise
		// on the MyGameMgr instance.
		MonoBehaviour host = owner;
		if (host == null || !host.gameObject.activeInHierarchy)
		{
			host = MyGameMgr.getInstance();
		}
		if (host == null)
		{
			return;
		}
		isTicking = true;
		host.StartCoroutine(runTicks());
	}

	protected IEnumerator runTicks()
	{
		// The first tick comes half a tick after the coroutine starts, one second with the
		// default; effects added while it runs join its existing rhythm.
		yield return new WaitForSeconds(TICK_SECONDS * 0.5f);
		while (listGameEffects.Count > 0)
		{
			// Unity reports a destroyed owner as null while the reference itself is still set; a
			// world manager's truly null owner passes on.
			if (owner == null && (object)owner != null)
			{
				// the owner was destroyed
				listGameEffects.Clear();
				break;
			}
			tick();
			if (listGameEffects.Count == 0)
			{
				break;
			}
			yield return new WaitForSeconds(TICK_SECONDS);
		}
		isTicking = false;
	}

	/// <summary>
	/// Ticks every active effect once and removes the ones that ran out.
	/// </summary>
	public void tick()
	{
		// Ticks a copy because removals and chained effects change listGameEffects meanwhile; an
		// effect added by a chain first ticks on the next round.
		List<GameEffect> listTick = new List<GameEffect>(listGameEffects);
		foreach (GameEffect eff in listTick)
		{
			if (!eff.remove)
			{
				eff.onTick();
				// With ticks = 3 the effect ticks three times; after the third, ticksElapsed is 3
				// and isExpired removes it. An effect flagged remove is removed without ticking.
				eff.ticksElapsed++;
			}
			if (eff.isExpired())
			{
				removeGameEffect(eff);
			}
		}
	}

	/// <summary>
	/// Prefix "P." with index 0 and suffix "ticks" gives "P.Effect.0.ticks"; an empty suffix gives
	/// the prefix handed to onSaveData.
	/// </summary>
	protected string getDataId(string prefix, int index, string suffix)
	{
		return prefix + "Effect." + index + "." + suffix;
	}

	public void saveData(string prefix, DataTable dt)
	{
		int count = 0;
		foreach (GameEffect eff in listGameEffects)
		{
			// count grows only for saved effects, so indices stay contiguous for loadData.
			if (eff.remove)
			{
				continue;
			}
			dt.setString(getDataId(prefix, count, "id"), eff.effectId);
			// The source is saved by ID, or empty when there is none; loading looks it up again
			// with findActorById.
			dt.setString(getDataId(prefix, count, "source"), eff.sourceActor != null ? eff.sourceActor.ID : string.Empty);
			dt.setString(getDataId(prefix, count, "stack"), eff.stackGroup);
			dt.setString(getDataId(prefix, count, "icon"), eff.iconName);
			dt.setString(getDataId(prefix, count, "chain"), eff.chainEffectId);
			dt.setInt(getDataId(prefix, count, "chainLevel"), eff.chainEffectLevel);
			dt.setInt(getDataId(prefix, count, "ticks"), eff.ticks);
			dt.setInt(getDataId(prefix, count, "elapsed"), eff.ticksElapsed);
			dt.setInt(getDataId(prefix, count, "min"), eff.minPower);
			dt.setInt(getDataId(prefix, count, "max"), eff.maxPower);
			dt.setInt(getDataId(prefix, count, "data"), eff.data);
			dt.setString(getDataId(prefix, count, "sData"), eff.sData);
			dt.setFloat(getDataId(prefix, count, "range"), eff.range);
			dt.setString(getDataId(prefix, count, "psHit"), eff.psHit);
			dt.setString(getDataId(prefix, count, "psWorld"), eff.psWorld);
			dt.setInt(getDataId(prefix, count, "damageType"), (int)eff.damageType);
			int attCount = 0;
			if (eff.listAttEffects != null)
			{
				foreach (AttEffect ae in eff.listAttEffects)
				{
					dt.setInt(getDataId(prefix, count, "att" + attCount + ".id"), (int)ae.attId);
					dt.setFloat(getDataId(prefix, count, "att" + attCount + ".val"), ae.amount);
					attCount++;
				}
			}
			dt.setInt(getDataId(prefix, count, "attCount"), attCount);
			eff.onSaveData(getDataId(prefix, count, string.Empty), dt);
			count++;
		}
		dt.setInt(prefix + PROP_EFFECT_COUNT, count);
	}

	/// <summary>
	/// Restores the saved effects as active effects without releasing them again.
	/// </summary>
	public void loadData(string prefix, DataTable dt)
	{
		// clear does not chain, so effects that were active end without firing their chain
		// effects.
		clear();
		int count = dt.getInt(prefix + PROP_EFFECT_COUNT, 0);
		for (int i = 0; i < count; i++)
		{
			GameActor source = GameActor.findActorById(dt.getString(getDataId(prefix, i, "source")));
			GameEffect eff = GameEffect.createGameEffectInstance(dt.getString(getDataId(prefix, i, "id")), source);
			eff.gameEffectMgr = this;
			eff.targetActor = owner;
			eff.stackGroup = dt.getString(getDataId(prefix, i, "stack"));
			eff.iconName = dt.getString(getDataId(prefix, i, "icon"));
			eff.chainEffectId = dt.getString(getDataId(prefix, i, "chain"));
			// Missing keys fall back to level 1 and zero values.
			eff.chainEffectLevel = dt.getInt(getDataId(prefix, i, "chainLevel"), 1);
			eff.ticks = dt.getInt(getDataId(prefix, i, "ticks"), 0);
			eff.ticksElapsed = dt.getInt(getDataId(prefix, i, "elapsed"), 0);
			eff.minPower = dt.getInt(getDataId(prefix, i, "min"), 0);
			eff.maxPower = dt.getInt(getDataId(prefix, i, "max"), 0);
			eff.data = dt.getInt(getDataId(prefix, i, "data"), 0);
			eff.sData = dt.getString(getDataId(prefix, i, "sData"));
			eff.range = dt.getFloat(getDataId(prefix, i, "range"));
			eff.psHit = dt.getString(getDataId(prefix, i, "psHit"));
			eff.psWorld = dt.getString(getDataId(prefix, i, "psWorld"));
			eff.damageType = (GameEventMgr.DamageType)dt.getInt(getDataId(prefix, i, "damageType"), 0);
			int attCount = dt.getInt(getDataId(prefix, i, "attCount"), 0);
			if (attCount > 0)
			{
				eff.listAttEffects = new List<AttEffect>();
				for (int a = 0; a < attCount; a++)
				{
					Attribute.AttributeId attId = (Attribute.AttributeId)dt.getInt(getDataId(prefix, i, "att" + a + ".id"), 0);
					eff.listAttEffects.Add(new AttEffect(attId, dt.getFloat(getDataId(prefix, i, "att" + a + ".val"))));
				}
			}
			eff.onRestoreData(getDataId(prefix, i, string.Empty), dt);
			// Restored effects are not released again; ticksElapsed carries over, so only the
			// remaining ticks run, and an effect already expired is dropped.
			if (!eff.isExpired())
			{
				addActiveEffect(eff);
			}
		}
		notifyListeners();
	}
}
