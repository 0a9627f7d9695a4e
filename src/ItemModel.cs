using UnityEngine;

/// <summary>
/// The model of an equipped item on an actor's GameModel. The GameModel tells the item in hand when
/// an attack starts, is released or is interrupted; subclasses (the fishing pole) add their own
/// behaviour.
/// </summary>
public class ItemModel : MonoBehaviour
{
	public AudioClip[] clipAttackStart = new AudioClip[0];
	public AudioClip[] clipAttackRelease = new AudioClip[0];
	public MeshTrail[] meshTrails = new MeshTrail[0];

	/// <summary>
	/// The attack in progress, from onAttackStart until it is released or interrupted.
	/// </summary>
	public CombatEvent evt;
	public ItemInstance itemInstance;

	public virtual void onAttackStart(CombatEvent evt)
	{
		this.evt = evt;
		for (int t = 0; t < meshTrails.Length; t++)
		{
			meshTrails[t].showTrail(0.3f);
		}
		if (clipAttackStart.Length > 0 && SoundPoolMgr.instance != null)
		{
			SoundPoolMgr.instance.playClip(gameObject, clipAttackStart[Random.Range(0, clipAttackStart.Length)]);
		}
	}

	public virtual void onAttackRelease()
	{
		if (evt == null)
		{
			return;
		}
		if (clipAttackRelease.Length > 0 && SoundPoolMgr.instance != null)
		{
			SoundPoolMgr.instance.playClip(gameObject, clipAttackRelease[Random.Range(0, clipAttackRelease.Length)]);
		}
		evt = null;
	}

	public virtual void onInterrupt()
	{
		evt = null;
	}
}
