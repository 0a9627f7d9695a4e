/// <summary>
/// What the game knows about a scene beyond its name (see GameConfig.getSceneInfo).
/// </summary>
public class SceneInfo
{
	public string sceneName;
	public bool indoors;		// indoor scenes get the closer minimap zoom

	public SceneInfo(string sceneName, bool indoors)
	{
		this.sceneName = sceneName;
		this.indoors = indoors;
	}
}
