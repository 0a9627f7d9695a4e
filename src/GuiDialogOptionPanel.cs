using UnityEngine;
using System;

/// <summary>
/// Dialog choice panel: builds one pooled button per active dialog option and per unfinished
/// auto-quest of the current NPC, sizes a background quad around them, and forwards GUI events to
/// the configured listener.
/// </summary>
public class GuiDialogOptionPanel : SimpleEventHandler, DialogOptionListener, ContainerListener {
	
	// creates as an instance of itself for external convenience
	public static GuiDialogOptionPanel instance;
	
	public SimpleGUIElement elemBye;
	public SimpleGUIElement elemTrade;
	
	// UI components to be set by Unity editor	
	public GUIEffect btnEffectActivate;			// effect when option is hilighted
	public GUIEffect btnEffectDeactivate;		// effect when option is de-hilighted
	public GUIEffect btnEffectReleased;			// effect when option is selected
	public SimpleQuad quadBackground;			// UI background quad
	
	///
	/// data fields
	///
	// outputs for other controllers
	public DialogOption optionSelected;			// the dialog option selected
	public bool isDone;							// true if OptionPanel approves ending current dialog		

	// inputs from other controllers
	protected DialogDef currentDialogDef;		// the dialog setup that will be used by the option panel
	protected SimpleGUIContainer myContainer;
		
	// initial system configuration
	protected bool enableTrade;					// true if Trade option should be displayed
	protected bool enableBye;					// true if End Chat option should be displayed
	protected Vector2 screenSize = Vector2.zero;
	
	// initial control setting
	protected int currentIndex;					// option index (sequential placement indicator)
	protected DialogOptionListener optionListener;	// the delegate for all option selections
		
	// starts as a singleton for external convenience
	void Start() {
		instance = this;
		// The component must sit on the same GameObject as a SimpleGUIContainer; without one this
		// cast yields null and the next line throws.
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		myContainer.setContainerListener(this);
	}
	
	// called before and after container is shown
	public void preShowContents(SimpleGUIContainer container) {
		// Contents are rebuilt before the size is measured, so the background matches the buttons
		// that are about to be shown.
		refreshContents();
		
		// calculate the dimensions of the container with respect to the GUI text art size
		// add an empty button at the end to provide a little more vertical space to work with.
		RectLL totalRect = null;
		// Holds the height of the first auto-layout element, used as one extra empty row of
		// vertical padding below the options.
		float hEmpty = 0;
		foreach(SimpleGUIElement elem in myContainer.getChildren()) {
			// Elements placed by hand are left out of the bounds so they do not stretch the
			// background.
			if(!elem.useAutoLayout)
				continue;
			
			if(totalRect == null) {				
				hEmpty = elem.r.getHeight();
				totalRect = new RectLL(elem.r.left, elem.r.bottom, elem.r.getWidth(), elem.r.getHeight());				
			}
			else {
				totalRect.merge(elem.r);
			}	
		}
		
		if(totalRect != null) {
            // Adds one button height, for example 40 px buttons give 40 px of spare room at the
            // bottom.
            totalRect.expand(0, hEmpty);
			quadBackground.setPositionScreenAbsolute(totalRect.getUpperLeft());	
						
			// set the background quad dimensions
			Vector2 vSize = new Vector2(Screen.width*0.6f, totalRect.getSize().y); 
			quadBackground.setSize(quadBackground.screenSizeToWorldSize(vSize));
			
			// Two alpha values give a fade across the background, 0.8 at one end and 0.1 at the
			// other.
			quadBackground.setColors(new Color(1,1,1,0.8f), new Color(1,1,1,0.1f));
			quadBackground.updateColors();			
		}
		else {
			// With no auto-layout children the background is made fully transparent rather than
			// hidden.
			quadBackground.setColors(new Color(1,1,1,0f), new Color(1,1,1,0f));
			quadBackground.updateColors();					
		}
	}
	
	// called when new container selection is made
	public void selectionChanged(SimpleGUIContainer container) {
	}
	
	// called before the container is hidden.
	public void preHideContents(SimpleGUIContainer container) {	
	}
	
    // Called after container is shown
    public void postShowContents(SimpleGUIContainer container) { }
	
	// handles GUI SimpleEventHandler events through onEvent, delegates to DialogOptionListener.onGUIEvent
	public override void onEvent(SimpleGUIElement elem) {
		// isDone takes the listener's answer, so a listener returning true ends the panel for
		// further selections.
		if(optionListener != null)
			isDone = optionListener.onGUIEvent(elem);
	}
	
	// Called when a GUI event has occurred.  
	// If called from within a code method, the elem should be set such that 
	// elem.containerOrder property matches the option order
	// e.g., elem.setOrder(n), so properly respond to the event.  
	// @returns true if DialogOptions are done, false otherwise.
	public bool onGUIEvent(SimpleGUIElement elem) {
		// Always returns false, so this panel never ends the dialog through its own listener
		// method.
		return false;
	}
		
