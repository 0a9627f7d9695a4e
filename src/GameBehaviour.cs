using UnityEngine;

/// <summary>
/// Base of the components GameMgr drives. A component registers itself with
/// GameMgr.registerGameBehaviour; once the game runs it gets onGameInit for every InitLevel in order,
/// then onUpdate at its registered interval, onFrame every frame when updateFrame is set, onGameTick
/// on each tick of the game clock, and onGameSave / onGameLoad around saves and loads.
/// </summary>
public class GameBehaviour : MonoBehaviour
{
	/// <summary>
	/// Init passes, called in this order; each pass reaches every new behaviour before the next
	/// pass starts, so at THREE all of them have finished ZERO.
	/// </summary>
	public enum InitLevel
	{
		GLOBAL,
		ZERO,
		ONE,
		TWO,
		THREE
	}

	public bool updateFrame;		// onFrame is called every frame while set

	public virtual void onGameInit(InitLevel initLevel)
	{
	}

	public virtual void onGameLoad()
	{
	}

	public virtual void onGameSave()
	{
	}

	public virtual void onGameTick()
	{
	}

	public virtual void onUpdate()
	{
	}

	public virtual void onFrame()
	{
	}
}
