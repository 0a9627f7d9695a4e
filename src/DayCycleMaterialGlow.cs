/*
 * Cycles the _GlowColor shader property of a list of materials through the day. The loop starts
 * and ends at startColorGlow, which defaults to black. Init level THREE, load and game ticks write
 * the sampled colour to every material. OnDisable restores startColorGlow.
 */
using UnityEngine;

public class DayCycleMaterialGlow : GameBehaviour
{
    public Material[] mats;
    public Color startColorGlow = Color.black;
    public Color[] matColorsGlow;

    protected float tDay;
    protected Color[] colorSetGlow;
    protected Color c;

    void Awake()
    {
        if (GameMgr.instance == null)
            return;

        // With an empty matColorsGlow the set is null and updateCycle writes nothing.
        if (matColorsGlow.Length > 0)
        {
            colorSetGlow = DayCycleUtil.createColorSet(startColorGlow, matColorsGlow);
        }
        else
        { 
            colorSetGlow = null;
        }
        
        GameMgr.registerGameBehaviour(this);
    }
    
    void Start()
    { }

    void OnDisable()
    {
        for (int i = 0; i < mats.Length; i ++)
        {
            // The property name here must match the one written in updateCycle, so that the reset
            // undoes the cycle.
            mats[i].SetColor("_GlowColor", startColorGlow);
        }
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

    protected void updateCycle()
    {
        tDay = MyGameMgr.getPercentDay();
        
        if (colorSetGlow != null)
        {
            c = DayCycleUtil.calcColor(tDay, colorSetGlow);
            for (int i = 0; i < mats.Length; i ++)
            {
                mats[i].SetColor("_GlowColor", c);
            }
        }
    }
}
