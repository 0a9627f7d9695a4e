/*
 * Kills any entering actor: spawns the effect, then subtracts max health plus one.
 */
using UnityEngine;

public class EnvironmentEffectDeathZone : EnvironmentEffectActor {

	protected override void onEffectEnter(GameActor actor) {
		createEffect(actor.myTransform.position);
		actor.applyHealthChange(-1*(actor.getMaxHealth()+1), null);
	}
}
