using System.Collections.Generic;
using UnityEngine;

// Dialog options available to user may provide individual options that lead to different dialog.
public class DialogOption : ConditionalDataDef {
	
	// commands for dialog options
	public static string CMD_DIALOG = "dialog";
	public static string CMD_BYE = "bye";
	public static string CMD_TRAIN = "train";
	public static string CMD_TRAIN_CONFIRM = "trainConfirm";
	public static string CMD_TRAIN_CANCEL = "trainCancel";
	public static string CMD_TRADE_DONE = "tradeDone";
	public static string CMD_TRADE_CANCEL = "tradeCancel";
	public static string CMD_BUY = "buy";
	public static string CMD_BUY_CONFIRM = "buyConfirm";
	public static string CMD_SELL = "sell";
	public static string CMD_SELL_CONFIRM = "sellConfirm";
	public static string CMD_QUEST_START = "questStart";
	public static string CMD_QUEST_STEP = "questStep";
	public static string CMD_QUEST_COMPLETE = "questComplete";
	
	// members
	public DialogDef parentDialogDef;
	/// <summary>
	/// Set only through setChildDialogDef so the child's back link stays in step.
	/// </summary>
	protected DialogDef childDialogDef;		// dialog does to if user selects this option
	public string dialogLinkId;		// if non-null will link to a new set of options based on an existing define
	public List<ActionDef> listActions = new List<ActionDef>();		// list of actions performed if option selected
	protected Dictionary<string, string> dictText = new Dictionary<string, string>();		// text of what user has to say based on language
	
	// add an action to this option
	public void addAction(ActionDef actionDef) {
		listActions.Add(actionDef);
	}
	
	// set child option dialog
	public void setChildDialogDef(DialogDef def) {
		childDialogDef = def;
		
		// ensure parent
		def.parentDialogOption = this;
	}
	
	// get child option dialog
	public DialogDef getChildDialogDef() {
		return childDialogDef;
	}
	
	// is option enabled
	public bool isEnabled() {
		// if not conditions met
		if (!isConditionsMet()) {
			return false;
		}

		// must be enabled
		return true;
	}
	
	// set text using default language
	public void setText(string txt) {
		setText(LanguageMgr.ENGLISH, txt);
	}
	
	// set text
	public void setText(string language, string txt) {
		// Dictionary.Add throws if text for this language was already set.
		dictText.Add(language, txt);
	}
	
	// get text using default language
	public string getText() {
		return getText(LanguageMgr.currentLanguage);
	}
	/// <summary>
	/// Falls back to English, then null when neither is set.
	/// </summary>
	public string getText(string lang) {
		if (dictText.ContainsKey(lang)) {
			return dictText[lang];
		} 
		
		// Try English
		else if (dictText.ContainsKey(LanguageMgr.ENGLISH)) {
			return dictText[LanguageMgr.ENGLISH];
		}

		return null;
	}
	
	// provide text to be added to option based on action
	public string getActionText() {
	
		// Only the first PAY_GOLD action is shown; any others are ignored.
		string s = string.Empty;
		
		// list each action
		foreach (ActionDef actionDef in listActions) {
			if (actionDef.actionId == ActionDef.PAY_GOLD) {
				return " (Pay " + actionDef.calcGoldAmount() + " gold)";
			}
		}
		
		return s;
	}
	
	// setup actions based off quest
	public void addQuestRewardActions(QuestDef quest) {
	
		// set gold
		if (quest.gold > 0) {
			ActionDef actionAddQuestGold = new ActionDef(ActionDef.ADD_GOLD, quest.gold.ToString(), null);
			addAction(actionAddQuestGold);
		}
		
		// set xp
		if (quest.xp > 0) {
			ActionDef actionAddQuestXP = new ActionDef(ActionDef.ADD_XP, quest.xp.ToString(), null);
			addAction(actionAddQuestXP);
		}
		
		// set faction
		if (quest.faction > 0) {
			// Needs CutSceneDialog.instance and its current NPC to be set when quest rewards are
			// built.
			ActionDef actionAddQuestFaction = new ActionDef(
				ActionDef.ADD_FACTION, 
				CutSceneDialog.instance.currentNpc.primaryFaction.ToString(),
				quest.faction.ToString());
			addAction(actionAddQuestFaction);
		}
		
		// set item(s)
		foreach (string item in quest.listItems) {
			// Each listed item is granted once, so duplicates in listItems grant more than one.
			ActionDef actionAddQuestItem = new ActionDef(ActionDef.ADD_ITEM, item, "1");
			addAction(actionAddQuestItem);
		}
	}
}
