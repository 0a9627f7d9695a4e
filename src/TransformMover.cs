/*
 * Walks a GameObject across the ground to a target point in a coroutine. It can turn to face the
 * target first and cross-fades turn, move and idle animations. During the delay the object sinks
 * toward ground height, then it turns, then it walks. The scratch fields h and tmpPos are shared
 * with clampToGround.
 */
using UnityEngine;
using System.Collections;

public class TransformMover : MonoBehaviour
{
	public bool faceDirFirst;
	public float speed;
	public string animTurn;
	public string animMove;
	public string animIdle;

	protected Transform myTransform;

	private float h;
	private Vector3 tmpPos;

	//--------------------------------------------------

	public static void configure(GameObject obj, Vector3 pos, float speed, bool faceDirFirst, string animTurn, string animMove, string animIdle)
	{
		// Reuses an existing mover on the object and adds one only when none is present.
		TransformMover mover = obj.GetComponent<TransformMover>();
		if (mover == null)
		{
			mover = obj.AddComponent<TransformMover>();
		}

		mover.speed = speed;
		mover.faceDirFirst = faceDirFirst;
		mover.animTurn = animTurn;
		mover.animMove = animMove;
		mover.animIdle = animIdle;

		mover.startMove(pos, 2.0f);
	}

	//--------------------------------------------------

	private void Awake()
	{
		myTransform = transform;
	}

	//--------------------------------------------------

	private void Start()
	{
	}

	//--------------------------------------------------

	public void startMove(Vector3 pos, float delay)
	{
		// Cancels any earlier doMove on this component, so a new target replaces the old one.
		StopAllCoroutines();
		StartCoroutine(doMove(pos, delay));
	}

	//--------------------------------------------------

	private IEnumerator doMove(Vector3 pos, float delay)
	{
		// The heading is flattened to the horizontal plane and fixed here, and later steps move
		// along it without re-aiming.
		Vector3 dir = pos - myTransform.position;
		dir.y = 0.0f;
		dir.Normalize();
		bool done = false;

		if (delay > 0.0f)
		{
			float timeElapsed = 0.0f;
			while (!done)
			{
				// While above the ground height, the object falls at 10 units per second without
				// being clamped, so one frame can leave it slightly below.
				if (MyGameMgr.getInstance().getWorldHeight(myTransform.position, out h))
				{
					tmpPos = myTransform.position;
					if (tmpPos.y > h)
					{
						myTransform.position += -10.0f * Vector3.up * Time.deltaTime;
					}
				}

				if (timeElapsed >= delay)
				{
					done = true;
				}

				timeElapsed += Time.deltaTime;
				yield return null;
			}
		}

		done = false;
		if (faceDirFirst)
		{
			if (Util.isValid(animTurn))
			{
				GetComponent<Animation>()[animTurn].layer = 1;
				GetComponent<Animation>()[animTurn].wrapMode = WrapMode.Loop;
			}

			
			while (!done)
			{
				// Turning ends within about 8 degrees (dot 0.99), and each frame slerps part of
				// the remaining angle.
				if (Vector3.Dot(myTransform.forward, dir) >= 0.99f)
				{
					done = true;
				}
				else
				{
					myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * 8.0f);

					if (Util.isValid(animTurn))
					{
						GetComponent<Animation>().CrossFade(animTurn);
					}
				}

				yield return null;
			}
		}

		if (Util.isValid(animMove))
		{
			GetComponent<Animation>()[animMove].layer = 1;
			GetComponent<Animation>()[animMove].wrapMode = WrapMode.Loop;
		}

		done = false;

		while (!done)
		{
			tmpPos = myTransform.position;
			// Only horizontal distance counts, because the target height is copied onto the
			// current position.
			tmpPos.y = pos.y;
			// Beyond 1 unit the object moves at full speed and is snapped to the ground. From 0.3
			// to 1 unit, speed scales with distance, so 0.5 units away gives half speed. Within
			// 0.3 units the move ends.
			if (Vector3.Distance(pos, tmpPos) > 1.0f)
			{
				myTransform.position += dir * speed * Time.deltaTime;
				clampToGround();

				if (animMove != null)
				{
					GetComponent<Animation>().CrossFade(animMove);
				}
			}
			else if (Vector3.Distance(pos, tmpPos) > 0.3f)
			{
				myTransform.position += dir * (Vector3.Distance(pos, tmpPos) * speed * Time.deltaTime);

				if (Util.isValid(animMove))
				{
					GetComponent<Animation>().CrossFade(animMove);
				}
			}
			else
			{
				done = true;
			}

			yield return null;
		}

		if (Util.isValid(animIdle))
		{
			GetComponent<Animation>().CrossFade(animIdle);
		}
	}

	//--------------------------------------------------

	protected void clampToGround()
	{
		// The position is left unchanged when the height query fails.
		if (MyGameMgr.getInstance().getWorldHeight(myTransform.position, out h))
		{
			tmpPos = myTransform.position;
			tmpPos.y = h;
			myTransform.position = tmpPos;
		}
	}
}
