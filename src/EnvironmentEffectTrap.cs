/*
 * Trigger trap that releases a talent on each non-player actor, then animates a moving part.
 * Entering actors must be on the actor layer, alive, not the player and not already in listActors.
 * Because entries are only ever added to listActors, each actor triggers the trap at most once.
 * Exits go to an empty onEffectExit. Once any actor has triggered it, Update keeps easing
 * tMovingPart toward tMovingPartDest.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentEffectTrap : MonoBehaviour {
	public GameObject objEffectPrefab;
	public string talentId;
	public int talentRank;
	public Transform tMovingPart;
	public Transform tMovingPartDest;
	public float effectDuration = 2.0f;

	protected List<GameActor> listActors = new List<GameActor>();

	void OnTriggerEnter(Collider other) {
		if(GameMgr.instance == null) return;
		if(other.gameObject.layer == MyGameMgr.LAYER_ACTOR) {
			GameActor actor = other.gameObject.GetComponent<GameActor>();
			if(actor != null && !actor.isDead && !actor.isPlayer() && !listActors.Contains(actor)) {
				onEffectEnter(actor);
			}
		}
	}

	protected virtual void onEffectEnter(GameActor actor) {
		listActors.Add(actor);
		createEffect(actor.myTransform.position);
		// talentRank indexes the level list of talentId's definition directly, so it must be a
		// valid index there.
		TalentLevel level = TalentDefMgr.getTalentDef(talentId).talentLevels[talentRank];
		TalentActivation ta = new TalentActivation(actor, level);
		ta.releaseOnActor(actor);
	}

	void Update() {
		if(listActors.Count > 0) {
			// Closes about 3*deltaTime of the remaining gap each frame, e.g. 5% at 60 fps, so the
			// part slows as it nears the destination.
			this.tMovingPart.position = Vector3.Lerp(this.tMovingPart.position, this.tMovingPartDest.position, 3.0f*Time.deltaTime);
		}
	}

	void OnTriggerExit(Collider other) {
		if(GameMgr.instance == null) return;
		if(other.gameObject.layer == MyGameMgr.LAYER_ACTOR) {
			GameActor actor = other.gameObject.GetComponent<GameActor>();
			if(actor != null && !actor.isPlayer()) {
				onEffectExit(actor);
			}
		}
	}

	protected virtual void onEffectExit(GameActor actor) {
	}

	public void createEffect() {
		createEffect(this.transform.position);
	}

	public void createEffect(Vector3 pos) {
		if(objEffectPrefab != null) {
			GameObject objEffect = (GameObject)Instantiate(objEffectPrefab);
			objEffect.transform.position = pos;
		}
	}
}