	// Called when dialog option has been selected
	// @param option the selected dialog option
	public void onSelectDialogOption(DialogOption option) {
		// don't process if done
		if(isDone)
			return;
			
		// each ActionDef may interrupt the CutScene and require an asynchronous response
		// In this case, one must wait for the actions to be completed is a looping coroutine,
		// periodically checking for completion.

        // Allow the action to complete and then
        // watch for a 'done' signal.

        bool bWaitForAction = false;

        // Actions run in list order; the first action whose processAction returns false stops the
        // rest and marks the selection as waiting on an asynchronous result.
        foreach (ActionDef action in option.listActions) {
            if (action.isConditionsMet()) {
                if (action.processAction(CutScene.currentCutScene) == false) {
                    bWaitForAction = true;
                    break;
                }
            }
        }

        // The choice is recorded and the panel closed even when waiting, so a repeated click is
        // ignored by the isDone check above.
        optionSelected = option;
        isDone = true;

        print("Selected option: " + option.getText());
        // While waiting, the listener is not told here; the action that returned false is left to
        // finish the selection.
        if (optionListener != null && bWaitForAction == false) {
            optionListener.onSelectDialogOption(option);
        }

        // post actions
        foreach (ActionDef action in option.listActions) {
            // Post-processing also runs only when nothing is waiting, and stops at the first
            // postProcessAction returning false.
            if (action.isConditionsMet() && bWaitForAction == false) {
                if(action.postProcessAction(CutScene.currentCutScene) == false) {
                    break;
                }
            }
        }
	}
		
	// Sets the dialog data option definition
	public void setCurrentDialogDef(DialogDef def) {
		// A new dialog clears the previous choice so stale selections are not read back by other
		// controllers.
		optionSelected = null;
		isDone = false;
		currentDialogDef = def;
	}
		
	// Config method.
	// Pass true for listener or enable flags to enable options.  
	public void configure(DialogOptionListener listener, bool showTrade, bool showBye) {
		optionListener = listener;
		enableTrade = showTrade;
		enableBye = showBye;		
	}
	
	// allow change of enableBye
	public void setEnableBye(bool b) {
		enableBye = b;
	}
	
	// report enableBye
	public bool isByeEnabled() {
		return enableBye;
	}
			
