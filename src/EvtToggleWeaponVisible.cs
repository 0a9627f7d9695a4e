/*
 * Looks up an actor by object name and passes it, with the wanted weapon visibility, to
 * toggleWeaponVisible. It completes at once whether or not an actor was found.
 */
using UnityEngine;

public class EvtToggleWeaponVisible : CutSceneEvent 
{
	protected string 			actorName;
	protected bool 				showWeapon;

	public static EvtToggleWeaponVisible create(string actorName, bool showWeapon)
	{
		EvtToggleWeaponVisible evt = (EvtToggleWeaponVisible)ScriptableObject.CreateInstance(typeof(EvtToggleWeaponVisible));
		
		evt.actorName = actorName;
		evt.showWeapon = showWeapon;
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
        // Uses the first object GameObject.Find returns for the name. A missing object, or one
        // without a GameActor, skips the toggle.
        GameObject obj = GameObject.Find(actorName);
        if (obj != null)
        {
			GameActor actor = obj.GetComponent<GameActor>();
			if(actor != null)
			{
				toggleWeaponVisible(actor, showWeapon);
			}
		}

		setComplete();
	}

	protected void toggleWeaponVisible(GameActor actor, bool isVisible)
	{
	}
}
