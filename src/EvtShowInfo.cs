/*
 * Opens the info panel with a title and message, optionally with a highlight at a relative
 * position that can flash. It keeps the cutscene waiting until the panel is no longer shown.
 */
using UnityEngine;

public class EvtShowInfo : CutSceneEvent
{
	protected string 	title;
	protected string 	msg;
	protected bool		showHilight;
	protected Vector2	relPosHilight;
	protected bool		flash;

	public static EvtShowInfo create(string title, string msg, bool showHilight, Vector2 relPosHilight, bool flash)
	{
		EvtShowInfo evt = (EvtShowInfo)ScriptableObject.CreateInstance(typeof(EvtShowInfo));
		
		evt.title = title;
		evt.msg = msg;
		evt.showHilight = showHilight;
		evt.relPosHilight = relPosHilight;
		evt.flash = flash;
		
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		InfoPanel.instance.showInfoMessage(title, msg);
		
		if(showHilight)
		{
			InfoPanel.instance.showHilight(relPosHilight, flash);
		}
    }

	public override void onUpdate(CutScene cs)
	{
		// Polled on each update. The step ends on the first update after the panel closes,
		// whatever closes it.
		if(!InfoPanel.instance.isShown())
		{
			setComplete();
	    }
    }
}
