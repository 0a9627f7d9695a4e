/*
 * Cut-scene callback component: when the scene completes it travels to the "ArchmageFinal"
 * location over 0.5; both fade callbacks do nothing.
 */
using UnityEngine;

public class DemonDeathCutComplete : MonoBehaviour 
{	
	//-----------------
	public void notifyCutSceneComplete()
	{
		MyGameMgr.getInstance().travelToLocation(LocationDefMgr.getLocationDef("ArchmageFinal"), 0.5f);
	}
	
	//-----------------
	public void onFadeOutStart()
	{
	}
	
	//-----------------
	public void onFadeOutComplete()
	{
	}
}
