using UnityEngine;

[AddComponentMenu("CutScenes/CutSceneCustomizeCharacter")]
public class CutSceneCustomizeCharacter : CutScene {

    protected string guiGroup;

	void Start () {
	}

    /// <summary>
    /// Events are added without clearing, so a second run of this scene would duplicate them.
    /// </summary>
    protected override void onBeginCutScene() {

        hideGameGui();

        addEvent(EvtCameraMode.create(CameraMgr.Mode.Free));
        addEvent(EvtCameraPosition.create("CustomizeFace"));

        // The 1.5 second delay lets the render texture exist before the GUI that uses it is shown.
        addEvent(EvtDelay.create(1.5f));

        // delay loading of gui because we need the rendertexture to be created
        // waiting 1 frame is not enough
        addEvent(EvtShowGui.create("GuiChooseRace", false));

        addEvent(CutSceneEvent.fromTypeName("EvtWaitForGuiCustomize"));
    }

    

    protected override void onEndCutScene() {
        // First person is set directly rather than restoring the pushed camera mode.
        CameraMgr.instance.cameraModeId = CameraMgr.Mode.First;
        showGameGui();
    }
}
