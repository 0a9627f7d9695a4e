using UnityEngine;

/// <summary>
/// The TutorialTalking explains talking to characters.
/// </summary>
public class TutorialTalking : Tutorial
{
	/// <summary>
	/// Sets up the tutorial's steps.
	/// </summary>
	void Start()
	{
		// Returns before adding steps when no game manager exists.
		if (GameMgr.instance == null)
		    return;
	
		TutorialStep step = null;
		// The step id "Talking" stays the same whatever the input type; only the prompt text
		// changes.
		if (InputHandler.hasController)
		{
			step = new TutorialStep("Talking", "You can talk to friendly characters by pressing the A button.");
    		listSteps.Add(step);
		}
		else
		{
			step = new TutorialStep("Talking", "You can talk to friendly characters by tapping on them.");
			listSteps.Add(step);
		}
	}

	/// <summary>
	/// Overridden to only allow talking to start if player killed at least two bandits.
	/// </summary>
	public override bool shouldStartTutorial()
	{
		if (GameMgr.instance == null)
			return false;
		
		
		// Checks are done from cheapest to costliest, and the achievement lookups come last.
		if (CutScene.cutSceneIsRunning)
		    return false;
		
		if (isStarted)
		    return false;
		
		
		// This tutorial is offered only once, while its own id has not been recorded as an
		// achievement.
		if (PlayerDataMgr.instance.achievementMgr.verifyAchievement(tutorialId))
		    return false;
		
		//Must have killed at least two bandits before giving this tutorial!
		if (!PlayerDataMgr.instance.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.KILL, "Bandit"), 2))
		    return false;
		
		return true;
	}
}
