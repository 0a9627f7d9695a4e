/*
 * Runs a follow camera. Each LateUpdate, a created target object eases toward the followed
 * transform plus a height offset. The camera is then pushed along its forward axis to stay between
 * minDistance and maxDistance, matched to the target's height, and turned toward the target.
 * Horizontal drags inside a vertical band of the screen arrive through SimpleGUI and orbit the
 * camera around that target. init must run before LateUpdate, because it creates the target and
 * caches the transform.
 */
using UnityEngine;

public class CameraFollow : SimpleGUIElement
{
	public Transform tFollow;
	public float minDistance;
	public float maxDistance;
	
	public float followOffsetY = 2f;
	public float dampFactor = 6f;
	public float turnSpeed = 20f;
	public float minRelY = 0.2f;
	public float maxRelY = 0.85f;
	
	protected Vector3 vOffset;
	protected Transform tCamTarget;
	protected Vector3 myTargetPos;
	public bool enableSwipeToLook;
	
	protected Quaternion qTarget;
	protected float screenYMin;
	protected float screenYMax;
	
	void Start()
	{
	}

	public override void init()
	{
		myTransform = transform;
		GameObject go = new GameObject("CameraTarget");
		// When no transform is assigned, the object tagged Player is used.
		if (tFollow == null) {
			tFollow = GameObject.FindGameObjectWithTag("Player").transform;
		}
		tCamTarget = go.transform;
		
		vOffset.y = followOffsetY;
		
		guiLayer = -10;
		
		screenYMin = minRelY * Screen.height;
		screenYMax = maxRelY * Screen.height;
		
		SimpleGUI.instance.addElement(this, true);
	}
	
	protected float tmp;
	protected float lastTurnSpeed;
	
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		tmp = 0f;
		if (Mathf.Abs(posDelta.x)>0f) {
			// Half of the previous turn is carried into this one as decaying momentum; on frames
			// with no horizontal movement, lastTurnSpeed is left unchanged.
			tmp = posDelta.x * turnSpeed * Time.deltaTime + lastTurnSpeed * 0.5f;
			lastTurnSpeed = tmp;
		}
		if (tmp!=0f) {
			myTransform.RotateAround(tCamTarget.position, Vector3.up, tmp);
		}
		
		return true;
	}
	
	void LateUpdate()
	{
		tCamTarget.position = Vector3.Lerp(tCamTarget.position, tFollow.position + vOffset, Time.deltaTime * dampFactor);
		
		myTargetPos = myTransform.position;
		float tmpDist = Vector3.Distance(myTransform.position, tCamTarget.position);
		if (tmpDist > maxDistance) {
			float excessDistance = tmpDist - maxDistance;
			myTargetPos = myTransform.position + myTransform.forward * excessDistance;
		} else if (tmpDist < minDistance) {
			// Here excessDistance is negative, so moving along forward backs the camera away; for
			// example, a distance of 1 with minDistance 3 moves it 2 units back.
			float excessDistance = tmpDist - minDistance;
			myTargetPos = myTransform.position + myTransform.forward * excessDistance;
		}
		
		myTargetPos.y = tCamTarget.position.y;
		myTransform.position = Vector3.Lerp(myTransform.position, myTargetPos, Time.deltaTime * dampFactor);
		Vector3 tmpVec = tCamTarget.position - myTransform.position;
		tmpVec.Normalize();
		
		myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(tmpVec), Time.deltaTime * dampFactor);
	}
	
	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		// Touches below minRelY or above maxRelY of the screen height are not taken by the camera.
		if (pos.y < screenYMin) {
			return false;
		} else if (pos.y > screenYMax) {
			return false;
		}
		
		return true;
	}
}
