/*
 * Intro cut scene. It hides the game GUI and places the free camera at ViewStart. It then pans the
 * camera through Intro1 and Intro2, keyed at 2.0 and 4.0, and waits 1.0. When it ends it sets
 * third-person camera and shows the GUI.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/CutSceneIntro")]
public class CutSceneIntro : CutScene
{
    //--------- Methods ---------
    protected override void onBeginCutScene()
    {
        hideGameGui();

        //------------------------------ Cutscene events -------------------------
 
        // Cam.
        addEvent(EvtCameraMode.create(CameraMgr.Mode.Free));
        addEvent(EvtCameraPosition.create("ViewStart"));

        // Trigger
        EvtCreateMultiAnimation evtCam = EvtCreateMultiAnimation.create("pan", Camera.main.gameObject, false, false);
        evtCam.addDestKey(GameObject.Find("Intro1"), 2.0f);
        evtCam.addDestKey(GameObject.Find("Intro2"), 4.0f);
        addEvent(evtCam);
        // "pan" must match the animation name given to the multi-animation event above.
        addEvent(EvtPlayAnimation.create("pan", Camera.main.gameObject, false, 0, 1.0f, WrapMode.Once, false));
        addEvent(EvtDelay.create(1.0f));
    }

	protected override void onEndCutScene()
    {
        CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
        showGameGui();
    }
}
