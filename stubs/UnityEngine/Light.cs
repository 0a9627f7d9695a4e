// Stand-in for the Unity engine's Light, LightType and RenderSettings: they keep the lighting values set on them; nothing is lit.
namespace UnityEngine
{
	public enum LightType
	{
		Spot,
		Directional,
		Point
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public float shadowStrength = 1f;
		public int cullingMask = -1;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity = 0.01f;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}
}
