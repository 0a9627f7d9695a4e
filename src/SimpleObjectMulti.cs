using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A multi mesh object, similar to SimpleObject,
/// but with the ability to contain multiple meshes
/// </summary>
[AddComponentMenu("SimpleGUI/SimpleObjectMulti")]
public class SimpleObjectMulti : SimpleGUIElement {
    /// <summary>
    /// Game object with renderer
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
    /// Renderers for this object
    /// </summary>
    protected List<Renderer> myRenderers = new List<Renderer>();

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
    /// Set the current game object
    /// </summary>
    /// <param name="obj">GameObject</param>
    public void setObject(GameObject obj) {
        if (obj == null) {
            myObject = null;
            myRenderers.Clear();
            calcScreenRect();
            return;
        }
        myObject = obj;
        myObject.SetActive(true);
        myObject.transform.parent = myTransform;
        myObject.transform.localPosition = Vector3.zero;
        myObject.transform.localScale = new Vector3(scale, scale, scale);
        myObject.transform.localRotation = Quaternion.Euler(angles);

        MountInfo.configureIfExists(myObject, true);

        GameUtil.setLayerRecursively(myObject, SimpleGUI.instance.guiBaseLayer + guiLayer);

        // The list is cleared first, so calling setObject again drops
        // the renderers of the previous object.
        myRenderers.Clear();
        Renderer[] rends = myObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rends.Length; i++) {
            myRenderers.Add(rends[i]);
            rends[i].enabled = true;
        }

        updatePosition();
    }

    public override void onShow() {
        foreach (Renderer r in myRenderers) {
            r.enabled = true;
        }
        calcScreenRect();
    }

    public override void onHide() {
        foreach (Renderer r in myRenderers) {
            r.enabled = false;
        }
    }

    public override void calcScreenRect() {
        if (myRenderers.Count > 0) {
            Bounds bounds = getMergedBounds();

            screenLL = myCam.WorldToScreenPoint(bounds.min);
            screenUR = myCam.WorldToScreenPoint(bounds.max);

            r.Set(screenLL.x, screenLL.y, screenUR.x - screenLL.x, screenUR.y - screenLL.y);
        } else {
            screenLL = Vector2.zero;
            screenUR = Vector2.zero;
            r.Set(0, 0, 0, 0);
        }
    }

    public override Vector2 getWorldSize() {
        if (myRenderers.Count < 1) {
            return Vector2.zero;
        }
        Bounds bounds = getMergedBounds();
        return new Vector2(bounds.size.x, bounds.size.y);
    }

    /// <summary>
    /// Starts from the first renderer's bounds rather than a default Bounds, so the world origin is
    /// not pulled into the merged box.
    /// </summary>
    protected Bounds getMergedBounds() {
        Bounds b = new Bounds();
        int index = 0;
        foreach (Renderer r in myRenderers) {
            if (index == 0) {
                b = new Bounds(r.bounds.center, r.bounds.size);
            } else {
                b.Encapsulate(r.bounds);
            }
            index++;
        }

        return b;
    }

    /// <summary>
    /// Get the offset from element transform position to center of bounding box
    /// </summary>
    /// <returns>world offset</returns>
    public override Vector3 getWorldOffsetCenter() {
        if (myRenderers.Count < 1) {
            return Vector3.zero;
        }
        if (anchorPoint == AnchorPoint.UPPER_LEFT) {
            Bounds bounds = getMergedBounds();
            Vector3 res = getWorldSize();
            res.x = myTransform.position.x - bounds.min.x;
            res.z = 0.0f;
            res.y *= 0.5f;
            res.y *= -1.0f;

            return res;
        } else if (anchorPoint == AnchorPoint.CENTER) {
            Bounds bounds = getMergedBounds();
            // Offset of the transform position relative to the world centre of the merged bounds.
            return myTransform.position - bounds.center;
        }
        return Vector3.zero;
    }
}
