/*
 * Handles the two buttons of the game-over panel. "Continue" picks the most recent local save,
 * hides the GUI and starts a fade-out on this object. "Cancel" forgets the file and returns to the
 * main-menu game-over screen. When the fade completes, the stored filename is loaded, the manager,
 * actor and camera are kept across the scene change, and the game loader is launched.
 */
using UnityEngine;

// display container with button to continue/go to main menu
public class GameOverPanel : SimpleEventHandler {

    public SimpleText txtAction;

    /// <summary>
    /// Holds the save chosen by "Continue" until onFadeOutComplete reads it; null after "Cancel" or
    /// once a load has started.
    /// </summary>
    protected string filenameToLoad;

    // GUI element event handling
    // ==========================

    public override void onEvent(SimpleGUIElement elem) {
        switch (elem.elemData1) {
            case "Continue":
                filenameToLoad = FileMgr.instance.getMostRecentFileLocal();
                initGame();
                break;
            case "Cancel":
                filenameToLoad = null;
                // go back to main menu game over screen
                SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME_OVER);
                break;
        }
    }

    public void initGame() {
        SimpleGUI.instance.hideAllElements();
        GuiFadeMgr.instance.fadeOut(0f, 2f, this.gameObject);
    }

    public void onFadeOutStart() {
    }

    public void onFadeOutComplete() {
        MyGameMgr.globalState = MyGameMgr.GlobalState.LOADING;
        SimpleGUI.instance.hideAllElements();
        MyGameMgr.getInstance().notifyChangeScene();

        // The path is moved to a local and the field cleared before loading, so a later fade
        // completion cannot reload the same file by accident.
        string tmp = filenameToLoad;
        filenameToLoad = null;

        GameConfig.loadGame(tmp);

        // DontDestroyOnLoad keeps these three objects alive through the scene change that the
        // loader starts.
        GameObject.DontDestroyOnLoad(MyGameMgr.getInstance().gameObject);
        GameObject.DontDestroyOnLoad(PlayerInterface.instance.currentActor.gameObject);
        GameObject.DontDestroyOnLoad(Camera.main.gameObject);

        GameConfig.launchGameLoader();
    }
}
