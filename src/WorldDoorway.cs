/*
 * Teleports the player actor to tDestination behind a fade to white, opening and closing a door
 * model around the move. Unlock conditions collected in Awake gate use, and with hideIfLocked they
 * also switch the object's layer every two seconds. onActivate runs a one-second cooldown, the
 * condition check and the KeyLock check before starting handleActivate. That coroutine opens the
 * door, waits for the fader callback to set movePlayer, places and grounds the player, clears
 * targets, then closes the door and restores the game GUI.
 */
using UnityEngine;
using System.Collections;

// NOTE: The GameObject can have animation with a clip named "open" that will be played.

public class WorldDoorway : MonoBehaviour {
	
	public static string ANIM_OPEN = "open";
	public Transform tDestination;
	public bool showOnLocalMap = true;
	public GameObject objAnimate;
	public bool hideIfLocked;
	public ConditionDef[] unlockConditions;
	/// <summary>
	/// Time.time before which onActivate ignores calls.
	/// </summary>
	protected float timeNextReady = 0f;
	/// <summary>
	/// Captured in Start. rotateDoorway swings from it, and handleActivate snaps back to it when
	/// there is no open clip.
	/// </summary>
	protected Quaternion qStartLocalRotation;
	protected ConditionalDataDef condDataDef;
	/// <summary>
	/// Set by fadeStatus from the fader callback. handleActivate polls it each frame to learn when
	/// the screen is fully faded.
	/// </summary>
	protected bool movePlayer;

	// Use this for initialization
	void Awake() {
		// Null entries in the inspector array are skipped.
		condDataDef = new ConditionalDataDef ();
		if (unlockConditions != null) {
			for (int i = 0; i < unlockConditions.Length; ++i) {
				if (unlockConditions [i] != null) {
					condDataDef.addCondition (unlockConditions [i]);
				}
			}
		}
	}

	void Start () {
		// Without a GameMgr, qStartLocalRotation keeps its default value and no map icon is added.
		if (GameMgr.instance == null) {
			return;
		}
		if (objAnimate != null) {
			qStartLocalRotation = objAnimate.transform.localRotation;
		}

		// Hidden doors never get a map icon. Their layer is set now and then refreshed every two
		// seconds.
		if (hideIfLocked) {
			if (GameMgr.instance != null) {
				updateVisibility();
				InvokeRepeating("updateVisibility", 2f, 2f);
			}
		} else if (showOnLocalMap) {
			KGFMapIcon mapIcon = gameObject.AddComponent<KGFMapIcon> ();
			mapIcon.itsDataMapIcon.itsCategory = "zone";
			mapIcon.SetTextureIcon (MyGameMgr.getInstance().iconTexZone);
			mapIcon.SetColor (Color.cyan);
			mapIcon.itsDataMapIcon.itsIconScale = 0.1f;
		}
	}

	/// <summary>
	/// Moving the object off the activatable layer is how a locked, hidden door drops out of use.
	/// </summary>
	protected void updateVisibility() {
		// If any unlock flags are set, we toggle the collider
		if (condDataDef.isConditionsMet () == false) {
			gameObject.layer = MyGameMgr.LAYER_DEFAULT;	// So it never collides
		} else {
			gameObject.layer = MyGameMgr.LAYER_ACTIVATABLE;
		}
	}

	public void onActivate() {
		// For example, after an activation accepted at 10.0 s, calls before 11.0 s return here.
		if (Time.time < timeNextReady) {
			return;
		}

		if (condDataDef.isConditionsMet() == false) {
			MyGameMgr.getInstance().showMessage("The door is sealed.");
			return;
		}

		// The sealed message comes before the KeyLock check, and the cooldown below is armed only
		// once every check has passed.
		if (!KeyLock.tryActivate(gameObject)) {
			return;
		}
		timeNextReady = Time.time + 1f;
		print ("activate world doorway: " + gameObject.name);
		StartCoroutine(handleActivate());
	}

	/// <summary>
	/// Only STATUS_FADE1 matters. handleActivate treats it as the moment to move the player.
	/// </summary>
	protected void fadeStatus(int status) {
		if (status == GuiFader.STATUS_FADE1) {
			movePlayer = true;
		}
	}

	protected bool hasOpenAnimation() {
		// objAnimate must be non-null here, and both callers check it first.
		if (objAnimate.GetComponent<Animation>() != null && objAnimate.GetComponent<Animation>()[ANIM_OPEN] != null) {
			return true;
		}
		return false;
	}

