/*
 * Owns the list of quest instances the player has started and runs them on every game tick while
 * no cut scene plays. Each tick, onUpdateQuests advances steps, posts update messages, and
 * auto-completes quests, granting XP. Completion can also consume gathered items and unlock a
 * recipe. One quest id is tracked to supply the marker for the current scene. As an inventory
 * listener it posts reminders when an added item matches a current step's condition. saveData and
 * loadData flatten the list into indexed DataTable keys and rebuild it.
 */
using UnityEngine;
using System.Collections.Generic;


public class QuestMgr : GameBehaviour,InventoryListener {
	public static string PROP_QUEST_COUNT = "QuestCount";
	public static string PROP_TRACK_QUEST = "TrackQuestId";
	/// <summary>
	/// Shared by isEnded, isComplete and setComplete; each call overwrites it, so it carries
	/// nothing between calls.
	/// </summary>
	protected QuestInstance scratchQuestInstance;
	protected List<QuestInstance> listQuests = new List<QuestInstance>();
	protected string trackQuestId = "Main";
	
	/// <summary>
	/// Sort order: tracked quest first, then "Q0_main", then incomplete before complete, then by
	/// name. When both quests match the same rule, the later rules decide.
	/// </summary>
	public static int CompareQuests(QuestInstance qi1, QuestInstance qi2) {
		
		// see if these are tracked
		string trackQuestId = PlayerDataMgr.instance.questMgr.getTrackedQuestId();
		// Only one of the two quests being the tracked one decides here; when both or neither are
		// tracked, the next rule applies.
		if (trackQuestId != null) {
			if (qi1.def.id == trackQuestId && qi2.def.id != trackQuestId) {
				return -1;
			}
			if (qi2.def.id == trackQuestId && qi1.def.id != trackQuestId) {
				return 1;
			}
		}
		
		// see if these are Q0_main
		if (qi1.def.id == "Q0_main" && qi2.def.id != "Q0_main") {
			return -1;
		}
		if (qi2.def.id == "Q0_main" && qi1.def.id != "Q0_main") {
			return 1;
		}
		
		// see if the quest is completed
		if (qi2.isComplete && !qi1.isComplete) {
			return -1;
		}
		
		if (qi1.isComplete && !qi2.isComplete) {
			return 1;
		}

		return qi1.def.name.CompareTo(qi2.def.name);
	}
	
	private void Awake() {
		GameMgr.registerGameBehaviour(this);
	}

	public override void onGameInit(GameBehaviour.InitLevel initLevel) {
		// The listener is added only at init level THREE, when PlayerInterface's current actor and
		// its inventory are expected to exist.
		if (initLevel == InitLevel.THREE) {
			PlayerInterface.instance.currentActor.inventory.addListener(this);
		}
	}

	public void clear() {
		listQuests.Clear();
	}

	public void addQuest(string id, string stepName) {
		// Ignoring an id that is already started keeps ids unique in listQuests, which every
		// lookup by id relies on.
		if (isStarted(id)) {
			return;
		}
		
		QuestInstance qi = new QuestInstance(id);
		// Starts at the named step by mapping the name to its index in the definition, then back
		// to the step name stored at that index.
		qi.addActiveStep(qi.getStepNameAtIndex(qi.def.getStepIndex(stepName)));
		addQuestInstance(qi);
	}

	public void addQuest(string id) {
		if (isStarted(id)) {
			return;
		}
		
		QuestInstance qi = new QuestInstance(id);
		qi.addActiveStep(qi.getStepNameAtIndex(0));
		addQuestInstance(qi);
	}
	
	protected void addQuestInstance(QuestInstance qi) {
		print("Adding quest id: " + qi.def.id);
		GameEventLog.instance.onGameEvent("[New Quest]\n" + qi.def.name, 
			MyGameMgr.getInstance().iconTexQuest);
		
		listQuests.Add(qi);

		// A newly added quest becomes the tracked one only when the tracked id is not valid per
		// Util.isValid.
		if (!Util.isValid(trackQuestId)) {
			trackQuest(qi.def.id);
		}
	}
	
	public bool isStepActive(string questId, string stepName) {
		if (isStarted(questId)) {
			QuestInstance qi = getQuestInstance(questId);
			if (qi.getListActiveQuestSteps().Contains(stepName)) {
				return true;
			}
		}
		return false;
	}

