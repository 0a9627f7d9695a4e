/*
 * Turns its box collider into a trigger region with a cleared flag, and outlines it in translucent
 * red in the editor.
 */
using UnityEngine;

public class Area : GameBehaviour
{
	public BoxCollider myBox;
	public bool isCleared;

	private void Awake()
	{
		myBox = (BoxCollider)GetComponent(typeof(BoxCollider));
		// A trigger reports overlaps without blocking movement.
		myBox.isTrigger = true;
	}

	private void Start()
	{

	}

	private void OnDrawGizmos()
	{
		Gizmos.color = new Color(1, 0, 0, 0.3f);
		Gizmos.DrawWireCube(transform.position, GetComponent<Collider>().bounds.size);
	}
}
