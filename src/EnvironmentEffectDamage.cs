/*
 * Damage trap built on the trigger base: each accepted entry costs the actor health and plays pain
 * and hit sounds. It plays a hit or knockdown reaction chosen by facing, and spawns the effect at
 * the actor. Re-entries inside minInterval are ignored per actor. Subclasses reuse applyDamage and
 * the same timing dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentEffectDamage : EnvironmentEffectActor {
	public bool isPercentage = false;
	public int minDamage = 50;
	public int maxDamage = 100;
	public bool returnOnHit = false;
	public bool hitEffectCenter = false;
	public bool knockdown = false;

	public float minInterval = 0.0f;
	protected GameActor tmpActor;
	protected float timeEnter;
	/// <summary>
	/// Last accepted hit time per actor. Entries are only overwritten, never removed, so one actor
	/// keeps one entry.
	/// </summary>
	protected Dictionary<GameActor, float> dictActorEnter = new Dictionary<GameActor, float>();

	protected override void onEffectEnter(GameActor actor) {
		// The cooldown applies only when the actor has an earlier hit and minInterval is positive.
		// With minInterval 1.5, a re-entry 1.0 s after the last hit is ignored and one 2.0 s after
		// is accepted.
		if(dictActorEnter.TryGetValue(actor, out timeEnter) && minInterval > 0.0f && Time.time-timeEnter < minInterval) {
			Debug.Log("Ignore EFFECT");
			return;
		}
		dictActorEnter[actor] = Time.time;

		applyDamage(actor);

		if(hitEffectCenter) {
			createEffect(actor.myTransform.position+actor.getCharacterController().center);
		} else {
			createEffect(actor.myTransform.position);
		}
	}

	protected void applyDamage(GameActor actor) {
		actor.isSneaking = false;
		if(isPercentage) {
			// Percentages of max health: minDamage 50, maxDamage 100 and max health 200 give 100
			// and 200. The integer Random.Range excludes its upper bound, so the damage is 100 to
			// 199.
			int	dmgMin = (int)(minDamage*.01f*actor.getMaxHealth());
			int dmgMax = (int)(maxDamage*.01f*actor.getMaxHealth());
			actor.applyHealthChange(-1 * Random.Range(dmgMin, dmgMax), null);
		} else {
			actor.applyHealthChange(-1 * Random.Range(minDamage, maxDamage), null);
		}
		
		actor.gameModel.playSound(SoundPoolCombatSource.EventId.PAIN);
		actor.gameModel.playSound(SoundPoolCombatTarget.EventId.HIT);
		// vDir points flat from the collider's centre to the actor. A positive dot with the
		// actor's forward means the actor faces away from the trap, so the forward reactions are
		// used.
		Vector3 vDir = actor.myTransform.position-GetComponent<Collider>().bounds.center;
		vDir.y = 0;
		if(Vector3.Dot(vDir.normalized, actor.myTransform.forward)>0) {
			if(knockdown) {
				actor.gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.KnockdownForward, true);
			} else {
				actor.gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.HitBigForward, true);
			}
		} else {
			if(knockdown) {
				actor.gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.Knockdown, true);
			} else {
				actor.gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.HitBig, true);
			}
		}

		if(returnOnHit) {
			// Returns this trap object to the pool after the hit has been applied.
			ObjectPoolMgr.instance.returnObject(this.gameObject);
		}
	}
}
