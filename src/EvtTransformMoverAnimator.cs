using UnityEngine;
using System.Collections;

/// <summary>
/// Walks a named object through destination points at a fixed speed, optionally turning to face
/// each leg first, with its Animator's float paramMove set to the speed while it moves and back to
/// 0 at the end. The walk runs on the cut scene; the event completes when it ends, or at once when
/// waitTilFinished is false. A skip puts the object at the last point.
/// </summary>
public class EvtTransformMoverAnimator : CutSceneEvent
{
	protected string objName;
	protected Transform[] tDestPos;
	protected float speed;
	protected bool faceDirFirst;
	protected string paramMove;
	protected bool waitTilFinished;

	protected Transform tObj;
	protected Animator animator;
	protected Coroutine routine;
	protected bool isMoving;

	public static EvtTransformMoverAnimator create(string objName, Transform[] tDestPos, float speed, bool faceDirFirst, string paramMove, bool waitTilFinished)
	{
		EvtTransformMoverAnimator evt = (EvtTransformMoverAnimator)ScriptableObject.CreateInstance(typeof(EvtTransformMoverAnimator));
		evt.objName = objName;
		evt.tDestPos = tDestPos;
		evt.speed = speed;
		evt.faceDirFirst = faceDirFirst;
		evt.paramMove = paramMove;
		evt.waitTilFinished = waitTilFinished;
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		GameObject obj = GameObject.Find(objName);
		if (obj == null || tDestPos == null || tDestPos.Length == 0 || speed <= 0f) {
			setComplete();
			return;
		}

		tObj = obj.transform;
		animator = obj.GetComponentInChildren<Animator>();
		isMoving = true;
		routine = cs.StartCoroutine(doMove());

		if (!waitTilFinished) {
			setComplete();
		}
	}

	public override void onSkip(CutScene cs)
	{
		if (!isMoving) {
			return;
		}
		if (routine != null) {
			cs.StopCoroutine(routine);
		}
		Transform tLast = tDestPos[tDestPos.Length - 1];
		if (tLast != null) {
			tObj.position = tLast.position;
		}
		finishMove();
	}

	protected void setMoveParam(float value)
	{
		if (animator != null && Util.isValid(paramMove)) {
			animator.SetFloat(paramMove, value);
		}
	}

	protected void finishMove()
	{
		isMoving = false;
		setMoveParam(0f);
		setComplete();
	}

	protected IEnumerator doMove()
	{
		for (int i = 0; i < tDestPos.Length; i++) {
			if (tDestPos[i] == null) {
				continue;
			}
			Vector3 target = tDestPos[i].position;

			Vector3 dir = target - tObj.position;
			dir.y = 0f;
			if (dir.sqrMagnitude > 0.0001f) {
				dir.Normalize();
				if (faceDirFirst) {
					// Turns in place until within about eight degrees of the leg's heading.
					while (Vector3.Dot(tObj.forward, dir) < 0.99f) {
						tObj.rotation = Quaternion.Slerp(tObj.rotation, Quaternion.LookRotation(dir), Time.deltaTime * 8f);
						yield return null;
					}
				}
				tObj.rotation = Quaternion.LookRotation(dir);
			}

			setMoveParam(speed);
			while (Vector3.Distance(tObj.position, target) > 0.01f) {
				tObj.position = Vector3.MoveTowards(tObj.position, target, speed * Time.deltaTime);
				yield return null;
			}
		}
		finishMove();
	}
}
