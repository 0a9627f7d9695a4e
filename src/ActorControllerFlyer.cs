using UnityEngine;

public class ActorControllerFlyer : ActorControllerDefault
{
	public float speedAscend = 4f;

	public override void onFrame()
	{
		if (doMovement == false)
		{
			return;
		}

		m_actor.moveDir = Vector3.zero;
		if (m_actor.isDead == true)
		{
			// A dead flyer keeps calling doMovement with a fixed downward speed of 3 so it drops
			// instead of freezing mid-air.
			m_actor.moveDir = -Vector3.up;
			m_actor.moveY = -3f;
			m_actor.doMovement();
			return;
		}

		// move actor toward current seek position (if not there)
		if (isAtSeekPos() == false)
		{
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

			// Vertical speed is the y part of the unit vector toward seekPos times speedAscend;
			// for example, a target 3 up and 4 across gives 0.6 * 4 = 2.4.
			m_actor.moveY = (seekPos - m_actor.myTransform.position).normalized.y * speedAscend;
		}
		else
		{
			// Stops climbing or sinking once within 0.6 units horizontally, even if the height
			// still differs.
			m_actor.moveY = 0;
		}

	
		m_actor.doMovement();
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(seekPos, 0.5f);
		if (path != null)
		{
			Debug.Log("path length drawn: " + path.corners.Length);
			for (int n = 0; n < path.corners.Length - 1; n++)
				Gizmos.DrawLine(path.corners[n], path.corners[n + 1]);
		}
	}
}
