/*
 * Makes the same quest changes as the instant quest step: it starts the quest when needed, sets an
 * active step and can complete the quest. It then holds the cutscene for two seconds before
 * completing. The hold starts at activation and is checked on each update.
 */
using UnityEngine;

public class EvtQuestDialog : CutSceneEvent
{
	protected string 			questId;
	protected string			stepName;
	protected bool				completeQuest;

	protected float				timeFinished;

	public static EvtQuestDialog create(string questId, string stepName)
	{
		EvtQuestDialog evt = (EvtQuestDialog)ScriptableObject.CreateInstance(typeof(EvtQuestDialog));

		evt.questId = questId;
		evt.stepName = stepName;
		return evt;
	}

	public static EvtQuestDialog create(string questId, string stepName, bool completeQuest)
	{
		EvtQuestDialog evt = (EvtQuestDialog)ScriptableObject.CreateInstance(typeof(EvtQuestDialog));

		evt.questId = questId;
		evt.stepName = stepName;
		evt.completeQuest = completeQuest;
		return evt;
	}

	public override void onActivate(CutScene cs)
	{
        if (!PlayerDataMgr.instance.questMgr.isStarted(questId))
        {
            PlayerDataMgr.instance.questMgr.addQuest(questId);
        }

        QuestInstance qd = PlayerDataMgr.instance.questMgr.getQuestInstance(questId);

        // An empty or otherwise invalid step name skips both the step change and the update
        // message.
        if (Util.isValid(stepName))
		{
			qd.setActiveStep(stepName);
            PlayerDataMgr.instance.questMgr.showQuestUpdateMsg(qd);
		}

		if(completeQuest)
		{
			PlayerDataMgr.instance.questMgr.setComplete(questId);
		}

		// Example: activated at Time.time 10.0, the step completes on the first update at or after
		// 12.0.
		timeFinished = Time.time + 2.0f;
	}

	public override void onUpdate(CutScene cs)
	{
		if(Time.time >= timeFinished)
		{
			setComplete();
		}
    }
}
