using System.Collections.Generic;
using UnityEngine;

// Action for a dialog option if it's selected.
public class ActionDef : ConditionalDataDef {

	public string actionId;	// type of action to take
	public string actionData;	// data used to define the action
	public string actionData2;	// data used to define the action

	// Constructor.
	public ActionDef(string actionId, string actionData, string actionData2) {
		this.actionId = actionId;
		this.actionData = actionData;
		this.actionData2 = actionData2;
	}

	// ACTION CONSTANTS
	public static string ADD_GOLD = "ADD_GOLD";
	public static string PAY_GOLD = "PAY_GOLD";
	public static string ADD_ITEM = "ADD_ITEM";
	public static string REMOVE_ITEM = "REMOVE_ITEM";
	public static string REMOVE_ITEM_ALL = "REMOVE_ITEM_ALL";
	public static string ADD_REPUTATION = "ADD_REPUTATION";
	public static string SET_REPUTATION = "SET_REPUTATION";
	public static string ADD_XP = "ADD_XP";
	public static string RELEASE_JAIL = "RELEASE_JAIL";
	public static string CUT_SCENE_EVENTS = "CUT_SCENE_EVENTS";
	public static string ABILITY = "ABILITY";
	public static string TRAVEL = "TRAVEL";
	public static string ADD_FACTION = "ADD_FACTION";
	public static string GAME_FLAG = "GAME_FLAG";

	// Process the action now.
	public bool processAction(CutScene cs) {
	
		// Ensure associated achievement.  All done dialogs should exit
		// through this action.
		if (actionId == ConditionDef.ConditionType.FLAG.ToString()) {
			// A FLAG action only ensures the achievement named by actionData; it adds no reward or
			// event.
			PlayerDataMgr.instance.achievementMgr.ensureAchievement(actionData);
		} else if (actionId == ADD_GOLD) {
			;	// won't have gold until end
		} else if (actionId == PAY_GOLD) {
			// Gold is only checked here; it is taken in postProcessAction, so a false return here
			// must stop the option before any post processing.
			int goldPayAmount = calcGoldAmount();
			if (!PlayerDataMgr.instance.mainActor.inventory.hasGold(goldPayAmount)) {
				if (cs != null) {
					// resetAppendIndex makes the warning the next event the cut scene runs.
					cs.resetAppendIndex();
					cs.appendEvent(EvtShowText.create(string.Empty, "Not enough gold", 3));
				} else {
					GameEventLog.instance.onGameEvent("Not enough gold.");
				}
				return false;
			}
		} else if (actionId == ADD_ITEM) {
			// nothing to do until post action.
		} else if (actionId == REMOVE_ITEM) {
			int itemRemoveCount = 0;
			// A missing or non-numeric count removes one item; zero or a negative count removes
			// none.
			if (!int.TryParse(actionData2, out itemRemoveCount)) {
				// not a valid number just remove 1
				itemRemoveCount = 1;
			}
			
			for (int i = 0; i < itemRemoveCount; i++) {
				// The item is looked up in the main actor's inventory but consumed from the
				// current actor's, so both must be the same actor for the removal to find it.
				PlayerInterface.instance.currentActor.inventory.consumeItemInstance(PlayerDataMgr.instance.mainActor.inventory.findItembyId(actionData));
			}
		} else if (actionId == REMOVE_ITEM_ALL) {
			PlayerInterface.instance.currentActor.inventory.clearItemId(actionData);
		} else if (actionId == ADD_REPUTATION) {
		} else if (actionId == SET_REPUTATION) {
		} else if (actionId == RELEASE_JAIL) {
			Jail.instance.onReleaseJail();
		} else if (actionId == CUT_SCENE_EVENTS) {
			// Without a cut scene there is nowhere to append the events, so the action reports
			// failure.
			if (cs == null) {
				// won't work unless cutscene provided
				return false;
			}
			
			// find the game object that holds the cut scene events
			GameObject gameObjEvents = GameObject.Find(actionData);
			if (gameObjEvents != null) {
				CutSceneEventReference csevents = gameObjEvents.GetComponent<CutSceneEventReference>();
				if (csevents != null) {
					List<CutSceneEvent> listCSEvents = csevents.getListEvents();
					// Events are inserted from the start, so they run before anything already
					// queued.
					cs.resetAppendIndex();		// start adding at the beginning
					foreach (CutSceneEvent evt in listCSEvents) {
						cs.appendEvent(evt);
					}
				}
			}
		} else if (actionId == ABILITY) {
			string abilityId = actionData;
			
			int abilityLevel = 1;
		} else if (actionId == TRAVEL) {
			string locId = actionData;
			if (cs != null) {
				// This cast throws if cs is a cut scene that is not a CutSceneDialog; the null
				// check after it only sees a null cs.
				CutSceneDialog csd = (CutSceneDialog) cs;
				if (csd != null) {
					csd.travelToLocId = locId;
				}
			}
		}
		// Actions with no handler here (reputation, ability, some post-only ones) count as
		// success.
		return true;
	}

