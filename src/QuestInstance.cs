/*
 * Tracks one player's progress through a single quest definition. The names of steps reached are
 * kept in order in listActiveSteps, and the last entry is treated as the current step. QuestMgr
 * drives each instance once per tick through onUpdate, which moves an auto-advancing step forward
 * once its conditions are met. It then asks isAtEndingStep or shouldAutoComplete whether the quest
 * can finish. isComplete is set from outside, and once it is true these checks all report false.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

[System.Serializable]

public class QuestInstance {
	public QuestDef def;
	public bool isComplete;
	
	// caches
	protected QuestStep scratchStep;
	
	/// <summary>
	/// Kept in the order the steps were reached, with no duplicates; both add paths check Contains
	/// before adding.
	/// </summary>
	protected List<string> listActiveSteps = new List<string>();
	
	public QuestInstance(string id) {
		def = QuestDefMgr.getQuestDef(id);
	}

	public List<string> getListActiveQuestSteps() {
		return listActiveSteps;
	}

	public string getSummary() {
		return def.name;
	}
	
	/// <summary>
	/// The newest entry is the current step, so three active steps give index 2; an empty list
	/// gives -1, so getCurrentStep needs at least one active step.
	/// </summary>
	protected int getCurrentStepIndex() {
		return listActiveSteps.Count - 1; 
	}

	public QuestStep getCurrentStep() {
		return def.getStep(listActiveSteps[getCurrentStepIndex()]);
	}
	
	/// <summary>
	/// Ignores duplicates silently with no order check; setActiveStep is the checked version that
	/// logs its refusals.
	/// </summary>
	public void addActiveStep(string name) {
		if (!listActiveSteps.Contains(name)) {
			listActiveSteps.Add(name);
		}
	}

	public string getStepNameAtIndex(int index) {
		return def.listSteps[index].stepName;
	}

	// returns true if step has advanced
	public bool onUpdate() {
		if (isComplete) {
			return false;
		}
		
		// A step that is not auto-advance, or whose conditions are unmet, leaves the quest where
		// it is; the last step never advances here, and completing it is left to
		// shouldAutoComplete.
		scratchStep = getCurrentStep();
		
		// check if steps should advance
		if (scratchStep.isAutoAdvance() && scratchStep.isConditionsMet()) {
			if (def.getNextStepName(scratchStep) != null) {
				setActiveStep(def.getNextStepName(scratchStep));
				return true;
			}
		}
		
		return false;
	}
	
	public bool isAtEndingStep() {
		if (isComplete) {
			return false;
		}
		
		if (def.getNextStepName(getCurrentStep()) == null) {
			return true;
		}
		return false;
	}

	public bool shouldAutoComplete() {
		if (isComplete) {
			return false;
		}
		
		// Completion needs both the last step and the definition's autoComplete flag; otherwise
		// the quest waits at its last step for setComplete.
		if (def.getNextStepName(getCurrentStep()) == null && def.autoComplete) {
			return true;
		}
		return false;
	}

	public void setActiveStep(string stepName) {
		// A missing step is only logged; the name is still checked below and may still be added.
		if (def.getStep(stepName) == null) {
			LogMgr.log(LogMgr.LogLevel.CRITICAL_ERROR, MyGameMgr.LOG_DATA, 
				"*** Error, QuestId: " + def.id + " does not have step name: " + stepName);
		}
		
		if (!listActiveSteps.Contains(stepName)) {
			bool stepIsOkay = true;
			
			// check for previous step
			if (getCurrentStep() != null) {
				int currentStepIndex = def.getStepIndex(getCurrentStep().stepName);
				int nextStepIndex = def.getStepIndex(stepName);
				// Refuses to move backwards through the definition's step order: if the current
				// step is at index 3, a name at index 1 is logged and not added.
				if (nextStepIndex < currentStepIndex) {
					stepIsOkay = false;
					LogMgr.log(LogMgr.LogLevel.CRITICAL_ERROR, MyGameMgr.LOG_DATA, 
						"*** Error, QuestInstance steps for questId: " + def.id + " tried to add previous step: " + stepName);
				}
			}
			
			if (stepIsOkay) {
				listActiveSteps.Add(stepName);
			}
		}
		else {
			LogMgr.log(LogMgr.LogLevel.CRITICAL_ERROR, MyGameMgr.LOG_DATA, 
				"*** Error, QuestInstance steps for questId: " + def.id + " already contains step name: " + stepName);
		}
	}

	public string getStepsText() {
		StringBuilder result = new StringBuilder();

		// Lists the newest step first but numbers by position, so three steps print Part 3, Part
		// 2, Part 1, and steps without journal text are skipped without renumbering.
		for (int i = listActiveSteps.Count - 1; i >= 0; i--) {
			if (def.getStep(listActiveSteps[i]).hasJournalText()) {
				result.AppendLine("--Part " + (i + 1) + "--");
				result.AppendLine(def.getStep(listActiveSteps[i]).getJournalText());
				result.AppendLine();
			}
		}
		return result.ToString();
	}

	public string getCurrentStepGoals() {
		return getCurrentStep().getGoalText();
	}
}
