/*
 * Trigger volume that reacts to actors entering and leaving it. OnTriggerEnter keeps only
 * colliders on the actor layer that carry a living GameActor, and only the current player actor
 * when playerOnly is set. It passes them to the overridable onEffectEnter, which here just spawns
 * the effect prefab at the actor. OnTriggerExit passes any GameActor to onEffectExit, which does
 * nothing here. Both handlers return early while GameMgr.instance is null.
 */
using UnityEngine;

public class EnvironmentEffectActor : MonoBehaviour {
	public GameObject objEffectPrefab;
	public bool playerOnly = false;
	public float effectDuration = 2.0f;

	void OnTriggerEnter(Collider other) {
		if(GameMgr.instance == null) return;
		if(other.gameObject.layer == MyGameMgr.LAYER_ACTOR) {
			GameActor actor = other.gameObject.GetComponent<GameActor>();
			if(actor != null && !actor.isDead) {
				if(playerOnly) {
					if(actor == PlayerInterface.instance.currentActor) {
						onEffectEnter(actor);
					}
				} else { 
					onEffectEnter(actor);
				}
			}
		}
	}

	protected virtual void onEffectEnter(GameActor actor) {
		createEffect(actor.myTransform.position);
	}

	void OnTriggerExit(Collider other) {
		if(GameMgr.instance == null) return;
		if(other.gameObject.layer == MyGameMgr.LAYER_ACTOR) {
			GameActor actor = other.gameObject.GetComponent<GameActor>();
			if(actor != null) {
				if(playerOnly && actor == PlayerInterface.instance.currentActor) {
					onEffectExit(actor);
				} else { 
					onEffectExit(actor);
				}
			}
		}
	}

	protected virtual void onEffectExit(GameActor actor) {
	}

	public void createEffect() {
		createEffect(this.transform.position);
	}

	/// <summary>
	/// With no prefab assigned, nothing is spawned. The spawned instance is not parented or
	/// destroyed here.
	/// </summary>
	public void createEffect(Vector3 pos) {
		if(objEffectPrefab != null) {
			GameObject objEffect = (GameObject)Instantiate(objEffectPrefab);
			objEffect.transform.position = pos;
		}
	}
}
