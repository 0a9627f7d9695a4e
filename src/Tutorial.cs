using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs a list of hint steps once per game. Subclasses fill listSteps in Start. The tutorial starts
/// when shouldStartTutorial allows it: polled every second, or only when the player enters the
/// trigger if startOnEnter is set. Starting records tutorialId as an achievement so it never shows
/// again.
/// </summary>
public class Tutorial : MonoBehaviour
{
	public string tutorialId;
	public bool startOnEnter;
	public float delayBetweenSteps = 0.5f;

	public List<TutorialStep> listSteps = new List<TutorialStep>();
	public bool isStarted;
	public bool isComplete;

	protected int currentStepIndex = -1;
	protected bool stepShown;
	protected float timeNextCheck;

	void Awake()
	{
		if (!Util.isValid(tutorialId)) {
			tutorialId = GetType().Name;
		}
	}

	public virtual bool shouldStartTutorial()
	{
		if (GameMgr.instance == null) {
			return false;
		}
		if (CutScene.cutSceneIsRunning) {
			return false;
		}
		if (isStarted || listSteps.Count == 0) {
			return false;
		}
		if (PlayerDataMgr.instance.achievementMgr.verifyAchievement(tutorialId)) {
			return false;
		}
		return true;
	}

	public void startTutorial()
	{
		isStarted = true;
		currentStepIndex = 0;
		stepShown = false;
		PlayerDataMgr.instance.achievementMgr.ensureAchievement(tutorialId);
	}

	public TutorialStep getCurrentStep()
	{
		if (currentStepIndex < 0 || currentStepIndex >= listSteps.Count) {
			return null;
		}
		return listSteps[currentStepIndex];
	}

	void OnTriggerEnter(Collider other)
	{
		if (!startOnEnter || GameMgr.instance == null) {
			return;
		}
		if (other.gameObject != PlayerInterface.instance.currentActor.gameObject) {
			return;
		}
		if (shouldStartTutorial()) {
			startTutorial();
		}
	}

	void Update()
	{
		if (isComplete || GameMgr.instance == null) {
			return;
		}

		if (!isStarted) {
			if (!startOnEnter && Time.time >= timeNextCheck) {
				timeNextCheck = Time.time + 1f;
				if (shouldStartTutorial()) {
					startTutorial();
				}
			}
			return;
		}

		TutorialStep step = getCurrentStep();
		if (step == null) {
			isComplete = true;
			return;
		}

		if (!stepShown) {
			// A step waits for running cut scenes and for the pause between steps.
			if (CutScene.cutSceneIsRunning || Time.time < timeNextCheck) {
				return;
			}
			step.onBegin();
			stepShown = true;
		}
		else if (step.isDone()) {
			step.onEnd();
			stepShown = false;
			currentStepIndex++;
			timeNextCheck = Time.time + delayBetweenSteps;
			if (currentStepIndex >= listSteps.Count) {
				isComplete = true;
			}
		}
	}
}
