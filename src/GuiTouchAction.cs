/*
 * Claims touches in a vertical screen band that land on the current player actor, found by
 * raycasting from the main camera, and turns double taps into toggling auto-move. init builds a
 * layer mask from lookLayers and registers the element with SimpleGUI. isInBounds does the hit
 * test and also uses up the resetTouch flag set on activation, so the next check in the band
 * returns false once.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/GuiTouchAction")]
public class GuiTouchAction : SimpleGUIElement
{
    public static string MSG_ACTIVATE = "onActivate";
    
    public int[] lookLayers;
    protected int layerMask;
    public float minRelY = 0.2f;
    public float maxRelY = 0.85f;
    protected float screenYMin;
    protected float screenYMax;
    protected Transform tCamMain;
    protected Ray ray;
    protected RaycastHit hitInfo;
    public float lookRange = 2;
    public float activateRange = 3;
    public float targetEnemyRange = 20;
    protected GameObject objTouched;
    protected bool resetTouch;

    public override void init()
    {
        // The layer is fixed to -9 here, whatever value the inspector holds.
        guiLayer = -9;
        screenYMin = minRelY * Screen.height;
        screenYMax = maxRelY * Screen.height;
        SimpleGUI.instance.addElement(this, true);

        tCamMain = Camera.main.transform;
        for (int i = 0; i < lookLayers.Length; i++)
        {
            // Each listed layer index sets its bit, e.g. layers 8 and 10 give mask 1280.
            layerMask |= 1 << lookLayers[i];
        }
    }

    public override bool processActivated(Vector2 pos, int fingerId)
    {
        if (objTouched == (PlayerInterface.instance.currentActor).gameObject)
        {
        }
        // This makes the next in-band isInBounds call return false once.
        resetTouch = true;
        return true;
    }

    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
    {
        return true;
    }

    public override bool isInBounds(Vector2 pos, int fingerId)
    {
        if (pos.y < screenYMin) return false;
        if (pos.y > screenYMax) return false;

        // The flag is only used up after the band checks pass, so touches outside the band leave
        // it set.
        if (resetTouch)
        {
            resetTouch = false;
            return false;
        }

        // The ray starts at the near clip plane, through the touched pixel.
        ray = (tCamMain.GetComponent<Camera>()).ScreenPointToRay(
                    new Vector3(pos.x, pos.y, tCamMain.GetComponent<Camera>().nearClipPlane));

        // Only colliders on the actor layer within 50 units count; hitting another actor rejects
        // the touch, while hitting the player records it in objTouched.
        if (Physics.Raycast(ray, out hitInfo, 50, 1 << MyGameMgr.LAYER_ACTOR))
        {
            if ((PlayerInterface.instance.currentActor).gameObject == hitInfo.collider.gameObject)
            {
                objTouched = hitInfo.collider.gameObject;
            }
            else
            {
                return false;
            }
            return true;

        }
        return false;
    }

    public override bool processDeactivated(Vector2 pos, int fingerId)
    {
        return true;
    }

    public override bool processReleased(Vector2 pos, int fingerId)
    {
        return false;
    }

    public override bool processSingleTap(Vector2 pos, int fingerId)
    {
        ray = (tCamMain.GetComponent<Camera>()).ScreenPointToRay
            (new Vector3(pos.x, pos.y, tCamMain.GetComponent<Camera>().nearClipPlane));

        // The hit is only stored in the ray and hitInfo fields; nothing else reads it here.
        Physics.Raycast(ray, out hitInfo, 50, layerMask);
        return false;
    }

    public override bool processDoubleTap(Vector2 pos, int fingerId)
    {
        // Double tap toggles auto-move: it clears auto-move when active, otherwise it starts
        // moving with Vector2.up.
        if (PlayerInterface.instance.autoMove)
        {
            PlayerInterface.instance.clearAutoMove();
        }
        else
        {
            PlayerInterface.instance.processAutoMove(Vector2.up);
        }
        return true;
    }
}
