using UnityEngine;
using System.Collections;

[AddComponentMenu("SimpleGUI/SimpleGUIMesh")]
public class SimpleGUIMesh : SimpleGUIElement {
    /// <summary>
    /// Surface color of the quad(s)
    /// </summary>
    public Color color = Color.white;
    /// <summary>
    /// Material used by the mesh
    /// </summary>
    public Material mat = null;
    /// <summary>
    /// World-space size of one quad
    /// </summary>
    public Vector2 size = new Vector2(1, 1);
    /// <summary>
    /// if true, size is treated as percentage of screen width/height
    /// </summary>
    public bool sizeIsScreenRel = false;
    public bool customSize43 = false;
    public bool customSize169 = false;
    public Vector2 size43 = new Vector2(1, 1);
    public Vector2 size169 = new Vector2(1, 1);
    public Vector2 uvLL = new Vector2(0.0f, 0.0f);
    public Vector2 uvSize = new Vector2(1.0f, 1.0f);
    public Vector2 uv2LL = new Vector2(0.0f, 0.0f);
    protected MeshRenderer meshRenderer = null;
    protected Vector3[] myVertices;
    protected Vector2[] myUv;
    protected int[] myTriangles;
    protected Color[] myColors;
    protected Mesh myMesh;
    protected bool isAnimating = false;
    protected int nextQuadIndex = 0;
    protected int totalQuads = 0;
    protected Shader shaderGuiClipped;

    /// <summary>
    /// Only one override applies per aspect; if neither flag matches the current aspect, the
    /// serialized size is kept unchanged.
    /// </summary>
    protected void initMeshSize() {
        if (customSize43 && SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect4x3) {
            size = size43;
        }
        if (customSize169 && SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect16x9) {
            size = size169;
        }
    }

    /// <summary>
    /// Create mesh object for the GUI element
    /// </summary>
    public void createMesh() {
        // An existing MeshFilter means the mesh was already created, so a second call returns
        // early and leaves meshRenderer and myMesh as they were.
        MeshFilter filter = (MeshFilter)gameObject.GetComponent(typeof(MeshFilter));
        if (filter != null) {
            return;
        }

        gameObject.AddComponent(typeof(MeshFilter));
        meshRenderer = gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;

        myMesh = new Mesh();
        GetComponent<MeshFilter>().mesh = myMesh;
    }

    /// <summary>
    /// Init the quad array for subsequent per-quad data
    /// </summary>
    /// <param name="numQuads">how many quads to reserve space for</param>
    public void allocateQuads(int numQuads) {
        // Each quad takes 4 vertices, 4 UVs, 4 colors and 6 triangle indices; for example 3 quads
        // give 12 vertices and 18 indices.
        myVertices = new Vector3[4 * numQuads];
        myUv = new Vector2[4 * numQuads];
        myTriangles = new int[3 * 2 * numQuads];
        myColors = new Color[4 * numQuads];

        // Resets the write cursor, so addQuad must be called again for every quad after
        // reallocating.
        nextQuadIndex = 0;
        totalQuads = numQuads;
    }

    /// <summary>
    /// Get mesh renderer
    /// </summary>
    public MeshRenderer getMeshRenderer() {
        return meshRenderer;
    }

    /// <summary>
    /// Add a quad to the list
    /// </summary>
    /// <param name="lowerLeftUV">Lower Left UV</param>
    /// <param name="upperRightUV">Upper Right UV</param>
    /// <param name="lowerLeftPos">Lower Left position, local to element position</param>
    /// <param name="upperRightPos">Upper Right position, local to element position</param>
    public void addQuad(Vector2 lowerLeftUV, Vector2 upperRightUV, Vector2 lowerLeftPos, Vector2 upperRightPos) {
        // Vertices run lower-left, upper-left, upper-right, lower-right; calling this more than
        // totalQuads times overruns the arrays.
        int quadIndex = nextQuadIndex * 4;
        myVertices[quadIndex + 0] = new Vector3(lowerLeftPos.x, lowerLeftPos.y, 0);
        myVertices[quadIndex + 1] = new Vector3(lowerLeftPos.x, upperRightPos.y, 0);
        myVertices[quadIndex + 2] = new Vector3(upperRightPos.x, upperRightPos.y, 0);
        myVertices[quadIndex + 3] = new Vector3(upperRightPos.x, lowerLeftPos.y, 0);

        myUv[quadIndex + 0] = new Vector2(lowerLeftUV.x, lowerLeftUV.y);
        myUv[quadIndex + 1] = new Vector2(lowerLeftUV.x, upperRightUV.y);
        myUv[quadIndex + 2] = new Vector2(upperRightUV.x, upperRightUV.y);
        myUv[quadIndex + 3] = new Vector2(upperRightUV.x, lowerLeftUV.y);

        int triangleIndex = nextQuadIndex * 6;
        // Two triangles (0,1,2) and (0,2,3) cover the quad, wound clockwise as seen from the
        // front.
        myTriangles[triangleIndex + 0] = quadIndex + 0;
        myTriangles[triangleIndex + 1] = quadIndex + 1;
        myTriangles[triangleIndex + 2] = quadIndex + 2;
        myTriangles[triangleIndex + 3] = quadIndex + 0;
        myTriangles[triangleIndex + 4] = quadIndex + 2;
        myTriangles[triangleIndex + 5] = quadIndex + 3;

        myColors[quadIndex + 0] = color;
        myColors[quadIndex + 1] = color;
        myColors[quadIndex + 2] = color;
        myColors[quadIndex + 3] = color;

        nextQuadIndex++;
    }

