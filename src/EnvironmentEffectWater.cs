/*
 * Water volume that follows every actor inside it frame by frame, switching swimming state, ripple
 * rings, fog and looping sound. Entering during PLAY creates a ring object and a WaterEffectInfo
 * entry, then starts trackWater. trackWater runs while that entry exists, so exit, which removes
 * it, ends the coroutine. Depth from MyGameMgr.isWater selects swimming (over 1), wading (over
 * 0.1) or dry behaviour. In water, the coroutine also pulls the actor's vertical movement toward a
 * floating height.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Per-actor state: the ripple ring object and whether the actor was in water on the last tracked
/// frame.
/// </summary>
public class WaterEffectInfo {
	public bool isInWater = false;
	public GameObject objRing;
}

public class EnvironmentEffectWater : EnvironmentEffectActor {
	public Color fogColor = new Color(.20f, .20f, .32f, 1.0f);
	public GameObject prefabWaterRing;
	public AudioClip clipSwim;
	public AudioClip clipExit;

	protected Vector3 posRing;
	protected Dictionary<GameActor, WaterEffectInfo> dictWaterInfo = new Dictionary<GameActor, WaterEffectInfo>();
	protected WaterEffectInfo tmpWaterInfo;
	private float waterDepth;
	private float surfaceY;
	
	void Awake() {
		// Adds a linear-rolloff source only when none exists. Either way the source loops and does
		// not start on its own.
		if(GetComponent<AudioSource>() == null) {
			gameObject.AddComponent<AudioSource>();
			GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear;
		}
		GetComponent<AudioSource>().playOnAwake = false;
		GetComponent<AudioSource>().loop = true;
	}

	void Start () {
	}
	
	protected override void onEffectEnter(GameActor actor) {
		if(MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY) return;
		// The entry check stops a second coroutine and ring for an actor that is already tracked.
		if(!dictWaterInfo.ContainsKey(actor)) {
			GameObject objWaterRing = (GameObject)GameObject.Instantiate(this.prefabWaterRing);
			tmpWaterInfo = new WaterEffectInfo();
			tmpWaterInfo.objRing = objWaterRing;
			tmpWaterInfo.isInWater = false;
			dictWaterInfo.Add(actor, tmpWaterInfo);
			StartCoroutine(trackWater(actor));
		}
	}

	protected override void onEffectExit(GameActor actor) {
		// Stops the ring emitting and destroys it after 2 s so the existing ripples can fade. The
		// entry is removed even without a ring, which ends trackWater.
		if(dictWaterInfo.TryGetValue(actor, out tmpWaterInfo)) {
			tmpWaterInfo.objRing.GetComponent<ParticleEmitter>().emit = false;
			Destroy(tmpWaterInfo.objRing, 2.0f);
		}
		dictWaterInfo.Remove(actor);
		onStopSwimming(actor);
		if(actor.isPlayer()) {
			MyGameMgr.getInstance().applyDefaultFog();
			stopWaterSound();
		}
	}

	protected IEnumerator trackWater(GameActor actor) {
		// tmpWaterInfo is a shared field, but this loop condition reassigns it every frame before
		// use, and no other coroutine runs until the yield.
		while(dictWaterInfo.TryGetValue(actor, out tmpWaterInfo)) {
			if(actor.myTransform == null) {
				dictWaterInfo.Remove(actor);
				yield break;
			}

			posRing = actor.myTransform.position;
			MyGameMgr.getInstance().isWater(actor.myTransform.position, out waterDepth, out surfaceY);
			actor.waterDepth = waterDepth;
			// Swimming needs more than 1 unit of depth; climbing or dead actors fall through to
			// the dry branch.
			if(waterDepth > 1.0f && !actor.isClimbing && !actor.isDead) {
				if(actor.myTransform.position.y < surfaceY-2f) {
					// More than 2 units below the surface, the ring is moved far below the scene,
					// hiding it.
					posRing.y = -9999;
				} else {
					posRing.y = surfaceY+0.04f;
					posRing += actor.myTransform.forward*0.5f;
				}

				// Underwater means more than 1.35 below the surface: with the surface at 10, y 8.5
				// is underwater and y 8.8 is not.
				if(actor.myTransform.position.y < surfaceY-1.35f) {
					actor.isUnderwater = true;
				} else {
					actor.isUnderwater = false;
				}

				if(!actor.isSwimming) {
					onStartSwimming(actor);
				}

				tmpWaterInfo.isInWater = true;
				if(actor.isPlayer()) {
					playWaterSound(clipSwim);
					if(CameraMgr.instance.camMain.transform.position.y < surfaceY) {
						MyGameMgr.getInstance().applyCustomFog(fogColor, 0.0f, 40.0f);
					} else {
						MyGameMgr.getInstance().applyDefaultFog();
					}
				}
			} else if(waterDepth > 0.1f && !actor.isClimbing && !actor.isDead) {
				posRing.y = surfaceY+0.04f;
				posRing += actor.myTransform.forward*0.5f;

				if(actor.isSwimming) {
					onStopSwimming(actor);
				}
				tmpWaterInfo.isInWater = true;
				if(actor.isPlayer()) {
					MyGameMgr.getInstance().applyDefaultFog();
					stopWaterSound();
				}
			} else {
				posRing.y = -10000;
				if(actor.isSwimming) {
					onStopSwimming(actor);
				}
				// The exit clip plays only on the frame the actor leaves water, since isInWater is
				// cleared right after, and not while sneaking.
				if(tmpWaterInfo.isInWater && !actor.isSneaking && clipExit != null) {
					SoundPoolMgr.instance.playClip(actor.gameObject, clipExit);
				}
				tmpWaterInfo.isInWater = false;
				if(actor.isPlayer()) {
					MyGameMgr.getInstance().applyDefaultFog();
					stopWaterSound();
				}
			}

			tmpWaterInfo.objRing.transform.position = posRing;

			// Ripples are emitted only while the actor is in water and moving.
			if(!tmpWaterInfo.isInWater) {
				tmpWaterInfo.objRing.GetComponent<ParticleEmitter>().emit = false;
			} else { 
				if(actor.moveDir == Vector3.zero) {
					tmpWaterInfo.objRing.GetComponent<ParticleEmitter>().emit = false;
				} else {
					tmpWaterInfo.objRing.GetComponent<ParticleEmitter>().emit = true;
				}
				if(actor.myTransform.position.y > surfaceY-1.1f) {
					// Above the float level surfaceY-1.1, downward motion is capped at -1 and
					// upward motion cancelled. Gravity scaled by the height above that level is
					// then added. With the surface at 5 and the actor at 4.4, the scale is 0.5.
					actor.moveY = Mathf.Clamp(actor.moveY, -1.0f, 0.0f);
					actor.moveY += GameActor.DEFAULT_GRAVITY*(actor.myTransform.position.y-(surfaceY-1.1f))*Time.deltaTime;
				} else {
					// Below the float level, vertical motion decays toward zero instead.
					actor.moveY = Mathf.Lerp(actor.moveY, 0, Time.deltaTime);
				}
			}
			yield return null;
		}
	}

	protected void playWaterSound(AudioClip clip) {
		if(GetComponent<AudioSource>().clip != clip) {
			GetComponent<AudioSource>().clip = clip;
		}
		if(!GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Play();
		}
	}

	protected void stopWaterSound() {
		if(GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Stop();
		}
	}

	/// <summary>
	/// The splash spawns at the ring position this frame's tracking computed.
	/// </summary>
	protected void onStartSwimming(GameActor actor) {
		if(actor == null) return;
		if(!actor.isSwimming) {
			createEffect(posRing);
		}
		print("onStartSwimming: "+actor.name);
		actor.isSwimming = true;
		actor.waterEffect = this;
		StartCoroutine(doUpdateAnimTree(actor));
	}

	/// <summary>
	/// Waits one frame so the swimming flags are set before the animation state is reset.
	/// </summary>
	private IEnumerator doUpdateAnimTree(GameActor actor) {
		yield return null;
		actor.gameModel.animatorGameModel.resetAnimationState();
	}

	private void onStopSwimming(GameActor actor) {
		// Acts only for the volume that started the swim, so leaving an overlapping water volume
		// does not clear another volume's swim state.
		if(actor.waterEffect == this) {
			actor.isSwimming = false;
			actor.isUnderwater = false;
			actor.waterEffect = null;
			StartCoroutine(doUpdateAnimTree(actor));
		}
	}
}
