/*
 * Shows text in the cut-sequence GUI with an empty title and holds the cutscene for a set
 * duration. The text is built at activation by a delegate, optionally after a fixed prefix.
 * Deactivation and skipping both hide the text and the GUI group.
 */
using UnityEngine;

public class EvtShowTextGenerated : CutSceneEvent
{
	protected string 			txtStatic;
	protected GenerateText 		txtGenerator; //delegate
	protected float 			duration;
	protected float				timeFinished;
	
	public static EvtShowTextGenerated create(string txtStatic, GenerateText txtGenerator, float duration)
	{
		EvtShowTextGenerated evt = (EvtShowTextGenerated)ScriptableObject.CreateInstance(typeof(EvtShowTextGenerated));

		evt.txtStatic = txtStatic;
		evt.txtGenerator = txtGenerator;
		evt.duration = duration;

		return evt;
	}

	public override void onActivate(CutScene cs)
	{
		SimpleGUI.instance.showElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
		
		if(txtStatic != null)
		{
			// The generator runs only once, here, so the shown text does not update while the step
			// waits. A null prefix leaves only the generated part.
			GuiCutSequence.instance.showText(string.Empty, txtStatic + txtGenerator());
	   }
	   else
	   {
			GuiCutSequence.instance.showText(string.Empty, txtGenerator());
	  }
		
		// Example: duration 2 at Time.time 5 completes on the first update after 7.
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
}