	// sets dialog options based on enableTrade and enableBye.
    // Based on active conditions in quest object as well.
	public void refreshContents() {		
		// reset GUI elemnts in the pool		
		reset();
		// Counted for each added option but not read afterwards in this method.
		int nActiveOptions = 0;
		
        // With no dialog set, only the Bye and Trade elements are configured.
        if(currentDialogDef != null) {
            foreach(DialogOption option in currentDialogDef.dialogOptions) {
                if(option.isConditionsMet()) {
                    addOption(option);                
                    nActiveOptions++;
			    }
            }

            // add active quests
            // if this is a quest npc, add option for quest details
            if (CutSceneDialog.instance.currentNpc !=  null) {
                // Assumes the NPC has a definition; a null getNpcDef would throw here.
                NpcDef npcdef = CutSceneDialog.instance.currentNpc.getNpcDef();
                if (npcdef.listAutoQuest.Count > 0) {
                    foreach (string questDefId in npcdef.listAutoQuest) {
                        // Completed quests get no option; ended, started and not-started quests
                        // each get one.
                        if (PlayerDataMgr.instance.questMgr.isComplete(questDefId) == false) {
                            // Assumes every listed id resolves; a missing QuestDef makes the name
                            // lookup below throw.
                            QuestDef questDef = QuestDefMgr.getQuestDef(questDefId);
                            DialogOption questOption = new DialogOption();
                            // The leading asterisk marks quest entries apart from ordinary dialog
                            // options.
                            questOption.setText("*" + questDef.name);
                            
                            addOption(questOption);
                            nActiveOptions++;
                            
                            // Each quest option opens its own child dialog whose text is chosen by
                            // quest state below, and which always offers Bye.
                            DialogDef questDialogDef = new DialogDef(questDefId);                             
                            questDialogDef.enableBye = true;
                            questOption.setChildDialogDef(questDialogDef);

                            // if quest is ended, show reward and provide acceptButton
                            if (PlayerDataMgr.instance.questMgr.isEnded(questDefId)) {
                                // actions available now                                
                                ActionDef action = new ActionDef(ConditionDef.ConditionType.QUEST_COMPLETED.ToString(), questDefId, null);
                                // Order matters: the quest is completed first, then any chain
                                // quest is started, then rewards are added.
                                questOption.addAction(action);

                                if (Util.isValid(questDef.chainQuestId) == true) {
                                    // start would complete chain quest
                                    // so accept is a gateway to next quest
                                    action = new ActionDef(ConditionDef.ConditionType.QUEST_STARTED.ToString(),
                                                        questDef.chainQuestId, null);                                
                                    questOption.addAction(action);
                                }

                                questOption.addQuestRewardActions(questDef);                               


                                // Each line of the end text becomes its own dialog section, so
                                // blank lines also produce empty sections.
                                string[] lines = questDef.getTextEnd().Split('\n');
                                for (int i=0; i<lines.Length; i++) {                            
                                    DialogSection dlgSection = new DialogSection();
                                    dlgSection.setText(lines[i]);
                                    questDialogDef.addDialogSection(dlgSection);
                                }                        
                            }                
                            else if (PlayerDataMgr.instance.questMgr.isStarted(questDefId)) {
                                // no new actions required here
                                string[] lines = questDef.getTextProgress().Split('\n');
                                for (int i=0; i<lines.Length; i++) {                            
                                    DialogSection dlgSection = new DialogSection();
                                    dlgSection.setText(lines[i]);
                                    questDialogDef.addDialogSection(dlgSection);
                                }
                            }	
                            else {
                                // if quest is not started, show quest details and provide acceptButton
                                // quest start available now
                                ActionDef action = new ActionDef(ConditionDef.ConditionType.QUEST_STARTED.ToString(), questDefId, null);
                                // A QUEST_STARTED action is added here and again after the accept
                                // items, so the start action appears twice in the option's list.
                                questOption.addAction(action);
                                
                                // add 'give on accept' item 
                                if (Util.isValid(questDef.itemOnAccept) == true) {
                                    // Items are comma separated, each given with quantity "1";
                                    // spaces around the commas are kept in the item names.
                                    string[] itemIds = questDef.itemOnAccept.Split(',');
                                    for (int i=0; i<itemIds.Length; i++) {
                                        action = new ActionDef(ActionDef.ADD_ITEM, itemIds[i], "1");
                                        questOption.addAction(action);
                                    }
                                }
                                
                                action = new ActionDef(ConditionDef.ConditionType.QUEST_STARTED.ToString(), questDefId, null);
                                questOption.addAction(action);
                                
                                // show intro msg
                                string[] lines = questDef.getTextStart().Split('\n');
                                for (int i=0; i<lines.Length; i++) {                            
                                    DialogSection dlgSection = new DialogSection();
                                    dlgSection.setText(lines[i]);
                                    questDialogDef.addDialogSection(dlgSection);            
                                }		
                            }    
                        }
                    }
                }
            }
        }
		// add trade option, bye option
		if(enableBye)
			elemBye.tag = MyGameMgr.TAG_GUI_DIALOG_OPTIONS;
		else
			elemBye.tag = MyGameMgr.TAG_GUI_UNTAGGED;
        // Untagged elements are left out of the option layout; the tag alone decides whether Trade
        // or Bye takes part.
        if (enableTrade)
            elemTrade.tag = MyGameMgr.TAG_GUI_DIALOG_OPTIONS;
        else
            elemTrade.tag = MyGameMgr.TAG_GUI_UNTAGGED;

		// Only Bye is shown explicitly here; Trade visibility depends on the tag and layout alone.
		if(elemBye.tag == MyGameMgr.TAG_GUI_DIALOG_OPTIONS)
			elemBye.show(true);
			
		// Layout runs after all buttons and tags are set so positions include every option.
		myContainer.layout();	
	}
            
	// retrieves the next gui option button for full configuration
	protected SimplePushButton getNextButton() {
		// The pooled element is cast to a push button, so the container's pool must hold
		// SimplePushButton elements.
		return (SimplePushButton)myContainer.getGuiPoolElement();
	}
				
	// Resets the panels for new dialog definition, and clears the guiOptions.  
	protected void reset() {
		optionSelected = null;
		isDone = false;
		currentIndex = 0;
		// Returns all pooled buttons so refreshContents starts from an empty list each time.
		myContainer.resetGuiPool();
		screenSize = Vector2.zero;
	}
	
	// add the dialog option to the option display panel
	protected void addOption(DialogOption option) {
		// add the button
		SimplePushButton button = getNextButton();
		// The label is the option text followed by its action text with no separator.
		button.setLabelText(option.getText() + option.getActionText());
        button.elemData1 = "DialogOption";
        button.setDataObject(option);
		// containerOrder follows insertion order and fixes the vertical place in the layout.
		button.containerOrder = currentIndex;

		// configure button effects
		button.effectActivated = btnEffectActivate;
		button.effectDeactivated = btnEffectDeactivate;
		button.effectReleased = btnEffectReleased;
									
		currentIndex++;
	}
	
}
