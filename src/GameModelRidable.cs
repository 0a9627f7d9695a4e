using UnityEngine;

/// <summary>
/// The model of a mount: it speeds up toward the rider's input, slows down without it, and keeps
/// the direction it was last steered in.
/// </summary>
public class GameModelRidable : GameModel
{
	public float maxRideSpeed = GameActor.RIDE_SPEED_MAX;
	public float acceleration = 8f;
	public float deceleration = 14f;

	public Vector3 moveDir;
	public float currentRideSpeed;

	protected GameActor rider;

	void Awake()
	{
		if (animator == null)
		{
			animator = GetComponentInChildren<Animator>();
		}
	}

	// A mount has no actor of its own; its rider comes with onMount.
	void Start()
	{
	}

	void Update()
	{
		if (animator != null)
		{
			animator.SetFloat(AnimatorGameModel.PARAM_SPEED, maxRideSpeed > 0f ? currentRideSpeed / maxRideSpeed : 0f);
		}
	}

	public void onMount(GameActor actor)
	{
		rider = actor;
		moveDir = actor.myTransform.forward;
		currentRideSpeed = 0f;
	}

	public void onDismount()
	{
		rider = null;
		currentRideSpeed = 0f;
	}

	/// <summary>
	/// Input of full length asks for the full speed; the speed changes by acceleration or
	/// deceleration per second toward it.
	/// </summary>
	public void updateRide(Vector3 input, float dt)
	{
		input.y = 0f;
		float power = Mathf.Clamp01(input.magnitude);
		if (power > 0.01f)
		{
			moveDir = input.normalized;
		}
		float targetSpeed = power * maxRideSpeed;
		float rate = targetSpeed > currentRideSpeed ? acceleration : deceleration;
		currentRideSpeed = Mathf.MoveTowards(currentRideSpeed, targetSpeed, rate * dt);
	}
}