	public void abandonQuest(string id) {
		QuestInstance qi = getQuestInstance(id);
		if (qi == null) {
			return;
		}
		
		// trackQuestId is not cleared, so an abandoned tracked quest simply yields no marker until
		// another quest is tracked.
		listQuests.Remove(qi);
	}
	
	public bool trackQuest(string id) {
		QuestInstance qi = getQuestInstance(id);
		if (qi == null) {
			print("cant track quest: " + id);
			return false;
		}

		// Completed quests cannot be tracked; the tracked id is left as it was.
		if (qi.isComplete) {
			print("cant track completed quest");
			return false;
		}
		
		trackQuestId = id;
		return true;
	}
	
	public string getTrackedQuestId() {
		return trackQuestId;
	}

	public GameObject getTrackedQuestMarker() {
		// Each guard returns null for no marker: nothing tracked, quest not started, quest done,
		// or no current step.
		if (!Util.isValid(trackQuestId)) {
			return null;
		}
		
		QuestInstance qi = getQuestInstance(trackQuestId);
		if (qi == null) {
			return null;
		}
		
		if (qi.isComplete) {
			return null;
		}
		
		QuestStep qs = qi.getCurrentStep();
		if (qs == null) {
			return null;
		}
		return qs.getMarkerObject(PlayerDataMgr.instance.currentScene);
	}

	public QuestInstance getQuestInstance(string id) {
		foreach (QuestInstance qi in listQuests) {
			if (qi.def.id == id) {
				return qi;
			}
		}
		return null;
	}
	
	public override void onGameTick() {
		// Quests are frozen while a cut scene runs; steps only advance on ticks outside cut
		// scenes.
		if (!CutScene.cutSceneIsRunning) {
			onUpdateQuests();
		}
	}

	public void onUpdateQuests() {
		foreach (QuestInstance qi in listQuests) {
			// Advancing comes first, so a step that moves onto the last step can also
			// auto-complete in the same tick.
			if (qi.onUpdate()) {
				showQuestUpdateMsg(qi);
			}
			if (qi.shouldAutoComplete()) {
				// setComplete sets isComplete, so shouldAutoComplete is false on later ticks and
				// the XP is granted only once.
				setComplete(qi.def.id);
				
				if (qi.def.xp > 0) {
					PlayerDataMgr.instance.mainActor.addPercentXP(qi.def.xp);
					GameEventLog.instance.onGameEvent("You gained experience", 
						MyGameMgr.getInstance().iconTexXP);
				}
			}
		}
	}

	public void showQuestUpdateMsg(QuestInstance qi) {
		if (qi == null) {
			return;
		}
		GameEventLog.instance.onGameEvent("[Quest Update: " + qi.def.name + "]\n" + qi.getCurrentStep().getGoalText(), 
			MyGameMgr.getInstance().iconTexQuest);
	}
	
	public List<QuestInstance> getQuests() {
		return listQuests;
	}
	
	public bool isStarted(string questId) {
		if (getQuestInstance(questId) != null) {
			return true;
		}
		return false;
	}
	
	public bool isEnded(string questId) {
		scratchQuestInstance = getQuestInstance(questId);
		if (scratchQuestInstance == null) {
			return false;
		}
		
		if (scratchQuestInstance.isComplete) {
			return false;
		}
		
		// True when the quest is not yet complete, sits on its last step, and that step's
		// conditions are met; completing it is left to the caller.
		if (scratchQuestInstance.isAtEndingStep() && scratchQuestInstance.getCurrentStep().isConditionsMet()) {
			return true;
		}
		return false;
	}
	
	public bool isComplete(string questId) {
		scratchQuestInstance = getQuestInstance(questId);
		if (scratchQuestInstance == null) {
			return false;
		}
		return scratchQuestInstance.isComplete;
	}
	
	public void setComplete(string questId) {
		scratchQuestInstance = getQuestInstance(questId);
		if (scratchQuestInstance == null) {
			return;
		}
		
		// Completing a quest twice is a no-op, so the message, achievement, item consumption and
		// recipe each happen once.
		if (!scratchQuestInstance.isComplete) {
			scratchQuestInstance.isComplete = true;
			
			GameEventLog.instance.onGameEvent("[Quest Complete]\n" + scratchQuestInstance.def.name, 
				MyGameMgr.getInstance().iconTexQuest);
			
			PlayerDataMgr.instance.achievementMgr.onQuestCompleted(questId);
			
			// special handling for autoQuests
			if (scratchQuestInstance.def.isAutoQuest) {
				// need to consume items
				foreach (string itemId in scratchQuestInstance.def.getGatheredItemList()) {
					// One matching item instance is consumed per id in the gathered list; an id
					// listed twice consumes two.
					ItemInstance item = PlayerDataMgr.instance.mainActor.inventory.findItembyId(itemId);
					PlayerDataMgr.instance.mainActor.inventory.consumeItemInstance(item);
				}
				
				// see if item recipe is available
				if (scratchQuestInstance.def.recipeId != null && 
				    RecipeDefMgr.getRecipeDef(scratchQuestInstance.def.recipeId) != null) {
					PlayerDataMgr.instance.recipeMgr.addRecipe(scratchQuestInstance.def.recipeId);
				}
			}
		}
	}
	
