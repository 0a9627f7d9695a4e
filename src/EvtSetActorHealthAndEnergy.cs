/*
 * Sets the current health and energy of one or more actors to a percentage of their maximums, then
 * completes at once. Targets come from a single object name or from every object with a tag.
 * Objects without a GameActor are skipped.
 */
using UnityEngine;

public class EvtSetActorHealthAndEnergy : CutSceneEvent 
{
	public string    gameObjectName;
	public bool      nameIsTag;
	public bool      setHealth;
	/// <summary>
	/// Percent on a 0 to 100 scale. It is multiplied by 0.01 before use, as is percentEnergy.
	/// </summary>
	public float     percentHealth;
	public bool      setEnergy;
	public float     percentEnergy;
	
	public static EvtSetActorHealthAndEnergy create(string name, bool nameIsTag, bool setHealth, float percentHealth, bool setEnergy, float percentEnergy)
	{
		EvtSetActorHealthAndEnergy evt = (EvtSetActorHealthAndEnergy)ScriptableObject.CreateInstance(typeof(EvtSetActorHealthAndEnergy));
		
		evt.gameObjectName = name;
		evt.nameIsTag = nameIsTag;
		evt.setHealth = setHealth;
		evt.percentHealth = percentHealth;
		evt.setEnergy = setEnergy;
		evt.percentEnergy = percentEnergy;
		
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		System.Collections.Generic.List<GameObject> setActors = new System.Collections.Generic.List<GameObject>();
		
		if(!nameIsTag)
		{
			// Name lookup uses only the first object GameObject.Find returns.
			GameObject actorObj = GameObject.Find(gameObjectName);
			if(actorObj != null)
			{
				setActors.Add(actorObj);
			}
		}
		else
		{
			GameObject[] foundActors = GameObject.FindGameObjectsWithTag(gameObjectName);
			for(int i=0; i<foundActors.Length; i++)
			{
				setActors.Add(foundActors[i]);
			}
		}
		
		foreach(GameObject obj in setActors)
		{
			GameActor actor = obj.GetComponent<GameActor>();
			if(actor != null)
			{
				if(setHealth)
				{
					// The result is truncated to an int: max health 7 at 50 percent gives 3.5,
					// which is stored as 3. Health and energy are each set only when their own
					// flag is on.
					actor.setCurrentHealth((int)(actor.getMaxHealth() * (percentHealth * 0.01f)));
				}
				if(setEnergy)
				{
					actor.setCurrentMana((int)(actor.getMaxMana() * (percentEnergy * 0.01f)));
				}
			}
		}
		
		setComplete();
	}
	
	public override void onSkip(CutScene cs)
	{
		
	}
}
