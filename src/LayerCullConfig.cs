using UnityEngine;

/// <summary>
/// A scene's view distance and the layers it does not draw. PlayerInterface applies it to the main
/// camera after each level load, or the default culling when the scene has none. The view distance
/// shrinks with lower detail levels.
/// </summary>
public class LayerCullConfig : MonoBehaviour
{
	public static float DEFAULT_FAR_CLIP = 1000f;

	public float farClipPlane = DEFAULT_FAR_CLIP;
	public int[] culledLayers = new int[0];

	// layers culled by the config applied last, given back when another is applied
	protected static int culledMask;

	public void configureCulling(Camera cam)
	{
		restoreCulledLayers(cam);
		cam.farClipPlane = farClipPlane * getViewFactor();
		int mask = 0;
		for (int i = 0; i < culledLayers.Length; i++)
		{
			mask |= 1 << culledLayers[i];
		}
		cam.cullingMask &= ~mask;
		culledMask = mask;
	}

	public static void setDefaultCulling(Camera cam)
	{
		restoreCulledLayers(cam);
		cam.farClipPlane = DEFAULT_FAR_CLIP * getViewFactor();
	}

	protected static void restoreCulledLayers(Camera cam)
	{
		cam.cullingMask |= culledMask;
		culledMask = 0;
	}

	/// <summary>
	/// Off and Low see half as far, Medium three quarters, High and Very High all the way.
	/// </summary>
	public static float getViewFactor()
	{
		switch (MyGameMgr.detailLevel)
		{
			case MyGameMgr.DetailLevel.Off:
			case MyGameMgr.DetailLevel.Low:
				return 0.5f;
			case MyGameMgr.DetailLevel.Medium:
				return 0.75f;
		}
		return 1f;
	}
}
