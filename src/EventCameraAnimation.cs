/*
 * Makes the main camera play clip once at clipSpeed on layer 0, first adding an Animation
 * component if it has none.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventCameraAnimation")]
public class EventCameraAnimation : CutSceneEventSimple
{
    //--------- EventCameraAnimation ---------
    public AnimationClip clip;
    public bool waitForFinish = false;
    public float clipSpeed = 1.0f;

    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        if (Camera.main.gameObject.GetComponent<Animation>() == null)
        {
            Camera.main.gameObject.AddComponent(typeof(Animation));
        }
        // Auto-play is off, so the clip starts only when the event runs; the clip is registered
        // under its own name, which is the name the event plays.
        Camera.main.gameObject.GetComponent<Animation>().playAutomatically = false;
        Camera.main.gameObject.GetComponent<Animation>().AddClip(clip, clip.name);
        return EvtPlayAnimation.create(clip.name, Camera.main.gameObject, waitForFinish, 0, clipSpeed, WrapMode.Once, false);
    }
}
