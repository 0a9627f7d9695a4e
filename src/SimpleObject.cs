using UnityEngine;

[AddComponentMenu("SimpleGUI/SimpleObject")]
public class SimpleObject : SimpleGUIElement {

    /// <summary>
    /// The game object to render
    /// </summary>
    public GameObject myObject = null;
    /// <summary>
    /// Prefab to use when initializing
    /// </summary>
    public GameObject objPrefab = null;
    /// <summary>
    /// Rotations for this object
    /// </summary>
    public Vector3 angles;
    /// <summary>
    /// Scale of object
    /// </summary>
    public float scale = 1.0f;

    /// <summary>
    /// Renderer for this object
    /// </summary>
    protected Renderer myRenderer = null;
    /// <summary>
    /// renderer for highlight/cursor object
    /// </summary>
    protected Renderer myHilightRenderer = null;

    public override void init() {
        if (initialized) {
            return;
        }

        base.init();

        SimpleGUI.instance.addElement(this, false);

        if (objPrefab != null) {
            createObjectFromPrefab();
        }
    }

    /// <summary>
    /// Create new objects child from the prefab
    /// </summary>
    public void createObjectFromPrefab() {
        GameObject gObj = Instantiate(objPrefab) as GameObject;
        SimpleGUI.instance.notifyGuiObject(gObj);
        setObject(gObj);
    }

    /// <summary>
    /// find renderers for hilight and game object.
    /// must be child of GameObject, and named 'Hilight'
    /// </summary>
    protected void findRenderers() {
        // A child named "Hilight" becomes the highlight renderer; every other renderer is a
        // candidate for the primary.
        GameObject gObj = GameUtil.FindFromBase(myObject, "Hilight");
        if (gObj != null) {
            myHilightRenderer = gObj.GetComponent<Renderer>();
        } else {
            myHilightRenderer = null;
        }

        // any other renderers will be set as myRenderer
        myRenderer = null;
        Renderer[] rends = myObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rends.Length; i++) {
            // When several qualify, the last one found becomes myRenderer.
            if (rends[i] != myHilightRenderer) {
                myRenderer = rends[i];
            }
        }
    }

    /// <summary>
    /// Set hilight renderer enabled/disabled
    /// </summary>
    /// <param name="visible">visible</param>
    public void setHightlight(bool visible) {
        if (myHilightRenderer == null)
            return;

        if (visible) {
            myHilightRenderer.enabled = true;
        } else {
            myHilightRenderer.enabled = false;
        }
    }

    /// <summary>
    /// Set the current game object
    /// </summary>
    /// <param name="obj">GameObject</param>
    public void setObject(GameObject obj) {
        // A null object clears and disables the renderers and zeroes the screen rect, leaving the
        // element empty.
        if (obj == null) {
            myObject = null;
            if (myRenderer != null) {
                myRenderer.enabled = false;
            }
            myRenderer = null;
            if (myHilightRenderer != null) {
                myHilightRenderer.enabled = false;
            }
            myHilightRenderer = null;
            calcScreenRect();
            return;
        }
        myObject = obj;
        myObject.SetActive(true);
        // Parented at the origin with this element's scale and rotation so that the layout
        // controls placement.
        myObject.transform.parent = myTransform;
        myObject.transform.localPosition = Vector3.zero;
        myObject.transform.localScale = new Vector3(scale, scale, scale);
        myObject.transform.localRotation = Quaternion.Euler(angles);

        MountInfo.configureIfExists(myObject, true);

        // Uses the GUI base layer offset by this element's layer so the GUI camera renders it.
        GameUtil.setLayerRecursively(myObject, SimpleGUI.instance.guiBaseLayer + guiLayer);

        // find renderers: the one named 'Hilight' is the hilight, any other is primary
        findRenderers();

        if (myRenderer != null) {
            myRenderer.enabled = true;
        }
        
        setHightlight(false);
        updatePosition();
    }

    public override void onShow() {
        if (myRenderer != null) {
            myRenderer.enabled = true;
            calcScreenRect();
        }

    }

    public override void onHide() {
        if (myRenderer != null) {
            myRenderer.enabled = false;
        }
        if (myHilightRenderer != null) {
            myHilightRenderer.enabled = false;
        }
    }

    public override void calcScreenRect() {
        if (myRenderer != null) {
            // The screen rect comes from the projected world-bounds corners, so rotation or
            // perspective can make it loose.
            screenLL = myCam.WorldToScreenPoint(myRenderer.bounds.min);
            screenUR = myCam.WorldToScreenPoint(myRenderer.bounds.max);

            r.Set(screenLL.x, screenLL.y, screenUR.x - screenLL.x, screenUR.y - screenLL.y);
        } else {
            screenLL = Vector2.zero;
            screenUR = Vector2.zero;
            r.Set(0, 0, 0, 0);
        }
    }

    public override Vector2 getWorldSize() {
        if (myRenderer == null) {
            return Vector2.zero;
        }
        return new Vector2(myRenderer.bounds.size.x, myRenderer.bounds.size.y);
    }

    /// <summary>
    /// Get world-space bounding box of this element
    /// </summary>
    /// <returns>Bounds</returns>
    public override Bounds getWorldBounds() {
        if (myRenderer == null)
            return base.getWorldBounds();

        return myRenderer.bounds;
    }

    /// <summary>
    /// Get the offset from element transform position to center of bounding box
    /// </summary>
    /// <returns>world offset</returns>
    public override Vector3 getWorldOffsetCenter() {
        if (myRenderer == null) {
            return Vector3.zero;
        }
        if (anchorPoint == AnchorPoint.UPPER_LEFT) {
            // For an upper-left anchor, x is the distance from the pivot to the left bound and y
            // is minus half the height.
            Vector3 res = getWorldSize();
            res.x = myTransform.position.x - myRenderer.bounds.min.x;
            res.z = 0.0f;
            res.y *= 0.5f;
            res.y *= -1.0f;

            return res;
        }
		if (anchorPoint == AnchorPoint.CENTER) {
            return Vector3.zero;
        }
        if (anchorPoint == AnchorPoint.CENTER_LEFT) {
            Vector3 res = getWorldSize();
            res.x = myTransform.position.x - myRenderer.bounds.min.x;
            res.y = 0.0f;
            res.z = 0.0f;

            return res;
        } 
        return Vector3.zero;
    }

    
}
