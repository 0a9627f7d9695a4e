/*
 * A single cut scene, reached through the static instance, that initArrest starts for a given NPC.
 * It rebuilds its event lists on every run. The scene shows the NPC's current dialog, then fades
 * out, restores the camera, sends the player to jail and places them at "_LocJail" when that
 * object exists. Unlike the base class it may start whenever no other cut scene is running. At the
 * end it returns to WAITING and sets the NPC to GUARD, so it can run again.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/CutSceneArrest")]
public class CutSceneArrest : CutScene {

    public static CutSceneArrest instance;

	void Awake () {
        // Whichever instance runs Awake last becomes the shared instance.
        instance = this;
	}
	
	void Start () {
	}

    public void initArrest(GameActorNpc npc) {

        if (!shouldStart()) {
            return;
        }
        // currentNpc must be set before the scene starts, because onBeginCutScene and
        // getAchievementId both read it.
        currentNpc = npc;
        GuiDialogOptionPanel.instance.configure(this, false, false);
        // Always requests an autosave, whatever disableAutoSave says.
        startCutScene(true);
    }

    public override bool shouldStart() {
        if (cutSceneIsRunning) {
            return false;
        }

        return true;
    }

    protected override string getAchievementId() {
        // The achievement id depends on the NPC's definition id, so it can differ from run to run.
        return "DialogNpc_" + currentNpc.getNpcDef().id;
    }

    // open the scene, wait for input

    protected override void onBeginCutScene() {

        hideGameGui();

        // The lists are cleared because events from the previous arrest stay in them otherwise.
        listEvents.Clear();
        listFinalEvents.Clear();

        addEvent(EvtCameraMode.create(CameraMgr.Mode.Free));

        addEvent(EvtFade.create(1f, false, null));

        EvtNpcDialog evt = EvtNpcDialog.create(currentNpc, currentNpc.getNpcDef().getCurrentDialogId());
        evt.setAutoConfigure(false);
        addEvent(evt);

        // player selected "bye"
        addFinalEvent(EvtHideGui.create(new string[] { string.Empty }, true));
        addFinalEvent(EvtFade.create(1f, false, "CamControl"));

        addFinalEvent(EvtCameraModeRestore.create());

        // send to jail!
        addFinalEvent(EvtSendToJail.create());

        GameObject goLoc = GameObject.Find("_LocJail");
        if (goLoc != null) {
            addFinalEvent(EvtSetActorPositionAndFacing.create(string.Empty, goLoc.transform));
        }        
        addFinalEvent(EvtDelay.create(0.3f));
    }

    public void createDialogCutSceneEvents(DialogDef def) {
        if (def == null) {
            return;
        }
        def.createCutSceneEvents(this, currentNpc, true, true);
    }

    public override bool onGUIEvent(SimpleGUIElement elem) {

        // "Bye" is accepted without adding events. "Trade" and "Train" are added at the end of
        // listEvents, after any events still waiting, and any other element returns false.
        if (elem.elemData1 == "Bye") {
            return true;
        }
        if (elem.elemData1 == "Trade") {
            addEvent(EvtNpcTrade.create(currentNpc));
            return true;
        }
        if (elem.elemData1 == "Train") {
            addEvent(EvtNpcTrain.create(currentNpc));
            return true;
        }

        return false;
    }

    public override void onSelectDialogOption(DialogOption option) {

        if (option.getChildDialogDef() != null) {
            createDialogCutSceneEvents(option.getChildDialogDef());
        }
        else {
            // With no child dialog, the NPC's current dialog is built again.
            createDialogCutSceneEvents(DialogDefMgr.getDialogDef(currentNpc.getNpcDef().getCurrentDialogId()));
        }        
    } 

    protected override void onEndCutScene() {
        // Going back to WAITING is what lets initArrest run this scene again. The base class would
        // leave it COMPLETE.
        state = CutSceneState.WAITING;
        currentNpc.getStateMgr().readyState(ActorState.StateId.GUARD);
        listEvents.Clear();
        listFinalEvents.Clear();
        showGameGui();
    }    
}
