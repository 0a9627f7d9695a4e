/*
 * Shows a titled line of text in the cutscene GUI, optionally with a voice clip chosen for the
 * main actor, and holds the cutscene until a timer runs out. Activation shows the cut-sequence GUI
 * group and the text, plays the clip and starts the timer. Deactivation and skipping both hide the
 * text and the GUI group again. When allowContinue is set, a continue request ends the step early.
 */
using UnityEngine;

public class EvtShowText : CutSceneEvent
{
	protected string 	titleText;
	protected string 	txt;
	protected float 	duration;
	protected float		timeFinished;

	protected AudioClip	audioClip;
	protected AudioClip	audioClipFemale;
	protected AudioClip	audioClipTroll;

	protected TextInfo.TextInfoAlign	align;

	/// <summary>
	/// No factory sets this, so it stays false unless assigned after creation.
	/// </summary>
	public bool			allowContinue;

	public static EvtShowText create(string titleText, string txt, float duration)
	{
		return create (titleText, txt, duration, null, null, null, TextInfo.TextInfoAlign.CENTER);
	}

	public static EvtShowText create(string titleText, string txt, float duration, AudioClip audioClip, AudioClip audioClipFemale, AudioClip audioClipTroll)
	{
		return create(titleText, txt, duration, audioClip, audioClipFemale, audioClipTroll, TextInfo.TextInfoAlign.CENTER);
	}

	public static EvtShowText create(string titleText, string txt, float duration, AudioClip audioClip, 
	                                 AudioClip audioClipFemale, AudioClip audioClipTroll, TextInfo.TextInfoAlign align)
	{
		EvtShowText evt = (EvtShowText)ScriptableObject.CreateInstance(typeof(EvtShowText));
		
		evt.titleText = titleText;
		evt.txt = txt;
		evt.duration = duration;
		evt.audioClip = audioClip;
		evt.audioClipFemale = audioClipFemale;
		evt.audioClipTroll = audioClipTroll;
		evt.align = align;
		
		return evt;
	}

	/// <summary>
	/// Returns null when neither the default nor the female clip exists, even if a troll clip does.
	/// Otherwise a troll main actor gets the troll clip first, a main actor that is not male gets
	/// the female clip next, and anyone else gets the default clip. That default may be null when
	/// only a female clip was given.
	/// </summary>
	AudioClip getClipToPlay()
	{
		if(audioClip == null && audioClipFemale == null)
		{
			return null;
		}

		if(audioClipTroll != null && PlayerDataMgr.instance.mainActor.isTroll())
		{
			return audioClipTroll;
		}

		if(audioClipFemale != null && PlayerDataMgr.instance.mainActor.isMale() == false)
		{
			return audioClipFemale;
		}

        return audioClip;
    }

	public override void onActivate(CutScene cs)
	{
		SimpleGUI.instance.showElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
		
		GuiCutSequence.instance.showText(titleText, txt, align);

		if(getClipToPlay() != null)
		{
			if(cs.GetComponent<AudioSource>() == null)
			{
                // Adds an AudioSource to the cutscene object the first time one is needed, so
                // later text steps reuse the same source.
                cs.gameObject.AddComponent<AudioSource>();
			}
			
			cs.GetComponent<AudioSource>().PlayOneShot(getClipToPlay());
			
			// Only when a clip plays is the duration replaced: a 3.2-second clip with duration 0
			// gives 3.7 seconds. With no clip, a zero duration ends the step on the next update.
			if(duration <= 0)
			{
				//match clip length
				duration = getClipToPlay().length + 0.5f;
			}
		}
		
		//start timer
		timeFinished = Time.time + duration;
    }
	
	public override void onUpdate(CutScene cs)
	{
		if(Time.time > timeFinished)
		{
			setComplete();
	   }
    }
	
	public override void onDeactivate(CutScene cs)
	{
		GuiCutSequence.instance.hideText();
		
		SimpleGUI.instance.hideElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
	}

	public override void onSkip(CutScene cs)
	{
		GuiCutSequence.instance.hideText();
		
		SimpleGUI.instance.hideElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
    }

	public override void onContinue(CutScene cs)
	{
		if(allowContinue)
		{
			setComplete();
	    }
    }
}
