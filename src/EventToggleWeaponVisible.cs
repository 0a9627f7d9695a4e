/*
 * Inspector component that builds an event showing or hiding the weapon of the actor named in
 * actorName.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventToggleWeaponVisible")]
public class EventToggleWeaponVisible : CutSceneEventSimple 
{
	public string 	actorName;
	public bool		showWeapon;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtToggleWeaponVisible.create(actorName, showWeapon));
	}
}
