// Stand-in for the KGF plug-in's KGFUtils namespace: the game imports it (using nothing from it by name); it holds the map icon's data.
using UnityEngine;

namespace KGFUtils
{
	// What a KGFMapIcon shows: category, scale, colour and texture.
	public class KGFDataMapIcon
	{
		public string itsCategory = "";
		public float itsIconScale = 1f;
		public Color itsColor = Color.white;
		public Texture2D itsTextureIcon;
	}
}
