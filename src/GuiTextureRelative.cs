/*
 * At Start, sizes the attached GUITexture's pixel inset from fractions of the screen and centres
 * it on relPos.
 */
using UnityEngine;

public class GuiTextureRelative : MonoBehaviour
{
	public Vector2 relPos;
    public float relHeight = 0.04f;
    public float relWidth = 0.6f;

	void Start()
	{
		updateDimensions();
	}

    public virtual void updateDimensions()
    {
        Rect r = GetComponent<GUITexture>().pixelInset;
        r.height = Screen.height*relHeight;
        r.width = Screen.width*relWidth;
        r.x = -r.width * 0.5f;
        r.y = -r.height*0.5f;

        Vector2 posNorm = new Vector2((relPos.x-0.5f)*Screen.width, relPos.y*Screen.height);

        // The centred offsets are replaced here, e.g. relWidth 0.6 on a 1000-wide screen with
        // relPos.x 0.5 gives width 600 and r.x -300.
        r.x = posNorm.x - r.width*0.5f;
        r.y = posNorm.y - r.height*0.5f;
        GetComponent<GUITexture>().pixelInset = r;
    }

 }
