using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shadow caster ShadowMgr keeps over the player: it follows its target at height above it and
/// decides which models cast shadows: the target (when enablePlayerShadow), the actors in listTargets
/// and the world objects in listTargetsWorld; the far actors in listTargetsFar do not.
/// </summary>
public class CharacterShadow : MonoBehaviour
{
	public float height = 10f;
	public bool enablePlayerShadow = true;

	public List<GameActor> listTargets = new List<GameActor>();
	public List<GameActor> listTargetsFar = new List<GameActor>();
	public List<GameObject> listTargetsWorld = new List<GameObject>();

	protected GameActor target;

	public void setTarget(GameActor actor)
	{
		if (target != null && target != actor)
		{
			setCastShadows(target.gameObject, false);
		}
		target = actor;
	}

	public void addTargetWorld(GameObject obj)
	{
		if (obj != null && !listTargetsWorld.Contains(obj))
		{
			listTargetsWorld.Add(obj);
		}
	}

	void LateUpdate()
	{
		if (target == null)
		{
			return;
		}
		transform.position = target.myTransform.position + Vector3.up * height;
		setCastShadows(target.gameObject, enablePlayerShadow);
		foreach (GameActor actor in listTargets)
		{
			if (actor != null)
			{
				setCastShadows(actor.gameObject, true);
			}
		}
		foreach (GameActor actor in listTargetsFar)
		{
			if (actor != null)
			{
				setCastShadows(actor.gameObject, false);
			}
		}
		foreach (GameObject obj in listTargetsWorld)
		{
			if (obj != null)
			{
				setCastShadows(obj, true);
			}
		}
	}

	protected void setCastShadows(GameObject obj, bool cast)
	{
		foreach (Renderer r in obj.GetComponentsInChildren<Renderer>())
		{
			r.castShadows = cast;
		}
	}
}
