/*
 * Owns a single full-screen fade overlay built with iTween's camera fade and runs timed fades to
 * and from black on it. Awake publishes the singleton, caches the scene object named
 * "CameraGuiTexture" and creates the fader under this object. Start hands the fader's GUITexture
 * to DynamicGuiTexture. fadeIn and fadeOut each switch that camera object on, set the overlay's
 * starting alpha and start an iTween fade whose start and finish messages are sent to the caller's
 * objNotify.
 */
using UnityEngine;

public class GuiFadeMgr : MonoBehaviour {
    
    // static fields
    public static GuiFadeMgr instance;
    public Texture2D fadeTex;
    public Rect pixelInset;
    public int texLayer = MyGameMgr.LAYER_GUI_TEXTURE;
    
    // objects
    protected GameObject objCamGuiTexture;
    protected GameObject objFader;

    // unity methods
    void Awake() {
        // singleton
        instance = this;
        
        // cache the cam gui texture obect
        // note this screws up if another object is named the same
        objCamGuiTexture = GameObject.Find("CameraGuiTexture");
        
        // configure the fader
        objFader = iTween.CameraFadeAdd(fadeTex, 200);
        // The fader is moved onto texLayer, which defaults to MyGameMgr.LAYER_GUI_TEXTURE and can
        // be changed in the editor.
        objFader.layer = texLayer;
        objFader.transform.parent = transform;
        // The editor-set pixelInset places and sizes the overlay.
        objFader.GetComponent<GUITexture>().pixelInset = pixelInset;                
    }
    
    void Start() {        
        DynamicGuiTexture.configure(objFader.GetComponent<GUITexture>(), 0.1f);
    }
    
    public void setFadeTextureAlpha(float a) {
        Color color = objFader.GetComponent<GUITexture>().color;
        color.a = a;
        objFader.GetComponent<GUITexture>().color = color;        
    }

    // set input fade in attributes
    public void fadeIn(float delay, float time, GameObject objNotify) {
        enableGuiTextureCam();
        // Forcing alpha to 1 first makes every fade-in start from a fully covered screen, whatever
        // the last fade left behind.
        setFadeTextureAlpha(1);
        iTween.CameraFadeTo(iTween.Hash("amount", 0f, "time", time, "delay", delay,
            "onstart", "onFadeInStart", "onstarttarget", objNotify,
            "oncomplete", "onFadeInComplete", "oncompletetarget", objNotify));
    }
    
    // set input fade out attributes
    public void fadeOut(float delay, float time, GameObject objNotify) {
        enableGuiTextureCam();        
        // Fade-out always starts from a clear overlay and tweens up to full cover.
        setFadeTextureAlpha(0);        
        // Unlike fadeIn, this tween ignores time scale, so it still runs while the game is paused
        // with Time.timeScale at 0.
        iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", time, "delay", delay,
            "onstart", "onFadeOutStart", "onstarttarget", objNotify,
            "oncomplete", "onFadeOutComplete", "oncompletetarget", objNotify,
            "ignoretimescale", true));
    }
    
    public void enableGuiTextureCam() {
        objCamGuiTexture.SetActive(true);
    }
    
    public void disableGuiTextureCam() {
        objCamGuiTexture.SetActive(false);
    }
}
