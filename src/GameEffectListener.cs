using UnityEngine;

/// <summary>
/// Base for components that follow the effects of the game's GameEffectMgrs; register with
/// GameEffectMgr.addListener.
/// </summary>
public class GameEffectListener : MonoBehaviour
{
	/// <summary>
	/// Called whenever an effect is added to or removed from gameEffectMgr.
	/// </summary>
	public virtual void onGameEffectChange(GameEffectMgr gameEffectMgr)
	{
	}
}
