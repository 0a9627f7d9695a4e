/*
 * Inspector component that builds a text event with a title, body, a duration defaulting to 5
 * seconds and three voice clips: a general one plus female and troll variants.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventShowText")]
public class EventShowText : CutSceneEventSimple 
{
	public string		txtTitle;
	public string 		txt;
	public float		duration = 5f;
	public AudioClip	audioClip	= null;
	public AudioClip	audioClipFemale;
	public AudioClip	audioClipTroll;

	//-------------------------------------------------------
	override public CutSceneEvent createEvent()
	{
		return (EvtShowText.create(txtTitle, txt, duration, audioClip, audioClipFemale, audioClipTroll));
	}
}
