/*
 * Stores two end points, p0 and p1, as editable component data.
 */
using UnityEngine;

public class Line : MonoBehaviour 
{
	public Vector3 p0;
	public Vector3 p1;
}
