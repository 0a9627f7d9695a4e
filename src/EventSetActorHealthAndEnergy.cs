/*
 * Inspector component that forwards an actor name, a nameIsTag flag, and separate set flags with
 * percentages for health and for energy into one cut-scene event; each percentage is paired with
 * its own set flag.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventSetActorHealthAndEnergy")]
public class EventSetActorHealthAndEnergy : CutSceneEventSimple 
{
	public string 	actorObjName = "Player";
	public bool 	nameIsTag;

	public bool		setHealth;
	public float	percentHealth;
	
	public bool		setEnergy;
	public float	percentEnergy;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtSetActorHealthAndEnergy.create(actorObjName, nameIsTag, setHealth, percentHealth, setEnergy, percentEnergy));
	}
}
