// Stand-in for the KGF plug-in's KGFUtility (helpers): setting a layer on a whole hierarchy.
using UnityEngine;

public static class KGFUtility
{
	public static void SetLayerRecursively(GameObject obj, int layer)
	{
		obj.layer = layer;
		Transform t = obj.transform;
		for (int i = 0; i < t.childCount; i++) SetLayerRecursively(t.GetChild(i).gameObject, layer);
	}
}
