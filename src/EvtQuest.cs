/*
 * Moves a quest forward as an instant cutscene step. It starts the quest when needed, sets the
 * named step active with an update message, and can mark the quest complete.
 */
using UnityEngine;

public class EvtQuest : CutSceneEvent
{
	protected string 			questId;
	protected string			stepName;
	protected bool				completeQuest;
	
	/// <summary>
	/// Leaves completeQuest false, so this overload only starts the quest or changes its step.
	/// </summary>
	public static EvtQuest create(string questId, string stepName)
	{
		EvtQuest evt = (EvtQuest)ScriptableObject.CreateInstance(typeof(EvtQuest));

		evt.questId = questId;
		evt.stepName = stepName;
		return evt;
	}
	
	public static EvtQuest create(string questId, string stepName, bool completeQuest)
	{
		EvtQuest evt = (EvtQuest)ScriptableObject.CreateInstance(typeof(EvtQuest));
		
		evt.questId = questId;
		evt.stepName = stepName;
		evt.completeQuest = completeQuest;
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
        // Adding the quest first lets the lookup below return an instance for a quest the player
        // had not begun.
        if(!PlayerDataMgr.instance.questMgr.isStarted(questId))
        {
            PlayerDataMgr.instance.questMgr.addQuest(questId);
        }

        QuestInstance qd = PlayerDataMgr.instance.questMgr.getQuestInstance(questId);

        if (qd != null && Util.isValid(stepName))
		{
			qd.setActiveStep(stepName);
            PlayerDataMgr.instance.questMgr.showQuestUpdateMsg(qd);
		}

		// Runs after the step change, so a completing event that also has a step name sets the
		// step and shows its message before completion.
		if(completeQuest)
		{
			PlayerDataMgr.instance.questMgr.setComplete(questId);
		}

		setComplete();
	}
}
