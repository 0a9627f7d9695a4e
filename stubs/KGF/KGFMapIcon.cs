// Stand-in for the KGF plug-in's KGFMapIcon (an object's icon on the map): it keeps its category, scale, colour and texture; no map is drawn.
using KGFUtils;
using UnityEngine;

public class KGFMapIcon : MonoBehaviour
{
	public KGFDataMapIcon itsDataMapIcon = new KGFDataMapIcon();

	public void SetColor(Color color)
	{
		itsDataMapIcon.itsColor = color;
	}

	public void SetTextureIcon(Texture2D texture)
	{
		itsDataMapIcon.itsTextureIcon = texture;
	}
}
