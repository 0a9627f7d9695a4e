/*
 * Runs a conversation with an NPC as a cut scene. initDialog stores the NPC, configures the shared
 * dialog option panel and starts the scene. onBeginCutScene then queues a fade and a free camera,
 * followed by a trade event for merchants or a dialog event for others, plus closing events.
 * Button presses and chosen options come back through onGUIEvent and onSelectDialogOption, which
 * append events for the same NPC. onEndCutScene readies the NPC, delays the next greeting,
 * restores the GUI and travels to travelToLocId if it was set during the conversation.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/CutSceneDialog")]
public class CutSceneDialog : CutScene
{
    //--------- CutSceneDialog ---------
    public static CutSceneDialog instance;
    protected DialogDef currentDialogDef;

    //-------------- Optional ------------------

    public string travelToLocId;

    //--------- Methods ---------

    private void Awake()
    {
        // The static instance points at whichever of these components woke last.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void initDialog(GameActorNpc npc)
    {
        if (!shouldStart()) { return; }

        currentNpc = npc;
        // Cleared for each conversation so that a destination from an earlier dialog cannot fire
        // when this one ends.
        travelToLocId = null;

        // Before the scene starts, the panel is given this object to report back to and is told
        // whether to offer trading.
        GuiDialogOptionPanel.instance.configure(this, currentNpc.isMerchant(), true);

        startCutScene(false);
    }

    public override bool shouldStart()
    {
        if (cutSceneIsRunning) { return false; }

        return true;
    }

    protected override string getAchievementId()
    {
        // Example: an NPC def with id "Smith" gives "DialogNpc_Smith".
        return "DialogNpc_" + currentNpc.getNpcDef().id;
    }

    protected override void onBeginCutScene()
    {
        hideGameGui();
        // The component is reused for every conversation, so old events are dropped before new
        // ones are queued.
        listEvents.Clear();
        listFinalEvents.Clear();

        // Add events.
        addEvent(EvtFade.create(0.5f, false, null));
        addEvent(EvtCameraMode.create(CameraMgr.Mode.Free));

        // Creat custom events
        if (currentNpc.isMerchant())
        {
            addEvent(EvtNpcTrade.create(currentNpc));
        }
        else
        {
            EvtNpcDialog evt = EvtNpcDialog.create(currentNpc, currentNpc.getNpcDef().getCurrentDialogId());
            evt.setAutoConfigure(false);  // Now we configure the GUI buttons.
            addEvent(evt);
        }

        // Add final events.
        addFinalEvent(EvtHideGui.create(new string[] { string.Empty }, true));
        addFinalEvent(EvtFade.create(0.5f, false, "CamControl"));
        addFinalEvent(EvtTogglePlayerVisible.create(true));
        addFinalEvent(EvtCameraModeRestore.create());
        addFinalEvent(EvtDelay.create(0.3f));
    }

    public void createDialogCutSceneEvents(DialogDef def)
    {
        // A null def, such as one for an unknown linked id, queues nothing.
        if (def == null) { return; }

        def.createCutSceneEvents(this, currentNpc, false, true);
    }

	public override bool onGUIEvent(SimpleGUIElement elem)
    {
        // Trade and Train append an event to the running scene; elements it does not recognise
        // return false.
        if (elem.elemData1 == "Bye") { return true; }

        if (elem.elemData1 == "Trade")
        {
            addEvent(EvtNpcTrade.create(currentNpc));
            return true;
        }

        if (elem.elemData1 == "Train")
        {
            addEvent(EvtNpcTrain.create(currentNpc));
            return true;
        }

        return false;
    }

    public override void onSelectDialogOption(DialogOption option)
    {
        // Precedence is an attached child dialog first, then a linked dialog id, then the NPC's
        // current dialog again.
        if (option.getChildDialogDef() != null)
        {
            createDialogCutSceneEvents(option.getChildDialogDef());
        }
        else if (Util.isValid(option.dialogLinkId))
        {
            createDialogCutSceneEvents(DialogDefMgr.getDialogDef(option.dialogLinkId));
        }
        else
        {
            // Restart current dialog if no option specified.
            createDialogCutSceneEvents(DialogDefMgr.getDialogDef(currentNpc.getNpcDef().getCurrentDialogId()));
        }
    }

	protected override void onEndCutScene()
    {
        state = CutSceneState.WAITING;
        currentNpc.getStateMgr().readyState();
        currentNpc.gameModel.animatorGameModel.resetAnimationState();

        // Set the global re-greeting timer to avoid back to back greetings.
        ActorFriendlyStateMgr.timeGlobalNextGreeting = Time.time + 5.0f;

        listEvents.Clear();
        listFinalEvents.Clear();
        showGameGui();

        // Puts the player's model and all its children back on the player-model layer.
        GameUtil.setLayerRecursively(PlayerInterface.instance.currentActor.gameModel.gameObject, MyGameMgr.LAYER_PLAYER_MODEL);
        if (Util.isValid(travelToLocId))
        {
            LocationDef locDef = LocationDefMgr.getLocationDef(travelToLocId);
            if (locDef != null)
            {
                MyGameMgr.getInstance().travelToLocation(locDef, 0.2f);
            }
            // Cleared even when no location matched, so one request causes travel at most once.
            travelToLocId = null;
        }
    }
}
