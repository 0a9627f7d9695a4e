/*
 * Tracks the objects spawned for one customization slot and keeps their renderers in step with the
 * stored color and visibility. addCurrent applies the current color at once, so new objects match
 * earlier ones.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameModelPrefabCustomization
{

	public int currentOption;
	public bool allowNone;

	public GameModel.MountPointID mountPoint = GameModel.MountPointID.Head;
	public string[] prefabNames;
	public Color[] possibleColors;
	public Color color = Color.white;

	public int randomMatchColorIndex = -1;

	protected List<GameObject> listCurrent = new List<GameObject> ();

	public GameModelPrefabCustomization ()
	{
	}

	public void addCurrent (GameObject obj)
	{
		listCurrent.Add (obj);
		setColor (color);
	} 

	public void clear ()
	{
		foreach (GameObject obj in listCurrent) {
			GameObject.Destroy (obj);
		}
		// Emptying the list keeps setColor and setHidden from reaching destroyed objects.
		listCurrent.Clear ();
	}

	public void setColor (Color c)
	{
		color = c;
		foreach (GameObject obj in listCurrent) {
			if (obj.GetComponent<Renderer>() != null) {
				// Objects without a Renderer are skipped; writing through material gives each
				// object its own material copy.
				obj.GetComponent<Renderer>().material.color = c;
			}

		}
	}

	public void setHidden (bool b)
	{
		foreach (GameObject obj in listCurrent) {
			if (obj.GetComponent<Renderer>() != null) {
				obj.GetComponent<Renderer>().enabled = !b;
			}
		}
	}
	
}
