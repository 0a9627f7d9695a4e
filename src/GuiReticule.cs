/*
 * Switches the reticule's texture by index into textures, with the TEX_ constants naming slots 0
 * to 3. setTexture does nothing when the index is unchanged.
 */
using UnityEngine;

public class GuiReticule : MonoBehaviour {

	public static GuiReticule instance;
	public static int TEX_NORMAL = 0;
	public static int TEX_HAND = 1;
	public static int TEX_HAND_RED = 2;
	public static int TEX_TALK = 3;
	public Texture[] textures;
	
	protected int currentIndex;
	
	void Awake()
	{
		instance = this;
		// No texture is assigned here, so setTexture(0) right after Awake changes nothing.
		currentIndex = 0;
	}

	public void setTexture(int index)
	{
		if(currentIndex != index)
		{
			currentIndex = index;
			if(GetComponent<Renderer>() != null)
			{
				GetComponent<Renderer>().material.mainTexture = textures[currentIndex];
			}
		}
	}
}
