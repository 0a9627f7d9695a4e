// Stand-in for the Unity engine's UnityEngine.Rendering.ShadowCastingMode.
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off,
		On,
		TwoSided,
		ShadowsOnly
	}
}
