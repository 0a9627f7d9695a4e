/*
 * Shows only the GUI elements carrying the configured tags, then optionally forces the game's
 * pause state to pauseState.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("SimpleGUI/BtnManageTaggedElements")]
public class BtnManageTaggedElements : SimpleEventHandler {

    //tags of elements to show
    public string[] tagsToShow;

    public bool setPauseState;
    public bool pauseState;

    protected List<string> tags = new List<string>();

    // Use this for initialization
    void Awake() {
        // Copied once in Awake; changes to tagsToShow after that are not seen by onEvent.
        for(int i = 0; i < tagsToShow.Length; ++i) {
            tags.Add(tagsToShow[i]);
        }
    }

    public override void onEvent(SimpleGUIElement elem) {
        SimpleGUI.instance.showOnlyElementsWithTags(tags);

        // pauseState true pauses and false unpauses, each only when the game is not already in
        // that state.
        if (setPauseState) {
            if (pauseState) {
                if (!GameMgr.instance.isGamePaused()) {
                    GameMgr.instance.pauseGame();
                }
            }
            else {
                if (GameMgr.instance.isGamePaused()) {
                    GameMgr.instance.unpauseGame();
                }
            }
        }
    }
}
