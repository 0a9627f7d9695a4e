/*
 * Cut-scene event that plays one dialog section spoken by an actor: it optionally frames the
 * camera on the actor, starts the voice clip and the talk animation, and shows the actor's name
 * and text in the cut-sequence GUI. It completes on its own once the voice duration plus one
 * second has passed, or earlier when the player continues twice, since the first continue only
 * clears the text stutter. onDeactivate and the second branch of onContinue both hide the text and
 * GUI, stop the voice and return the actor to TalkIdle.
 */
using UnityEngine;

public class EvtActorDialogSection : CutSceneEvent 
{
	protected GameActor		actor;
	protected DialogSection section;
	protected bool			autoPositionCamera;
	protected float			timeStarted;
	protected float			timeFinished;
	protected Vector3		lastPos;

	//-------------------------------------------------------
	public static EvtActorDialogSection create(GameActor actor, DialogSection section, bool autoPositionCamera)
	{
		EvtActorDialogSection evt = (EvtActorDialogSection)ScriptableObject.CreateInstance(typeof(EvtActorDialogSection));
		evt.actor = actor;
		evt.section = section;
		evt.autoPositionCamera = autoPositionCamera;
		return (evt);
	}
	
	//-------------------------------------------------------
	public override void onActivate(CutScene cs)
	{
		if (autoPositionCamera)
		{
			positionCamera();
		}
		
		timeStarted = Time.time;
		float duration = actor.onVoiceDialog(section.voiceClipName, section.emoteGroup);
		// A returned duration of 0 is replaced by 6 seconds, so the event still times out.
		if (duration == 0)
		{
			duration = 6f;
		}
		// One extra second past the voice length: a 4-second clip gives a timeFinished 5 seconds
		// after now, and a 0 duration gives 7.
		timeFinished = Time.time + duration + 1f;
		
		SimpleGUI.instance.showElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
		// onContinue reads this nonzero delay to tell a first continue, which zeroes it, from a
		// later one, which ends the event.
		GuiCutSequence.instance.elemCutText.getTextElement().delayStutter = 0.02f;
		GuiCutSequence.instance.showText(actor.name, section.getText());
		
		actor.gameModel.animatorGameModel.runAction( AnimatorGameModel.ActionID.TalkActive, true );
	}
	
	//-------------------------------------------------------
	protected void positionCamera()
	{
		Debug.Log ("****PositionCamera");
		
		Transform tActor = actor.myTransform;
		// Camera height is three quarters of the speaker's controller height, raised by 0.75 more
		// when the player's current actor, not necessarily the speaker, is riding.
		float	heightOffset = actor.getCharacterController().height * 0.75f;
		if (PlayerInterface.instance.currentActor.isRiding)
		{
			heightOffset += 0.75f;
		}
		
		Vector3 	dirCameraFromTarget = actor.myTransform.forward;
		// Distance in front of the actor is 3.5 controller radii, never below 0.8: a radius of 0.3
		// gives 1.05, while a radius of 0.2 gives 0.7, which is raised to 0.8.
		float		zoomIn = actor.getCharacterController().radius * 3.5f;
		
		if (zoomIn < 0.8f)
		{
			zoomIn = 0.8f;
		}
		
		Vector3 	camPos = tActor.position + new Vector3(0f, heightOffset, 0f) + zoomIn * dirCameraFromTarget;
		// lastPos is used only for this logged distance; it starts at zero, so the first logged
		// value is the distance from the origin.
		float		dist = Vector3.Distance(camPos, lastPos);
		
		Debug.Log ("CamDistance: " + dist);
		
		lastPos = camPos;
		Camera.main.transform.position = camPos;
		Vector3 rotOffset = new Vector3 (0f, 25f, 0f);
		
		if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect4x3)
		{
			rotOffset = new Vector3 (0f, 15f, 0f);
		}
		
		if (PlayerInterface.instance.currentActor.isRiding)
		{
			rotOffset.x += 15f;
		}
		
		// The camera sits in front of the actor and faces back along -forward, then yaws 25
		// degrees, or 15 on a 4:3 screen, and pitches 15 degrees further when riding.
		Camera.main.transform.rotation = Quaternion.Euler (Quaternion.LookRotation (-actor.myTransform.forward).eulerAngles + rotOffset);

		// Moves the player's whole model onto the hidden layer; nothing in this event moves it
		// back.
		GameUtil.setLayerRecursively( PlayerInterface.instance.currentActor.gameModel.gameObject, MyGameMgr.LAYER_HIDDEN );
	}
	
	//-------------------------------------------------------
	public override void onUpdate(CutScene cs)
	{
		if (Time.time > timeFinished)
		{
			setComplete();
		}
	}
	
	//-------------------------------------------------------
	public override void onDeactivate(CutScene cs)
	{
		GuiCutSequence.instance.hideText();
		SimpleGUI.instance.hideElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
		
		actor.stopVoiceDialog();
		
		actor.gameModel.animatorGameModel.runAction( AnimatorGameModel.ActionID.TalkIdle, true );
	}

	//-------------------------------------------------------
	public override void onContinue(CutScene cs)
	{
		// A continue while a stutter delay is set only zeroes it; a continue with the delay
		// already at 0 tears down the dialog and completes.
		if (GuiCutSequence.instance.elemCutText.getTextElement().delayStutter != 0)
		{
			// clear it
			GuiCutSequence.instance.elemCutText.getTextElement().delayStutter = 0;
		}
		else
		{
			GuiCutSequence.instance.hideText();
			SimpleGUI.instance.hideElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
			
			actor.stopVoiceDialog();
			
			actor.gameModel.animatorGameModel.runAction( AnimatorGameModel.ActionID.TalkIdle, true );
			
			setComplete();
		}
	}

	//-------------------------------------------------------
	public override void onSkip(CutScene cs)
	{
	}
}
