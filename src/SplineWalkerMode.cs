/// <summary>
/// How a SplineWalker continues at the end of its spline.
/// </summary>
public enum SplineWalkerMode
{
	Once,
	Loop,
	PingPong
}
