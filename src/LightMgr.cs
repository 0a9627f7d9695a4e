/*
 * Holds a scene-wide reference to itself and switches a set of outdoor lights between outdoor and
 * indoor modes. Outdoor mode turns the lights on and sets each one's culling mask so it lights the
 * gameplay layers but not the GUI layers. It also applies the default fog through the game
 * manager. Indoor mode only turns the lights off.
 */
using UnityEngine;

public class LightMgr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever instance woke most recently.
    /// </summary>
    public static LightMgr instance;

    public WorldLightMode worldLightMode;

    public Light[] outdoorLights;

    void Awake()
    {
        instance = this;

        if (GameMgr.instance == null)
        {
			return;
		}
        
    }

    protected void setLightState(Light[] lights, bool b)
    {
        for(int i=0; i<lights.Length; i++)
        {
            if (lights[i] != null)
                lights[i].enabled = b;
        }
    }

    public static void unCullLayer(Light light, int layer) {
        light.cullingMask |= 1 << (layer & 0x1F);
    }
    
    public static void cullLayer(Light light, int layer) {
        // The test is what makes the XOR a clear: mask 0b1010 with layer 1 becomes 0b1000, while
        // layer 2 leaves the mask unchanged instead of setting that bit.
        if ((light.cullingMask & (1<<layer)) != 0) {
            light.cullingMask ^= 1 << (layer & 0x1F);
        }
    }
    
    public static void enableLightMasks(Light light) {
        
        // Lights listed as special keep their culling masks as they are.
        foreach (Light specialLight in MyGameMgr.getInstance().specialLights) {
            if (light == specialLight)
                return;
        }
        
        unCullLayer(light, MyGameMgr.LAYER_ACTIVATABLE);
        unCullLayer(light, MyGameMgr.LAYER_WORLD_PHYSICS);
        
        cullLayer(light, MyGameMgr.LAYER_POST_GUI);
        
        for(int i=0; i < 4; i++)
            cullLayer(light, MyGameMgr.LAYER_GUI0+i);
    }

    public void setLightMode(WorldLightMode lightMode)
    {
        worldLightMode = lightMode;
        if (worldLightMode == WorldLightMode.OUTDOOR)
        {
            setLightState(outdoorLights, true);
            
            for(int i=0; i<outdoorLights.Length; i++)
                if (outdoorLights[i] != null)
                    enableLightMasks(outdoorLights[i]);
            
            MyGameMgr.getInstance().applyDefaultFog();
        }
        else if (worldLightMode == WorldLightMode.INDOOR)
        {
            // Indoor mode leaves culling masks and fog as outdoor mode set them.
            setLightState(outdoorLights, false);
        }
    }

    public enum WorldLightMode { OUTDOOR, INDOOR }
}
