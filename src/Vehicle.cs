using UnityEngine;

/// <summary>
/// A mount in the world (a horse). Activating it puts the player on it; while ridden it is carried
/// under its rider, and its GameModelRidable turns the rider's input into the ride's speed and
/// direction.
/// </summary>
public class Vehicle : MonoBehaviour
{
	public GameModelRidable gameModelRidable;

	protected GameActor rider;
	protected Transform tParentDefault;
	protected Collider myCollider;

	void Awake()
	{
		if (gameModelRidable == null)
		{
			gameModelRidable = GetComponentInChildren<GameModelRidable>();
		}
		if (gameModelRidable == null)
		{
			gameModelRidable = gameObject.AddComponent<GameModelRidable>();
		}
		myCollider = GetComponent<Collider>();
	}

	public GameActor getRider()
	{
		return rider;
	}

	/// <summary>
	/// Tapped in the world: the player mounts.
	/// </summary>
	public void onActivate()
	{
		if (PlayerInterface.instance == null || PlayerInterface.instance.currentActor == null)
		{
			return;
		}
		GameActor actor = PlayerInterface.instance.currentActor;
		if (!actor.mount(this) && !actor.canRideHere())
		{
			actor.onGameMessage("You can't ride here.");
		}
	}

	/// <summary>
	/// The rider took the saddle: the mount moves with the rider from now on.
	/// </summary>
	public void onMount(GameActor actor)
	{
		rider = actor;
		tParentDefault = transform.parent;
		Vector3 dir = transform.forward;
		dir.y = 0f;
		// the rider takes the mount's place and heading
		actor.myTransform.position = transform.position;
		if (dir.sqrMagnitude > 0.0001f)
		{
			actor.myTransform.rotation = Quaternion.LookRotation(dir);
		}
		transform.parent = actor.myTransform;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		if (myCollider != null)
		{
			myCollider.enabled = false;
		}
		gameModelRidable.onMount(actor);
	}

	/// <summary>
	/// The rider got off: the mount stays where it is.
	/// </summary>
	public void onDismount(GameActor actor, bool immediate)
	{
		transform.parent = tParentDefault;
		rider = null;
		if (myCollider != null)
		{
			myCollider.enabled = true;
		}
		gameModelRidable.onDismount();
	}

	/// <summary>
	/// One frame of riding with the rider's moveDir as the reins.
	/// </summary>
	public void updateRide(GameActor actor, float dt)
	{
		gameModelRidable.updateRide(actor.moveDir, dt);
	}
}
