/*
 * Runs a scripted sequence of events as a coroutine. It starts when the player's actor enters its
 * trigger and shouldStart passes, meaning its achievement is absent and every start condition
 * holds. startCutScene pushes the camera mode, sets the static running flag and current scene, may
 * autosave, then runs runCutScene. That coroutine steps through listEvents and then
 * listFinalEvents. Each event is activated, updated every frame until complete, and deactivated
 * before the next one. Events can be inserted during a run at appendIndex, for example by dialog
 * choices. At the end the achievement is recorded and the running flag is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("CutScenes/CutScene")]
public class CutScene  : MonoBehaviour , DialogOptionListener {

    public enum CutSceneState {
        WAITING,
        RUNNING,        
        COMPLETE,
    }

    /// <summary>
    /// Static, so it is shared by every cut scene. ActorThalosStateMgr reads it to stop finding
    /// enemies while a scene plays.
    /// </summary>
    public static bool cutSceneIsRunning;
    public static CutScene currentCutScene;
    
    public static string TAG_GUI_CUT_SKIP = "GuiCutSceneSkip";
    public static string TAG_GUI_CUT_SEQUENCE = "GuiCutSequence";

    public static string MSG_CUT_SCENE_START = "notifyCutSceneStart";
    public static string MSG_CUT_SCENE_COMPLETE = "notifyCutSceneComplete";

    public string cutSceneID = "Unknown";

    public ConditionDef[] startCondDef;
    public bool allowSkip;

    protected CutSceneState state;

    /// <summary>
    /// Starts at -1 on each run, so the first nextEvent moves it to 0.
    /// </summary>
    protected int currentEventIndex;
    protected int currentFinalEventIndex;

    protected CutSceneEvent currentEvent;
    protected CutSceneEvent currentFinalEvent;

    protected List<CutSceneEvent> listEvents = new List<CutSceneEvent>();
    protected List<CutSceneEvent> listFinalEvents = new List<CutSceneEvent>();

    /// <summary>
    /// This is the index where appendEvent inserts next. It must be set through resetAppendIndex or
    /// resetAppendIndexDialogOptions before appending.
    /// </summary>
    protected int appendIndex;

    public GameActorNpc currentNpc;

    public bool disableAutoSave;

    public void addEvent(CutSceneEvent evt) {
        listEvents.Add(evt);
    }

    public void resetAppendIndex() {
        // Later appendEvent calls insert right after the current event, in order. For example,
        // current index 2 puts the appended events at 3, 4 and so on, so they run next.
        appendIndex = currentEventIndex + 1;
    }

    public bool resetAppendIndexDialogOptions() {
        // Points appendIndex at the next dialog-options event after the current one, so new events
        // run before it. If there is none, it returns false and leaves appendIndex unchanged.
        for (int i = currentEventIndex + 1; i < listEvents.Count; i++) {
            CutSceneEvent evt = listEvents[i];
            if (evt is EvtDialogOptions) {
                appendIndex = i;
                return true;
            }
        }
        return false;
    }

    public void appendEvent(CutSceneEvent evt) {
        listEvents.Insert(appendIndex, evt);
        // The index is advanced after inserting so that several appended events keep the order
        // they were appended in.
        appendIndex++;
    }

    public void addFinalEvent(CutSceneEvent evt) {
        listFinalEvents.Add(evt);
    }

    protected void hideGameGui() {
        SimpleGUI.instance.hideElementsWithTag(MyGameMgr.TAG_GUI_GAME);
        PlayerInterface.instance.stopMovement();
    }

    protected void showGameGui() {
        SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
    }

    void OnTriggerEnter(Collider other) {
        if (GameMgr.instance == null) {
            return;
        }
        // Only the player's current actor can trigger the scene.
        if (other.gameObject != PlayerInterface.instance.currentActor.gameObject) {
            return;
        }
        checkShouldStart();
    }

    protected void checkShouldStart() {
        // Only a WAITING scene can start. A scene that reached COMPLETE stays so unless a subclass
        // sets the state back.
        if (state != CutSceneState.WAITING) {
            return;
        }
        if (shouldStart()) {
            startCutScene();
        }
    }

    public virtual bool onGUIEvent(SimpleGUIElement elem) {
        return true;
    }

    public virtual void onSelectDialogOption(DialogOption option) {
        print("Selected option: " + option.getText());

        // A child dialog is preferred over a link id. Both create their events on this scene for
        // currentNpc.
        if (option.getChildDialogDef() != null) {
            print("showing child dialog with sections: " + option.getChildDialogDef().getNumSections());
            option.getChildDialogDef().createCutSceneEvents(this, currentNpc, false, false);
        }
        else if (Util.isValid(option.dialogLinkId)) {
            DialogDefMgr.getDialogDef(option.dialogLinkId).createCutSceneEvents(this, currentNpc, false, false);
        }
        else {
            print("No child dialog to show");
        }
    }

    public virtual bool shouldStart() {
        // A scene whose achievement already exists is never started again through this check.
        if (PlayerDataMgr.instance.achievementMgr.verifyAchievement(getAchievementId())) {
            return false;
        }
        return isStartConditionsMet();
    }

    protected bool isStartConditionsMet() {
        ConditionalDataDef condData = new ConditionalDataDef();

        for (int i = 0; i < startCondDef.Length; i++) {
            if (startCondDef[i] != null) {
                condData.addCondition(startCondDef[i]);
            }
        }       
        return condData.isConditionsMet();
    }

    public void startCutScene() {
        startCutScene(!disableAutoSave);
    }

    public void startCutScene(bool saveGame) {

        MyGameMgr.getInstance().pushCameraMode();

        cutSceneIsRunning = true;
        currentCutScene = this;

        // save first, before any changes are made
        if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY && saveGame && Time.time - GameState.timeLastLoadGame > 3) {            
            print("saving game");
            GameState.saveGame(FileMgr.instance.getAutoSaveFilename());
        }

        StartCoroutine(runCutScene());
    }

    protected IEnumerator runCutScene() {

        print("running cut scene: " + gameObject.name);

        PlayerInterface.instance.stopMovement();        

        bool done = false;

        currentEventIndex = -1;
        currentFinalEventIndex = -1;

        currentEvent = null;
        currentFinalEvent = null;

        state = CutSceneState.RUNNING;

        GuiCutSequence.instance.setCutScene(this);

        // onBeginCutScene runs before the first nextEvent, so subclasses can fill listEvents
        // there.
        onBeginCutScene();
        if (allowSkip) {
            SimpleGUI.instance.showElementsWithTag(TAG_GUI_CUT_SKIP);            
        }

        // send message
        SendMessage(MSG_CUT_SCENE_START, SendMessageOptions.DontRequireReceiver);

        nextEvent();

        // A completed event is advanced without yielding, so several events that finish at once
        // can all pass in one frame. Only an unfinished event waits for the next frame.
        while (!done) {
            if (currentEvent == null) {
                done = true;
            }
            else if (currentEvent.isComplete()) {
                nextEvent();
            }
            else {
                currentEvent.onUpdate(this);
                yield return null;
            }
        }

        // Final events run after the main list ends, whether it ended normally or through onSkip.
        done = false;

        nextFinalEvent();

        while (!done) {
            if (currentFinalEvent == null) {
                done = true;
            }
            else if (currentFinalEvent.isComplete()) {
                nextFinalEvent();
            }
            else {
                currentFinalEvent.onUpdate(this);
                yield return null;
            }
        }


        state = CutSceneState.COMPLETE;
        onEndCutScene();

        if (allowSkip) {
            SimpleGUI.instance.hideElementsWithTag(TAG_GUI_CUT_SKIP);
        }

        // create cut scene achievement
        PlayerDataMgr.instance.achievementMgr.ensureAchievement(getAchievementId());

        // send message
        SendMessage(MSG_CUT_SCENE_COMPLETE, SendMessageOptions.DontRequireReceiver);

        cutSceneIsRunning = false;
    }

    protected virtual string getAchievementId() {
        return "CutScene_" + cutSceneID;
    }

    // increment events

    protected void nextEvent() {
        if (currentEvent != null) {
            onEndEvent(currentEvent);
        }

        // Past the last index, or with an empty list, the current event becomes null, which ends
        // the loop. For example, Count 3 at index 2 gives null.
        if (currentEventIndex >= listEvents.Count - 1) {
            currentEvent = null;
        }
        else {
            currentEventIndex++;
            currentEvent = listEvents[currentEventIndex];
            onBeginEvent(currentEvent);
        }
    }

    protected void nextFinalEvent() {
        if (currentFinalEvent != null) {
            onEndEvent(currentFinalEvent);
        }        

        if (currentFinalEventIndex >= listFinalEvents.Count - 1) {
            currentFinalEvent = null;
        }
        else {
            currentFinalEventIndex++;
            currentFinalEvent = listFinalEvents[currentFinalEventIndex];            
            onBeginEvent(currentFinalEvent);
        }
    }   

    public void onCutSceneContinue() {
        if (currentEvent != null) {
            currentEvent.onContinue(this);
        }
    }

    public void onSkip() {
        // skip all remaining events            
        for (int i = currentEventIndex; i < listEvents.Count; i++) {
            listEvents[i].onSkip(this);
        }
        // Moving the index to the end and clearing currentEvent makes the main loop finish on its
        // next check. Because currentEvent is already null, onEndEvent is not called for the event
        // that was running.
        currentEventIndex = listEvents.Count;
        currentEvent = null;
    }

    // virtual

    protected virtual void onBeginCutScene() {
    }

    protected virtual void onBeginEvent(CutSceneEvent evt) {
        evt.onActivate(this);
    }

    protected virtual void onEndEvent(CutSceneEvent evt) {
        evt.onDeactivate(this);
    }    

    protected virtual void onEndCutScene() {
    }
}
