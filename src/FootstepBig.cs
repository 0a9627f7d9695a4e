/*
 * Plays a heavy footstep when the actor has moved and paused enough and the ground is close below.
 * A step plays the sound, shakes the camera at this position and places an optional pooled
 * particle. Update does nothing until init supplies the actor. Unless requireMoving is off, steps
 * play only when the actor is in the NORMAL move state and grounded.
 */
using UnityEngine;

public class FootstepBig : MonoBehaviour
{
	public GameObject prefabParticle;

	public float moveSpeedScaleThreshold = 0.05f;

	public float minMoveDist = 4f;

	public float minInterval = 1f;

	public Vector2 camShake = new Vector2(0.1f, 0.3f);

	public float distance = 0.5f;

	public bool requireMoving = true;

	protected float timeLastStep;

	protected bool playFootsteps;

	protected RaycastHit hitInfo;

	protected Vector3 lastSoundPos;

	protected bool readyToStep;

	protected Transform myTransform;

	protected GameActor actor;

	private void Awake()
	{
		myTransform = base.transform;
	}

	public void init(GameActor actor)
	{
		this.actor = actor;
	}

	private void Update()
	{
		if (actor == null)
		{
			return;
		}
		playFootsteps = false;
		if (!requireMoving)
		{
			playFootsteps = true;
		}
		else if (actor.moveStateBase == Actor.MoveState.NORMAL && actor.getCharacterController().isGrounded)
		{
			playFootsteps = true;
		}
		if (!playFootsteps)
		{
			return;
		}
		// Readiness latches: once both thresholds pass, it stays set until a step plays. With the
		// defaults, that means more than 1 second and more than 4 units since the last step.
		if (!readyToStep && Time.time - timeLastStep > minInterval && (Vector3.Distance(lastSoundPos, myTransform.position) > minMoveDist))
		{
			readyToStep = true;
		}
		if (!readyToStep)
		{
			return;
		}
		// The ray goes straight down from this position, is distance long, and checks only the
		// world layer mask. If it hits nothing, the step waits while still ready.
		if (!Physics.Raycast(myTransform.position, -Vector3.up, distance, MyGameMgr.layerMaskWorld))
		{
			return;
		}
		base.GetComponent<AudioSource>().Play();
		CameraMgr.instance.shakeCamera(myTransform.position, camShake.x, camShake.y);
		if (prefabParticle != null)
		{
			GameObject objParticle = ObjectPoolMgr.instance.retrieveAutoObject(prefabParticle);
			objParticle.transform.position = myTransform.position;
			ObjectPoolMgr.instance.returnObject(objParticle, 2f, 1f);
		}
		// Saving position and time here restarts both thresholds for the next step.
		lastSoundPos = myTransform.position;
		readyToStep = false;
		timeLastStep = Time.time;
	}

	/// <summary>
	/// In the editor, draws the length of the downward ground ray.
	/// </summary>
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(base.transform.position, base.transform.position + -distance * Vector3.up);
	}
}
