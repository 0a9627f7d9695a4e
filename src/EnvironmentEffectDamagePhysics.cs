/*
 * Same damage as the base, applied only while the root's rigidbody is moving. A sleeping body, or
 * a speed under minVelocity (0.3 by default), deals nothing. With no rigidbody on the root, the
 * trap damages like its base.
 */
using UnityEngine;

public class EnvironmentEffectDamagePhysics : EnvironmentEffectDamage {
	public float minVelocity = 0.3f;

	protected Rigidbody rb;

	protected override void onEffectEnter(GameActor actor) {
		if(rb == null) {
			// The lookup is cached after the first entry that finds a rigidbody; while none is
			// found, it is retried on each entry.
			rb = transform.root.GetComponent<Rigidbody>();
		}
		if(rb != null) {
			if(rb.IsSleeping()) return;
			if(rb.velocity.magnitude < minVelocity) return;
		}

		if(dictActorEnter.TryGetValue(actor, out timeEnter) && minInterval > 0.0f && Time.time-timeEnter < minInterval) {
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
}
