/*
 * Touch camera control. During a frame, navigateActiveContinued is called once per active touch,
 * collecting positions and deltas. The first touch pans across the ground plane, and a second
 * touch replaces that with a move along the view direction, driven by how the fingers spread or
 * pinch. LateUpdate applies the pending move to tFollow, clamps its height, clears the lists for
 * the next frame, and eases the camera toward tFollow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ViewUtil : MonoBehaviour
{
	public static ViewUtil instance;
	
	protected Transform myTransform;
	public Transform tFollow;
	protected Transform tCam;
	
	public float minHeight = 50;
	public float maxHeight = 100;
	public float moveSpeed = 5;
	public float dampFactor = 6;

	protected List<Vector3> listPos = new List<Vector3>();
    protected List<Vector3> listDelta = new List<Vector3>();

	// temp vars
    protected Vector3 movePos;
    protected float tmp;
	
	void Awake()
	{
		instance = this;
		myTransform = transform;
		// The camera transform is this object's own transform.
		tCam = myTransform;
	}
	
	public void navigateActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		listPos.Add(pos);
		listDelta.Add(posDelta);
		
		// one finger pan up down
		tmp = 0;
		
		float speed = 1;

		// On the first touch of a frame the pan runs opposite to the finger delta, along the
		// camera's right axis and its flattened forward axis.
		if (listDelta.Count < 2) 
		{
			movePos = Vector3.zero;
			if (Mathf.Abs(posDelta.x) > 0)
    		{
    			tmp = posDelta.x * moveSpeed * Time.deltaTime * speed;
    			movePos += tCam.right * -tmp;
    		}
    		if (Mathf.Abs(posDelta.y) > 0)
    		{
    			tmp = posDelta.y * moveSpeed * Time.deltaTime * speed;
    			Vector3 forward = tCam.forward;
    			// Zeroing y before normalising keeps panning level whatever the camera pitch.
    			forward.y = 0;
    			forward.Normalize();
    			movePos += forward * -tmp;
    		}
		}
		else if (listDelta.Count == 2)
		{
			// Each finger's delta is counted positive when it moves away from the midpoint. With
			// fingers at x 100 and 300 moving -5 and +5, dir is 10, a spread that moves the camera
			// forward. A third touch matches neither branch and keeps the earlier movePos.
			float dir = 0;
			Vector2 avgPos = ((Vector2)listPos[0] + (Vector2)listPos[1]);
			avgPos *= 0.5f;
			
			for (int i = 0; i < 2; i ++)
			{
				if (listPos[i].x > avgPos.x)
				{
					dir += listDelta[i].x;
				}
				else 
				{
					dir += -listDelta[i].x;
				}
				if (listPos[i].y > avgPos.y)
				{
					dir += listDelta[i].y;
				}
				else 
				{
					dir += -listDelta[i].y;
				}
			}
			// This uses the unflattened forward, so the move can change height, which LateUpdate
			// then clamps.
			movePos = myTransform.forward * dir * Time.deltaTime * moveSpeed;
		}
	}

	void LateUpdate()
	{
		// clear the list and master after done moving!
		listPos.Clear();
		listDelta.Clear();

		tFollow.position += movePos;
		// The height clamp keeps tFollow between minHeight and maxHeight.
		if (tFollow.position.y < minHeight)
		{
			tFollow.position = new Vector3(tFollow.position.x, minHeight, tFollow.position.z);
		}
		else if (tFollow.position.y > maxHeight)
		{
			tFollow.position = new Vector3(tFollow.position.x, maxHeight, tFollow.position.z);
		}
		// Resetting here applies each move exactly once.
		movePos = Vector3.zero;
		// Each frame the camera covers a deltaTime times dampFactor share of the distance to
		// tFollow, which smooths the motion.
		tCam.position = Vector3.Slerp(tCam.position, tFollow.position, Time.deltaTime * dampFactor);
	}
}
