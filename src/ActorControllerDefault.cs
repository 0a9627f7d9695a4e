using UnityEngine;

public class ActorControllerDefault : ActorController
{
	protected GameActor m_actor;
	public bool doMovement = true;

	private void Awake()
	{
		myTransform = transform;
		m_actor = GetComponent<GameActor>();

		// Registered with 0.25, so onUpdate, and with it path recalculation, runs on that interval
		// rather than every frame, while updateFrame turns on per-frame onFrame for steering.
		GameMgr.registerGameBehaviour(this, 0.25f);

		updateFrame = true;
	}

	override public void onGameInit(InitLevel level)
	{
		if (level == InitLevel.ZERO)
		{
		}
		else if (level == InitLevel.THREE)
		{
			// Seeking the current position means the actor stands still until something assigns a
			// new seekPos.
			seekPos = myTransform.position;
			initPathing();
		}

	}

	override public void onUpdate()
	{
		if (doMovement == false)
		{
			return;
		}

		updatePath();
	}

	override public void onFrame()
	{
		if (doMovement == false)
		{
			return;
		}

		// Cleared every frame so a dead or arrived actor does not keep the previous frame's
		// direction.
		m_actor.moveDir = Vector3.zero;
		if (m_actor.isDead == true)
			return;

		// move actor toward current seek position (if not there)
		if (isAtSeekPos() == false)
		{
			// Without a complete path the actor steers straight at the target and may be blocked
			// by obstacles.
			if (pathFound == false)
			{
				m_actor.updateMoveDir(seekPos);
			}
			else
			{
				// while there's a next path pos AND its close to the current actor position
				// advance to next path position, otherwise break out of loop
				while (isAtNextPathPos())
				{
					if (nextPathPos() == false)
						break;
				}

				m_actor.updateMoveDir(nextPos);
			}
		}

		// Called even when already at seekPos so the zeroed moveDir is applied.
		m_actor.doMovement();
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(seekPos, 0.5f);
		if (path != null)
		{
			for (int n = 0; n < path.corners.Length - 1; n++)
				Gizmos.DrawLine(path.corners[n], path.corners[n + 1]);
		}
	}
}
