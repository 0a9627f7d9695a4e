/*
 * Serializable cover area holding points, normals and prefab indices; objects added through
 * addObject are handed to the caller's list by clear, which then empties its own.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CoverArea
{
	public bool isAreaEnabled;

	public Vector3 center;

	public Vector3[] pos;

	public Vector3[] normal;

	public byte[] prefabIndex;

	private List<GameObject> listObjects = new List<GameObject>();

	public float distance { get; set; }

	public void addObject(GameObject obj)
	{
		listObjects.Add(obj);
	}

	public void clear(List<GameObject> listSave)
	{
		listSave.AddRange(listObjects);
		listObjects.Clear();
	}
}