	/// <summary>
	/// Only repeats the current step's goal as a message; progress itself is checked on the next
	/// tick by onUpdate.
	/// </summary>
	public void onNpcKilled(string npcId) {
		foreach (QuestInstance qi in listQuests) {
			if (qi.getCurrentStep().hasKillCondition(npcId)) {
				GameEventLog.instance.onGameEvent("Quest: " + qi.def.name + "\n" + qi.getCurrentStep().getGoalText(), 
					MyGameMgr.getInstance().iconTexQuest);
			}
		}
	}
	public void onItemAdded(ItemInstance itemInstance) {
		foreach (QuestInstance qi in listQuests) {
			if (qi.getCurrentStep().hasItemCondition(itemInstance.def.id)) {
				GameEventLog.instance.onGameEvent("Quest: " + qi.def.name + "\n" + qi.getCurrentStep().getGoalText(), 
					MyGameMgr.getInstance().iconTexQuest);
			}
		}
	}
	public void onItemRemoved(ItemInstance itemInstance) { }
	public void onEquipped(ItemInstance itemInstance, Inventory.EquipSlot slot) { }
	public void onUnequipped(ItemInstance itemInstance) { }
	public void onEquipmentChanged() { }
	
	
	/// <summary>
	/// Keys take the form Quest.2.id for quest 2; getStepDataId gives Quest.2.Step.0 for its first
	/// active step.
	/// </summary>
	protected string getDataId(int index, string suffix) {
		return "Quest." + index + "." + suffix;
	}

	protected string getStepDataId(int questIndex, int listIndex) {
		return "Quest." + questIndex + ".Step." + listIndex;
	}
	
	// ********  SAVE/LOAD DATA ********
	public void saveData(DataTable dt) {
		dt.setString(PROP_TRACK_QUEST, trackQuestId);
		dt.setInt(PROP_QUEST_COUNT, listQuests.Count);
		LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, 
			"saving " + listQuests.Count + " quests");
		int index = 0;
		foreach (QuestInstance qi in listQuests) {
			dt.setString(getDataId(index, "id"), qi.def.id);
			
			List<string> listSteps = qi.getListActiveQuestSteps();
			// The step count is saved so loadData knows how many Step keys to read back for this
			// quest.
			dt.setInt(getDataId(index, "stepCount"), listSteps.Count);
			int stepIndex = 0;
			foreach (string stepName in listSteps) {
				dt.setString(getStepDataId(index, stepIndex), stepName);
				stepIndex++;
			}
			
			dt.setBool(getDataId(index, "isComplete"), qi.isComplete);
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, 
				"saving quest: " + qi.def.id);
			index++;
		}
	}

	public void loadData(DataTable dt) {
		// Falls back to "Main" when no tracked id was saved.
		trackQuestId = dt.getString(PROP_TRACK_QUEST, "Main");
		int listCount = dt.getInt(PROP_QUEST_COUNT, 0);
		LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, 
			"loading " + listCount + " quests");
		
		for (int i = 0; i < listCount; i++) {
			string id = dt.getString(getDataId(i, "id")); 
			int stepCount = dt.getInt(getDataId(i, "stepCount"), 0);
			print("loading quest data id: " + id);
			QuestInstance qi = new QuestInstance(id);
			// Goes through addQuestInstance, so each loaded quest posts the new-quest event and
			// may become tracked as a new one would. Its steps are filled in afterwards.
			addQuestInstance(qi);
			
			for (int j = 0; j < stepCount; j++) {
				string stepName = dt.getString(getStepDataId(i, j));
				// Steps are re-added in saved order, which restores the last saved step as the
				// current one.
				qi.addActiveStep(stepName);
			}
			
			qi.isComplete = dt.getBool(getDataId(i, "isComplete"), false);
			
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, 
				"loading quest" + id);
		}
	}
}
