using UnityEngine;

/// <summary>
/// Scales a GUI texture by whole multiples so it covers part of the screen width.
/// </summary>
public class DynamicGuiTexture : MonoBehaviour {

	//scale the texture 
	public float screenFactor = 1.0f;

	// Use this for initialization
	void Start () {
		configure(GetComponent<GUITexture>(), screenFactor);
	}
	
	public static void configure(GUITexture tex, float fScale) {
		Rect rct = tex.pixelInset;
		
		int mulFactor = getTexSizeMultiplier(tex, fScale);

		rct.width = mulFactor*rct.width;
		rct.height = mulFactor*rct.height;

		// The inset is recentred on the texture position after scaling.
		rct.x = -rct.width*0.5f;
		rct.y = -rct.height*0.5f;

		tex.pixelInset = rct;
	}

	/*
	 * calculates a texture size multiplier to ensure the given texture fits onto the screen.
	 * returns this multiplier.  Texture sizes must be an integer muiltiple of original texture.
	 */
	protected static int getTexSizeMultiplier(GUITexture tex, float fScale) {

		// The smallest whole multiplier that reaches the width: a 256 wide texture on an 800 wide
		// screen at scale 1 gives 4. A texture width of 0 never ends the loop.
		bool hasFound = false;
		int multiplier = 1;
		while(!hasFound) {
			if (multiplier*tex.texture.width >= Screen.width*fScale) {
				hasFound = true;
			}
			else {
				++multiplier;
			}
		}

		return multiplier;
	}
}
