using UnityEngine;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class VertexColorPainter : MonoBehaviour
{
    public Vector3 lastMousePos;

    public float paintRadius = 1.0f;

    public float strength = 0.05f;

    public bool isFixedValue;

	void Start ()
    {
	}

    void OnDrawGizmosSelected()
    {
        if (!enabled)
            return;

        MeshFilter mf = GetComponent<MeshFilter>();
        if (mf == null)
            return;

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(lastMousePos, paintRadius);

        Gizmos.color = Color.red;
        Vector3[] selectedPositions = getSelectedPositions();
        for (int i = 0; i < selectedPositions.Length; i++)
        {
            Gizmos.DrawWireSphere(selectedPositions[i], 0.4f);
        }
    }

    public void modifyMeshVerts(bool increase)
    {
        int[] selectedIndices = getSelectedIndices();

        Color modChange = Color.white;
        if (increase)
        {
            modChange = new Color(strength, strength, strength, 0);
        }
        else
        {
            modChange = new Color(-strength, -strength, -strength, 0);
        }

        if (isFixedValue)
        {
            modChange.a = 1;
        }

        MeshFilter mf = GetComponent<MeshFilter>();
        Color[] colorVar = mf.sharedMesh.colors;
        if (colorVar.Length < mf.sharedMesh.vertexCount)
        {
            colorVar = new Color[mf.sharedMesh.vertexCount];
        }

        for (int i = 0; i < selectedIndices.Length; i++)
        {
            if (isFixedValue)
            {
                colorVar[selectedIndices[i]] = modChange;
            }
            else
            {
                colorVar[selectedIndices[i]] += modChange;
            }
        }
        mf.sharedMesh.colors = colorVar;
    }

    protected Vector3[] getSelectedPositions()
    {
        Vector3[] verts = GetComponent<MeshFilter>().sharedMesh.vertices;

        List<Vector3> pos = new List<Vector3>();
        for (int i = 0; i < verts.Length; i++)
        {
            Vector3 v = transform.TransformPoint(verts[i]);
            if (Vector3.Distance(v, lastMousePos) <= paintRadius)
            {
                pos.Add(v);
            }
        }
        return pos.ToArray();
    }

    public int[] getSelectedIndices()
    {
        Vector3[] verts = GetComponent<MeshFilter>().sharedMesh.vertices;
        List<int> inds = new List<int>();
        for (int i = 0; i < verts.Length; i++)
        {
            Vector3 v = transform.TransformPoint(verts[i]);
            if (Vector3.Distance(v, lastMousePos) <= paintRadius)
            {
                inds.Add(i);
            }
        }
        return inds.ToArray();
    }
}
