/*
 * Lets a user pick vertices of a target mesh that lie within placeRadius of a world-space point
 * (lastMousePos), keeps them as weighted VertexInfo entries, and in play mode pushes those
 * vertices along a direction scaled by currentMod. getSelectedIndices turns each shared-mesh
 * vertex into world space and keeps the ones inside the sphere. onAddSelection and
 * onRemoveSelection pass that selection to addVertex and removeVertex. A MeshModMgr set through
 * setMeshModMgr hands its vertex array to modifyMeshVerts, and recalcMesh forwards to that
 * manager. Gizmos show the sphere, the stored vertices with their directions, and the vertices
 * currently inside the sphere.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class MeshModifier : MonoBehaviour
{
    public string modId = "Unknown";
    public float currentMod = 0;
    public bool useTransformForModDir = false;
    /// <summary>
    /// World-space radius, compared inclusively (&lt;=) against distances measured after
    /// TransformPoint.
    /// </summary>
    public float placeRadius = 0.01f;
    /// <summary>
    /// Converts currentMod into a vertex offset: currentMod 10, weight 1 and factor 0.0001 move a
    /// vertex 0.001 units; it also scales the gizmo rays.
    /// </summary>
    public float worldScaleFactor = 0.0001f;
    public MeshFilter targetMesh;
    public Vector3 lastMousePos;
    /// <summary>
    /// Holds at most one entry per vertex index when filled through addVertex; every lookup is a
    /// linear scan.
    /// </summary>
    public List<VertexInfo> vertexInfo;

    protected MeshModMgr meshModMgr;

    void Start()
    {
    }

    void OnDrawGizmosSelected()
    {

        if (!enabled)
            return;
        if (targetMesh == null)
            return;

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(lastMousePos, placeRadius);

        Gizmos.color = Color.green;
        foreach (VertexInfo vInfo in vertexInfo)
        {
            Vector3 vPos = this.targetMesh.transform.TransformPoint(targetMesh.sharedMesh.vertices[vInfo.index]);
            // The sphere size follows the weight, so weight 1 draws a 0.004 radius.
            Gizmos.DrawWireSphere(vPos, vInfo.weight * 0.004f);

            Vector3 modDir = vInfo.modDir;
            Gizmos.DrawRay(vPos, modDir * worldScaleFactor);
        }

        Gizmos.color = Color.red;
        // Red spheres mark the vertices that the next add or remove selection would affect.
        Vector3[] selectedPos = getSelectedPositions();
        for (int i = 0; i < selectedPos.Length; i++)
        {
            Gizmos.DrawWireSphere(selectedPos[i], 0.002f);
        }
    }

    public void setMeshModMgr(MeshModMgr modMgr)
    {
        this.meshModMgr = modMgr;
    }

    public void recalcMesh()
    {
        if (this.meshModMgr != null)
        {
            this.meshModMgr.recalcMesh();
        }
    }

    // operation to be called by parent modifier mgr
    public void modifyMeshVerts(Vector3[] verts)
    {
        // check here if we are running in editor and not in play mode
        // if so, we don't do any mesh alteration
        if (!Application.isPlaying)
            return;

        // Offsets are added in place to the caller's array, so every stored index must be valid
        // for verts.
        foreach (VertexInfo vInfo in vertexInfo)
        {
            if (this.useTransformForModDir == true)
                verts[vInfo.index] += this.targetMesh.transform.InverseTransformDirection(this.transform.forward).normalized * this.currentMod * this.worldScaleFactor * vInfo.weight;
            else
                verts[vInfo.index] += vInfo.modDir.normalized * this.currentMod * this.worldScaleFactor * vInfo.weight;
        }
    }

    public void onAddSelection()
    {
        int[] selectedVerts = getSelectedIndices();
        for (int i = 0; i < selectedVerts.Length; i++)
        {
            // New vertices get weight 1; vertices already stored keep their existing weight.
            addVertex(selectedVerts[i], 1.0f);
        }
    }

    public void onRemoveSelection()
    {
        int[] selectedVerts = getSelectedIndices();
        for (int i = 0; i < selectedVerts.Length; i++)
        {
            removeVertex(selectedVerts[i]);
        }
    }

    protected Vector3[] getSelectedPositions()
    {
        Vector3[] allVerts = targetMesh.sharedMesh.vertices;
        List<Vector3> ret = new List<Vector3>();


        for (int i = 0; i < allVerts.Length; i++)
        {
            // take into account target mesh's transform?
            Vector3 v = this.targetMesh.transform.TransformPoint(allVerts[i]);

            if (Vector3.Distance(v, this.lastMousePos) <= placeRadius)
            {
                ret.Add(v);
            }
        }
        return ret.ToArray();
    }

    public bool hasVertexInfo(int index)
    {
        // A null result from the scan means the index is not stored.
        if (getVertexInfo(index) == null)
            return false;
        return true;
    }

    public VertexInfo getVertexInfo(int index)
    {
        foreach (VertexInfo v in vertexInfo)
        {
            if (v.index == index)
            {
                return v;
            }
        }
        return null;
    }


    public void addVertex(int index, float weight)
    {
        if (!hasVertexInfo(index))
        {
            VertexInfo vi = new VertexInfo();
            vi.index = index;
            vi.weight = weight;
            // The direction runs from the mesh's local origin out through the vertex; a vertex at
            // the origin normalizes to a zero vector and never moves.
            vi.modDir = this.targetMesh.sharedMesh.vertices[index];
            vi.modDir.Normalize();
            vertexInfo.Add(vi);
        }
    }

    public void removeVertex(int index)
    {
        VertexInfo vInfo = getVertexInfo(index);
        if (vInfo != null)
        {
            vertexInfo.Remove(vInfo);
        }
    }

    public int[] getSelectedIndices()
    {
        // get all position in the right coordinate (local mesh coordinate or world coordinate )

        Vector3[] allVerts = targetMesh.sharedMesh.vertices;
        List<int> ret = new List<int>();


        for (int i = 0; i < allVerts.Length; i++)
        {
            // take into account target mesh's transform?
            Vector3 v = this.targetMesh.transform.TransformPoint(allVerts[i]);

            // lastMousePos must be in world space, because v has already been transformed.
            if (Vector3.Distance(v, this.lastMousePos) <= placeRadius)
            {
                ret.Add(i);
            }
        }
        return ret.ToArray();
    }
}
