using UnityEngine;

/// <summary>
/// This tutorial explains the commands for swimming and climbing ledges from water.
/// </summary>
public class TutorialSwimAndClimb : Tutorial
{
	/// <summary>
	/// Sets up the swim and climb tutorials.
	/// </summary>
	void Start()
	{
		// Adds no steps when no game manager exists.
		if (GameMgr.instance == null)
		    return;
	
		TutorialStep step = null;
		
        // Both branches add steps in the same order, swimming first and then climbing, with the
        // same ids, so only the text changes.
        if (InputHandler.hasController)
        {
    		step = new TutorialStep("SwimTutorial", "Use the D-Pad arrows to swim up and down.");
            listSteps.Add(step);
            
    		step = new TutorialStep("ClimbTutorial", "Activate a hilighted ledge to climb up.");
    		listSteps.Add(step);
		}
		else
		{
    		step = new TutorialStep("SwimTutorial", "Use the arrows to swim up and down.");
            listSteps.Add(step);
            
    		step = new TutorialStep("ClimbTutorial", "Tap on hilighted ledges to climb up.");
    		listSteps.Add(step);		    
		}
	}
}