	// after cut scene has been dismissed
	public bool postProcessAction(CutScene cs) {
	
		// might start this quest
		if (actionId == ConditionDef.ConditionType.QUEST_STARTED.ToString()) {
			string questId = actionData;
			if (!PlayerDataMgr.instance.questMgr.isStarted(questId)) {
				if (cs != null) {
					// add event to add quest if we've already done the dialog once and it's a "about quest" option
					if (cs.resetAppendIndexDialogOptions()) {
						cs.appendEvent(EvtQuest.create(questId, null));
					}
				} else {
					// need to add event
					PlayerDataMgr.instance.questMgr.addQuest(questId);
				}
			}
		}
		
		// activate this step
		else if (actionId == ConditionDef.ConditionType.QUEST_STEP_ACTIVE.ToString()) {
			string questId = actionData;
			if (PlayerDataMgr.instance.questMgr.isStarted(questId)) {
				// make sure quest is started
				QuestInstance questInstance = PlayerDataMgr.instance.questMgr.getQuestInstance(questId);
								
				// make sure we haven't already added this step
				if (!questInstance.getListActiveQuestSteps().Contains(actionData2)) {	// only process if not already active
					if (cs != null) {
						if (cs.resetAppendIndexDialogOptions()) {
							// add event to set quest step active
							cs.appendEvent(EvtQuest.create(questId, actionData2));
						} else {
							// insert to beginning so it processes quest step BEFORE spawing monsters,
							// this is to make sure quest steps do work right with spawn triggers
							cs.resetAppendIndex();
							cs.appendEvent(EvtQuest.create(questId, actionData2));
						}
					} else {
						// add now
						questInstance.setActiveStep(actionData2);	// add immediately
						PlayerDataMgr.instance.questMgr.showQuestUpdateMsg(questInstance);	// messages where quest NOT eval from dialog
					}
				}
			}
		}
		
		// quest is complete
		else if (actionId == ConditionDef.ConditionType.QUEST_COMPLETED.ToString()) {
			string questId = actionData;
			if (PlayerDataMgr.instance.questMgr.isStarted(questId)) {
				// quest started, may or may not be completed
					if (cs != null) {
						if (cs.resetAppendIndexDialogOptions()) {
							// add event to set quest step active
							cs.appendEvent(EvtQuest.create(questId, actionData2, true));	// mark done
						}
					} else {
						// add now
						PlayerDataMgr.instance.questMgr.setComplete(questId);
					}
			}
		}
		
		// user has gold, handle
		else if (actionId == ADD_GOLD) {
			// calc gold value
			int goldAdd = calcGoldAmount();
			
			// add gold to player
			PlayerInterface.instance.currentActor.inventory.modifyGold(goldAdd);
			if (cs != null) {
				// add event to add actual reward options (due to genie)
				if (cs.resetAppendIndexDialogOptions()) {
					cs.appendEvent(EvtReward.create(1f, goldAdd));
				} else {
					// add based on text
					GameEventLog.instance.onGameEvent("You received " + goldAdd + " gold.");
				}
			} else {
				// add based on text
				GameEventLog.instance.onGameEvent("You received " + goldAdd + " gold.");
			}
		}
		
		// pay gold
		else if (actionId == PAY_GOLD) {
			int goldPayAmount = calcGoldAmount();
			// Gold can be paid here without a new check; processAction did the hasGold check
			// earlier.
			PlayerDataMgr.instance.mainActor.inventory.modifyGold(-goldPayAmount);
			if (cs != null) {
				// add event to add actual reward options (due to genie)
				cs.resetAppendIndex();
				cs.appendEvent(EvtReward.create(1f, -goldPayAmount));
			} else {
				// add based on text
				GameEventLog.instance.onGameEvent("You payed " + goldPayAmount + " gold.");
			}
		}
		
		// user has item, handle
		else if (actionId == ADD_ITEM) {
			int itemCount = 1;
			if (Util.isValid(actionData2)) {
				// int.Parse throws on a non-numeric count here, unlike REMOVE_ITEM which falls
				// back to 1; a count below 1 is raised to 1.
				itemCount = int.Parse(actionData2);
			}
			if (itemCount < 1) {
				itemCount = 1;
			}
			for (int i = 0; i < itemCount; i++) {
				// Add the item
				PlayerInterface.instance.currentActor.inventory.addItemInstance(ItemDefMgr.getItemDef(actionData));
			}
			
			// Display alert that user has received an item
			if (cs != null) {
				// add event to add actual reward options (due to genie)
				if (cs.resetAppendIndexDialogOptions()) {
					cs.appendEvent(EvtReward.create(1f, actionData, itemCount));
				} else {
					// add based on text
					GameEventLog.instance.onGameEvent("You received: " + ItemDefMgr.getItemDef(actionData).name);
				}
			} else {
				// add based on text
				GameEventLog.instance.onGameEvent("You received: " + ItemDefMgr.getItemDef(actionData).name);
			}
		}
		
		// user received xp
		else if (actionId == ADD_XP) {
			// ** add % xp to player (is this good for balancing?
			int xp = (int) float.Parse(actionData);
			// The value is a percentage of experience, truncated to int: "12.7" gives 12.
			PlayerDataMgr.instance.mainActor.addPercentXP(xp);
			if (cs != null) {
				if (cs.resetAppendIndexDialogOptions()) {
					cs.appendEvent(EvtReward.create(1f, xp, EvtReward.RewardType.XP));
				}
			}
		}

		// user gains faction
		else if (actionId == ADD_FACTION) {
			// parse action data based on type
			string factionId = actionData;
			// actionData2 must be an integer rating change, or int.Parse throws.
			int ratingAdj = int.Parse(actionData2);
			FactionMgr.FactionId fid = FactionMgr.convertFactionId(factionId);
			FactionMgr.instance.modifyFactionRating(PlayerDataMgr.instance.mainActor.primaryFaction, fid, ratingAdj);
		}

		return true;
	}
	
	// calc gold amount
	public int calcGoldAmount() {
		
		// handle add
		if (actionId == ADD_GOLD) {
			int gold = int.Parse(actionData);
			// A negative amount means per level: -10 with an actor at level 4 gives 40.
			if (gold < 0) {	// user has a level already, use instance
				gold *= -1;
				gold *= PlayerInterface.instance.currentActor.level;
			}
			return gold;

		// handle pay
		} else if (actionId == PAY_GOLD) {
			int gold = int.Parse(actionData);
			if (gold < 0) {	// user has a level already, use instance
				gold *= -1;
				gold *= PlayerInterface.instance.currentActor.level;
			}
			return gold;
		}
		// Any other action has no gold amount.
		return 0;
	}

}
