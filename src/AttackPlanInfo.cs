/*
 * An ordered list of attacking actors, with no duplicates, where an actor's index is its attack
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackPlanInfo
{
	public List<GameActor> listAttackers = new List<GameActor>();

	public AttackPlanInfo()
	{
	}

	public void reset()
	{
		listAttackers.Clear();
	}

	public void addAttacker(GameActor actor)
	{
		if (listAttackers.Contains(actor) == true)
			return;

		listAttackers.Add(actor);
	}

	/// <summary>
	/// Returns -1 for an actor that was never added.
	/// </summary>
	public int getAttackPositionIndex(GameActor actor)
	{
		return listAttackers.IndexOf(actor);
	}

	public int getNumAttackers()
	{
		return listAttackers.Count;
	}
}
