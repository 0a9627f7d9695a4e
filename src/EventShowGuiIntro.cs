/*
 * Parameterless inspector component that creates a GUI-intro cut-scene event when asked.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventShowGuiIntro")]
public class EventShowGuiIntro : CutSceneEventSimple 
{
	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtShowGuiIntro.create());
	}
}
