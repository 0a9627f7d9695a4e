// Stand-in for the KGF plug-in's KGFMapSystem (minimap): it keeps whether the minimap is on and its zoom; the scene photo and its measuring are a renderer's work and make nothing here.
using UnityEngine;

public class KGFMapSystem : MonoBehaviour
{
	GameObject photoParent;

	public bool minimapEnabled = true;
	public int zoom = 20;
	// Side of the square minimap in pixels, drawn at the screen's top right.
	public float minimapSize = 200f;

	public void SetMinimapEnabled(bool enable)
	{
		minimapEnabled = enable;
	}

	public void SetZoom(int zoomLevel)
	{
		zoom = zoomLevel;
	}

	// The minimap's screen rect, y counted down from the top.
	public Rect getTargetRect()
	{
		return new Rect(Screen.width - minimapSize, 0f, minimapSize, minimapSize);
	}

	// The object holding the scene photo: none is made here, so null.
	public GameObject GetPhotoParent()
	{
		return photoParent;
	}

	public void cleanupPhoto()
	{
		if (photoParent != null) Destroy(photoParent);
		photoParent = null;
	}

	// Would render the scene from above into the map photo.
	public void TakePhotoOfScene(bool forceDynamic)
	{
	}

	// Would measure the scene's bounds for the map.
	public void MeasureScene()
	{
	}
}
