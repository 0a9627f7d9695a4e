/*
 * Spawns the effect where the entering actor stands, then moves that actor to tDestination's
 * position.
 */
using UnityEngine;

public class EnvironmentEffectTeleport : EnvironmentEffectActor {
	public Transform tDestination;
	
	protected override void onEffectEnter(GameActor actor) {
		createEffect(actor.myTransform.position);
		actor.myTransform.position = tDestination.position;
	}
}
