/*
 * Serializable settings: a material index, its candidate colors, and a match index defaulting to
 * -1.
 */
using UnityEngine;

[System.Serializable]
public class GameModelMaterialCustomization
{

	public int matIndex;

	public Color[] possibleColors;

	public int randomMatchColorIndex = -1;

	
	public GameModelMaterialCustomization ()
	{
	}

	
}
