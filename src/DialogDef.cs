using System.Collections.Generic;
using UnityEngine;

// Dialog can contain 1 to n sections.  Each section is spoken in sequence by an actor.
public class DialogDef {

	public static string RESOURCE_BASE = "voiceDialog/";
	
	// members
	public string id;
	public DialogOption parentDialogOption;
	public List<DialogSection> dialogSections = new List<DialogSection>();		// sections of dialog presented to user
	public List<DialogOption> dialogOptions = new List<DialogOption>();		// ways user can respond to dialog
	public string optionsLink;	// if set will point to an existing set of options.
	public bool enableBye;	// whether npcs "go away" option shows
	public bool endDialog;	// will end the entire dialog "submenu" forcing conv to end

	// constructor
	public DialogDef(string id) {
		this.id = id;
	}

	// add a dialog section
	public void addDialogSection(DialogSection section) {
		dialogSections.Add(section);
	}

	// add a dialog option
	public void addDialogOption(DialogOption option) {
		option.parentDialogDef = this;
		dialogOptions.Add(option);
	}
	
	// get section
	public DialogSection getSection(int index) {
		return dialogSections[index];
	}
	
	// get number of sections
	public int getNumSections() {
		return dialogSections.Count;
	}
	
	// get option
	public DialogOption getDialogOption(int index) {
		if (index >= dialogOptions.Count) {
			return null;
		}
		return dialogOptions[index];
	}

	// check if we have options
	public bool hasDialogOptions() {
		// check that we have options
		if (dialogOptions.Count > 0) {
			return true;
		}
		
		return false;
	}
	
	// Cret cut scene events for this dialog.
	// autoPositionCamera - set true if next event will be focus on an actor (may be overkill to always pass true)
	public void createCutSceneEvents(CutScene cs, GameActor defaultActor, bool autoPositionCamera, bool shouldReturnToRootOptions) {
		// ensure achievement
		if (Util.isValid(id)) {
			PlayerDataMgr.instance.achievementMgr.ensureAchievement(
				AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.DIALOG, id));
		}

		cs.resetAppendIndex();

		// add each section
		GameActor speakerActor = null;
		bool first = true;

		foreach (DialogSection section in dialogSections) {
			if (section.speakerId != null) {
				// Sections whose speaker cannot be found are skipped, not shown with the default
				// actor.
				speakerActor = findActorById(section.speakerId);
			} else {
				speakerActor = defaultActor;
			}
			
			if (speakerActor != null) {
				if (first) {						
					// Only the first shown section may move the camera.
					cs.appendEvent(EvtActorDialogSection.create(speakerActor, section, autoPositionCamera));
					first = false;
				} else {
					cs.appendEvent(EvtActorDialogSection.create(speakerActor, section, false));
				}
			}
		}
		
		// add actual dialog options if we have some
		if (endDialog) {
			
		} else if (hasDialogOptions()) {
			cs.appendEvent(EvtDialogOptions.create(this));
			
		// return to parent dialog
		} else if (shouldReturnToRootOptions) {
			
			// get "home" dialog
			string dialogId = defaultActor.asNpc().getNpcDef().getCurrentDialogId();
			if (dialogId != null) {
				cs.appendEvent(EvtDialogOptions.create(DialogDefMgr.getDialogDef(dialogId)));			
			}
			
		}

		// show 'user goes away' option (which ends dialogs)
		if (enableBye) {
			GuiDialogOptionPanel.instance.setEnableBye(true);
		} else {
			GuiDialogOptionPanel.instance.setEnableBye(false);		// will disable next_dialog and show 'bye' button
		}
	}

	// find GameActor based on Id
	protected GameActor findActorById(string actorId) {
		// hack, start by assuming player
		if (actorId == "Player") {
			return PlayerDataMgr.instance.mainActor;
		}
		
		// look for npc
		NpcDef npcDef = NpcDefMgr.getNpcDef(actorId);
		if (npcDef != null) {
			GameObject npcObj = GameObject.Find(npcDef.name);
			if (npcObj != null) {
				return npcObj.GetComponent<GameActor>();
			}
		}
		
		return null;
	}
}