    /// <summary>
    /// Apply mesh data and update shading.
    /// </summary>
    public void updateMesh() {
        // Vertices are assigned before triangles so that the triangle indices always refer to
        // vertices that already exist in the mesh.
        myMesh.vertices = myVertices;
        myMesh.uv = myUv;
        myMesh.triangles = myTriangles;
        myMesh.colors = myColors;
        myMesh.RecalculateNormals();

        meshRenderer.sharedMaterial = mat;
    }

    /// <summary>
    /// Update color data for the mesh
    /// </summary>
    public void updateColors() {
        // Only pushes colors; geometry changed since the last updateMesh is not uploaded.
        myMesh.colors = myColors;
    }


    /// <summary>
    /// Animate between colors
    /// </summary>
    /// <param name="anim">SimpleGUIElementAnimator containing target values</param>
    public override void animateColors(SimpleGUIElementAnimator anim) {
        StartCoroutine(AnimateColor(anim));
    }

    /// <summary>
    /// Change the color of the mesh over time
    /// </summary>
    /// <param name="anim">SimpleGUIElementAnimator</param>
    /// <returns></returns>
    public IEnumerator AnimateColor(SimpleGUIElementAnimator anim) {
        bool done = false;
        float currentTime = anim.startDelay;

        // if start delay, wait that long first
        while (!done) {
            if (currentTime <= 0.0f) {
                done = true;
            } else {
                yield return null;
            }

            // Uses the unscaled delta so fades still run while game time is paused.
            currentTime -= SimpleGUI.instance.timeDeltaReal;
        }

        done = false;
        float t = 0.0f;
        currentTime = 0.0f;
        int index = 0;

        while (!done) {
            // Each step lerps from the current color, which has already moved, so with t squared
            // the fade is faster than a plain ease-in; t reaches exactly 1 on the last frame of
            // each step.
            t = currentTime / anim.animTimes[index];
            if (t >= 1.0f) {
                t = 1.0f;
            } else {
                // Squared for ease-in: half the time gives t = 0.25.
                t = t * t;
            }

            setColor(Color.Lerp(color, anim.colors[index], t));

            updateMesh();
            if (hasText()) {
                getTextElement().setTextAlpha(color.a);
            }

            currentTime += SimpleGUI.instance.timeDeltaReal;

            // The exact comparison holds because t was clamped to 1.0 above.
            if (t == 1.0f) {
                index++;
                if (index < anim.colors.Length) {
                    t = 0.0f;
                    currentTime = 0.0f;
                } else {
                    done = true;
                }
            }

            yield return null;
        }

        // When the fade ends on a disabled element it is hidden; otherwise it is laid out again.
        if (isEnabled == false) {
            hide(true);
        } else {
            layout();
        }
    }

    /// <summary>
    /// Set the color/alpha for this mesh and all elements
    /// </summary>
    /// <param name="c">new base color</param>
	public virtual void setColor(Color c) {
        color = c;
        // Writes every vertex colour but does not upload them; updateMesh or updateColors must
        // follow.
        for (int i = 0; i < myColors.Length; i++) {
            myColors[i] = c;
        }

        if (hasText()) {
            getTextElement().setTextAlpha(c.a);
        }
    }

    /// <summary>
    /// Set the color for each vertex - left side and right side
    /// </summary>
    /// <param name="colorLeft">color for left vertices</param>
    /// <param name="colorRight">color for right vertices</param>
    public void setColors(Color colorLeft, Color colorRight) {
        // Vertices 0 and 1 are the left edge and 2 and 3 the right edge, matching the order used
        // in addQuad.
        for (int i = 0; i < totalQuads; i++) {
            myColors[(i * 4) + 0] = colorLeft;
            myColors[(i * 4) + 1] = colorLeft;
            myColors[(i * 4) + 2] = colorRight;
            myColors[(i * 4) + 3] = colorRight;
        }
    }

    /// <summary>
    /// Update the UV coordinates of the quad.
    /// </summary>
    /// <param name="lowerLeftUV">UV of lower left vertex (-u, -v)</param>
    /// <param name="upperRightUV">UV of upper right vertex (u, v)</param>
	public virtual void updateUVs(Vector2 lowerLeftUV, Vector2 upperRightUV) {

    }

    public override void onShow() {
        meshRenderer.enabled = true;
        calcScreenRect();
    }


    public override void onHide() {
        if (meshRenderer != null)
            meshRenderer.enabled = false;
    }

    public override Vector2 getWorldSize() {
        return size;
    }

    /// <summary>
    /// Get world-space bounding box of this element
    /// </summary>
    /// <returns>Bounds</returns>
    public override Bounds getWorldBounds() {
        // Falls back to the base bounds until createMesh has added a renderer.
        if (meshRenderer != null)
            return meshRenderer.bounds;
        return base.getWorldBounds();
    }

    /// <summary>
    /// Use the GUI clipping shader for this mesh
    /// </summary>
    /// <param name="clipRect">Rectangle defined for clipping</param>
    public virtual void initGuiClipping(Vector4 clipRect) {
        // The shader is looked up and assigned only once; reading meshRenderer.material gives this
        // renderer its own material instance, so the clip rect does not affect other meshes.
        if (shaderGuiClipped == null) {
            shaderGuiClipped = Shader.Find("SimpleGuiClipped");
            meshRenderer.material.shader = shaderGuiClipped;
        }

        // Finally pass the clipping coords to shader
        meshRenderer.material.SetVector("_ClipRect", clipRect);
    }
}