	protected IEnumerator handleActivate() {
		SimpleGUI.instance.hideAllElements ();

		if (objAnimate != null) {
			if (hasOpenAnimation()) {
				objAnimate.GetComponent<Animation>()[ANIM_OPEN].time = 0;
				objAnimate.GetComponent<Animation>()[ANIM_OPEN].speed = 1f;
				objAnimate.GetComponent<Animation> ().CrossFade (ANIM_OPEN, 0f);
			} else {
				StartCoroutine(rotateDoorway ());
			}
		}
		if (GetComponent<AudioSource> () != null) {
			GetComponent<AudioSource> ().Play ();
		}

		// Reset before the fade starts so a true left from an earlier use cannot skip the wait.
		movePlayer = false;
		MyGameMgr.getInstance().getGuiFader().startFade (new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), 0.6f, true, fadeStatus);
		while (movePlayer == false) {
			yield return null;
		}
		Vector3 positionActual = tDestination.position;
		float height = 0f;
		// Snaps the destination to the ground when a height is found. For example, a height of
		// 12.3 gives y 12.35.
		if (MyGameMgr.getInstance().getWorldHeight(1f, positionActual, out height)) {
			positionActual.y = height + 0.05f;
		}
		// Only the marker's yaw is used, so a tilted marker does not tilt the player.
		PlayerInterface.instance.currentActor.setWorldPositionAndRotation(positionActual, Quaternion.Euler(0f, tDestination.rotation.eulerAngles.y, 0f));
		PlayerInterface.instance.currentActor.getCharacterController().Move(new Vector3(0f, -1f, 0f));	// Probe for ground

		// Clears NPC and player targets so none carry over from the old position.
		MyGameMgr.getInstance ().clearAllNpcTargets ();
		PlayerInterface.instance.currentActor.actorTarget = null;

		MyGameMgr.getInstance ().updateNearbyNpcs (false);

		yield return new WaitForSeconds(0.5f);

		if (objAnimate != null) {
			if (hasOpenAnimation()) {
				// Closes the door by playing the open clip backwards, from time 1 at speed -1.
				objAnimate.GetComponent<Animation>()[ANIM_OPEN].time = 1f;
				objAnimate.GetComponent<Animation>()[ANIM_OPEN].speed = -1f;
				objAnimate.GetComponent<Animation>().CrossFade(ANIM_OPEN, 0f);
			} else {
				objAnimate.transform.localRotation = qStartLocalRotation;
			}
		}
		// The GUI hidden at the start is shown again only when no cut scene is running. A riding
		// player is dismounted if the destination disallows riding.
		if (!CutScene.cutSceneIsRunning) {
			SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME);
			if(CameraMgr.instance.cameraModeId == CameraMgr.Mode.Ride && !PlayerInterface.instance.currentActor.canRideHere())
				PlayerInterface.instance.currentActor.dismount(true);
		}
	}

	/// <summary>
	/// Swings the door to 30 degrees less yaw over one second. For example, at 0.5 s t is 0.5 and
	/// the door has turned 15 degrees.
	/// </summary>
	protected IEnumerator rotateDoorway() {
		Transform tDoor = objAnimate.transform;
		float timeElapsed = 0f;
		const float timeToMove = 1.0f;
		bool done = false;
		Vector3 startingAngles = qStartLocalRotation.eulerAngles;
		Quaternion targetRotation = Quaternion.Euler (new Vector3 (startingAngles.x, startingAngles.y - 30, startingAngles.z));
		while (!done) {
			timeElapsed += Time.deltaTime;

			float t = timeElapsed / timeToMove;
			// Clamping t makes the last frame land exactly on the target before the loop ends.
			if (t >= 1.0f) {
				t = 1.0f;
				done = true;
			}
			tDoor.localRotation = Quaternion.Slerp (qStartLocalRotation, targetRotation, t);
			yield return null;
		}
	}

	/// <summary>
	/// A grey cube means no destination is assigned, and a green cube means one is.
	/// </summary>
	void OnDrawGizmos() {
		if (tDestination == null) {
			Gizmos.color = Color.grey;
		} else {
			Gizmos.color = Color.green;
		}
		Gizmos.DrawCube(transform.position, 1f * Vector3.one);
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.cyan;
		Gizmos.DrawRay(transform.position, transform.forward * 2f);
	}
}
