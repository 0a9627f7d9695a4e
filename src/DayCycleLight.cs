/*
 * Drives a group of lights through a looping day cycle. Awake builds keyframe arrays for colour,
 * intensity and shadow strength, then registers with the game manager and the world light manager.
 * Every callback funnels into updateCycle: init level THREE, load, tick, a light-mode change, and
 * per-frame calls during cut scenes or activity mode. updateCycle samples each array at the
 * current day fraction and writes the result to every light in lights. Intensity eases toward its
 * target rather than jumping, and it also decides whether each light is switched on.
 */
using UnityEngine;
using KGFUtils;

public class DayCycleLight : GameBehaviour, WorldLightListener
{
    public Light[] lights;
    
    public Color[] lightColors;
    public float[] lightIntensities;
    public float disableAtIntensity;
    public float[] shadowStrength;
    public float intensityFactor = 1f;

    protected float tDay;

    protected Color[] colorSet;
    protected float[] intensitySet;
    protected float[] strengthSet;
    
    protected float distance;
    
    protected bool fadeLight;

    private float f;
    private Color c;
	
	void Awake()
    {
        // Without a game manager nothing is built or registered, so no callback ever reaches
        // updateCycle.
        if (GameMgr.instance == null)
            return;

        if (lightColors.Length > 0)
        {
            // When this object has its own Light, that light's current colour becomes both the
            // first and the last key. The cycle then starts and ends at the scene value. Without
            // one, the first lightColors entry closes the loop instead.
            if (GetComponent<Light>() != null)
            {
                colorSet = DayCycleUtil.createColorSet(GetComponent<Light>().color, lightColors);
            }
            else 
            {
                colorSet = DayCycleUtil.createColorSet(lightColors);
            }
        }
        else
        { 
            colorSet = null;
        }

        // There is no else branch here. An empty lightIntensities leaves intensitySet null, so
        // neither intensity nor the enabled state of the lights is ever touched.
        if (lightIntensities.Length > 0)
        {
            if (GetComponent<Light>() != null)
            {
                intensitySet = DayCycleUtil.createFloatSet(GetComponent<Light>().intensity, lightIntensities);
            }
            else 
            {
                intensitySet = DayCycleUtil.createFloatSet(lightIntensities);
            }
        }

        if (shadowStrength.Length > 0)
        {
            if (GetComponent<Light>() != null)
            {
                strengthSet = DayCycleUtil.createFloatSet(GetComponent<Light>().shadowStrength, shadowStrength);
            }
            else 
            {
               strengthSet = DayCycleUtil.createFloatSet(shadowStrength);
            }
        }

        updateFrame = true;
        
        GameMgr.registerGameBehaviour(this);

        WorldLightMgr.instance.addListener(this);
    }

    void Start()
    { }

    void OnDestroy()
    {
        GameMgr.unregisterGameBehaviour(this);
        
        // The null check covers the light manager already being gone when this object is
        // destroyed.
        if (WorldLightMgr.instance != null)
        {
            WorldLightMgr.instance.removeListener(this);
        }
    }
    
    public void notifyLightMode(WorldLightMgr.LightMode mode)
    {
        updateCycle();
    }

    public override void onGameInit(GameBehaviour.InitLevel initLevel)
    {
        if (initLevel == GameBehaviour.InitLevel.THREE)
        {
            updateCycle();
        }
    }
    
    public override void onGameLoad()
    {
        updateCycle();
    }
    
    public override void onGameTick()
    {
        updateCycle();
    }
    
    public override void onFrame()
    {
        // Outside cut scenes and activity mode, updates come only from game ticks.
        if (CutScene.cutSceneIsRunning ||
            MyGameMgr.globalState == MyGameMgr.GlobalState.ACTIVITY_MODE)
        {
            updateCycle();
        }
    }
    
    public void updateCycle()
    {
        tDay = MyGameMgr.getPercentDay();
        
        if (colorSet != null)
        {
            c = DayCycleUtil.calcColor(tDay, colorSet);
            for (int i = 0; i < lights.Length; i ++)
            {
                lights[i].color = c;
            }
        }
        if (intensitySet != null)
        {
            f = DayCycleUtil.calcFloat(tDay, intensitySet);
            // The factor scales the sampled target, so 0.5 halves every key.
            f *= intensityFactor;
            for (int i = 0; i < lights.Length; i ++)
            {
                // Each call closes a share of the gap equal to deltaTime times 20. At 60 fps that
                // is about a third, so from 1 toward 0.4 the intensity becomes 0.8. Lerp clamps
                // the factor, so at or below 20 fps the intensity snaps straight to the target.
                lights[i].intensity = Mathf.Lerp(lights[i].intensity,
                                                 f, 
                                                 Time.deltaTime * 20);
                
                // if too dim, disable the light!
                if (lights[i].intensity <= disableAtIntensity)
                {
                    lights[i].enabled = false;
                }
                else if (lights[i].type == LightType.Directional &&
                		 WorldLightMgr.instance.worldLightMode == WorldLightMgr.LightMode.INDOOR)
            	{
            		// Directional lights are also switched off in INDOOR mode, even when they are
            		// bright enough.
            		lights[i].enabled = false;
            	}
                else 
                {
                    lights[i].enabled = true;
                }
            }
        }
        if (strengthSet != null)
        {
            // Shadow strength is written directly without easing, and it reuses the same scratch
            // f.
            f = DayCycleUtil.calcFloat(tDay, strengthSet);
            for (int i = 0; i < lights.Length; i ++)
            {
            	lights[i].shadowStrength = f;
            }
        }
    }

    void OnDrawGizmosSelected()
    {
    }
}
