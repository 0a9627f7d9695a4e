/*
 * Acts as a screen region that switches between a compass and a minimap, toggled by a touch
 * release or a controller button. init gathers event handlers from objHandler and from its own
 * GameObject, turns the relative bounds into pixels, and registers with SimpleGUI and
 * WorldLightMgr. refresh shows the pieces for the current mode and, for the minimap, schedules a
 * scene photo. Light-mode notifications set the zoom from the scene's indoor flag, and level loads
 * discard the old photo and measure the scene again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("SimpleGUI/GuiMinimap")]
public class GuiMinimap : SimpleGUIElement, WorldLightListener
{
    public SimpleGUIElement elemCompass;
    public KGFMapSystem mapSystem;
    public SimpleQuad quadOverlayMap;
    public SimpleGUIContainer containerClearSelection;
    public GameObject objHandler;

    /// <summary>
    /// mode starts at 0, so the compass is the initial mode.
    /// </summary>
    public static int MODE_COMPASS = 0;
    public static int MODE_MINIMAP = 1;

    /// <summary>
    /// These are fractions of the screen size and are turned into pixels once, in init.
    /// </summary>
    public float minRelX;
    public float maxRelX = 1;
    public float minRelY;
    public float maxRelY = 1;

    public InputHandler.ControllerInput btnToggle;

    protected int mode;

    protected float screenXMin;
    protected float screenYMin;
    protected float screenXMax;
    protected float screenYMax;

    private List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();
    protected GameObject objMinimap;

    public override void init()
    {
        // The guard keeps repeated init calls from adding the handlers or the listener twice.
        if (initialized) return;
        initialized = true;

        //if btnHandler is on the parent's object, put it into the list of handlers
        if (objHandler != null)
        {
            SimpleEventHandler[] handlers = this.objHandler.GetComponents<SimpleEventHandler>();
            foreach (var handler in handlers)
            {
                btnHandlers.Add(handler);
            }
        }

        SimpleEventHandler[] bHandlers = this.gameObject.GetComponents<SimpleEventHandler>();
        foreach (var handler in bHandlers)
        {
            btnHandlers.Add(handler);
        }
        if (btnHandlers == null)
        {
            print("Warning: Button handler is null for GuiMinimap: " + this.gameObject.name);
        }

        // For example, minRelX 0.75 on a 1280-wide screen gives screenXMin 960; a later resolution
        // change is not picked up.
        screenXMin = minRelX * Screen.width;
        screenXMax = maxRelX * Screen.width;
        screenYMin = minRelY * Screen.height;
        screenYMax = maxRelY * Screen.height;
        SimpleGUI.instance.addElement(this, true);

        // Registering here is what makes notifyLightMode get called.
        WorldLightMgr.instance.addListener(this);
    }

    protected void refresh()
    {
        if (mode == MODE_COMPASS)
        {
            mapSystem.SetMinimapEnabled(false);
            quadOverlayMap.hide(false);

            elemCompass.show(false);
        }

        if (mode == MODE_MINIMAP)
        {
            mapSystem.SetMinimapEnabled(true);
            quadOverlayMap.show(false);
            Rect temp = mapSystem.getTargetRect();
            // The y value is flipped against the screen height, e.g. temp.y 20 on a 720-high
            // screen gives 700.
            quadOverlayMap.setPositionScreenAbsolute
                    (new Vector2(temp.x, Screen.height - temp.y));

            elemCompass.hide(false);

            StartCoroutine(doTakePhoto());
        }
    }

    public void notifyLightMode(WorldLightMgr.LightMode lightMode)
    {
        // A scene with no info counts as indoors and gets zoom 15; outdoor scenes get 40.
        bool indoors = true;
        if (GameConfig.getSceneInfo(Application.loadedLevelName) != null)
        {
            indoors = GameConfig.getSceneInfo(Application.loadedLevelName).indoors;
        }
        if (!indoors)
        {
            mapSystem.SetZoom(40);
        }
        else
        {
            mapSystem.SetZoom(15);            
        }
    }

    public void OnLevelWasLoaded(int level)
    {
        // The old photo parent is destroyed and the scene is measured again before any new photo,
        // and a new photo is only requested during PLAY.
        var obj = mapSystem.GetPhotoParent();
        if (obj != null)
        {
            UnityEngine.Object.Destroy(obj);
        }
        mapSystem.cleanupPhoto();
        mapSystem.MeasureScene();

        if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY)
        {
            StartCoroutine(doTakePhoto());
        }
    }

    protected IEnumerator doTakePhoto()
    {
        // Two yields per pass over ten passes wait 20 frames before checking for the photo.
        for (int i = 0 ; i < 10; i++)
        {
            yield return null;
            yield return null;
        }
        GameObject objPhoto = GameObject.Find("photo");
        // A photo is taken only when no GameObject named "photo" exists, so repeated requests do
        // not take a second one.
        if (objPhoto == null)
        {
            mapSystem.cleanupPhoto();
            mapSystem.TakePhotoOfScene(false);
            mapSystem.MeasureScene();
        }
    }
    
    public override bool processActivated(Vector2 pos, int fingerId)
    {
        if (btnHandlers != null) 
        {
        
            // Every collected handler gets this element on press; the mode toggle itself waits for
            // the release.
            foreach (var btnHandler in btnHandlers) 
            {
                btnHandler.onEvent(this);
            }
        }
        return true;
    }

    public override bool processReleased(Vector2 pos, int fingerId)
    {
        toggleMapMode();
        return true;
    }

    public override void processController()
    {
        if (btnToggle != InputHandler.ControllerInput.NULL)
        {
            // The toggle fires only on the frame the mapped button goes down, and is skipped when
            // no button is mapped.
            if ((InputHandler.instance.mapControllerInput[btnToggle].getButtonDown()))
            {
                toggleMapMode();
            }
        }
    }

    protected void toggleMapMode()
    { 
        // A mode value other than the two constants is left unchanged.
        if (mode == MODE_COMPASS) 
        {
            mode = MODE_MINIMAP;
            refresh();
        }
        else if (mode == MODE_MINIMAP) 
        {
            mode = MODE_COMPASS;
            refresh();
        }
    }

    public override void show(bool immediate)
    {
        isEnabled = true;
        // show restores whichever mode was last active instead of resetting to the compass.
        refresh();
    }

    public override void hide(bool immediate)
    {
        isEnabled = false;
        mapSystem.SetMinimapEnabled(false);
        quadOverlayMap.hide(immediate);
        elemCompass.hide(immediate);        
    }

    public override bool isInBounds(Vector2 pos, int fingerId)
    {
        // The edges are inclusive; a position exactly on a bound is still inside.
        if (pos.x < screenXMin) return false;
        if (pos.x > screenXMax) return false;
        if (pos.y < screenYMin) return false;
        if (pos.y > screenYMax) return false;

        return true;
    }

}
