/*
 * Cycles the colour of one terrain material through the day. The loop begins and ends with
 * startColor. Init level THREE, load and game ticks assign the sampled colour.
 */
using UnityEngine;

public class DayCycleTerrain : GameBehaviour
{
    public Material terrainMat;
    public Color startColor;
    public Color[] terrainColors;

    protected float tDay;
    protected Color[] colorSet;

    void Awake()
    {
        if (GameMgr.instance == null)
            return;

        if (terrainColors.Length > 0)
        {
            // An empty terrainColors leaves colorSet null, and the material is never written.
            colorSet = DayCycleUtil.createColorSet(startColor, terrainColors);
        }
        else
        { 
            colorSet = null;
        }

        GameMgr.registerGameBehaviour(this);
    }
    
    void Start()
    { }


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
        
        if (colorSet != null)
        {
            // The assignment writes the material's main colour.
            terrainMat.color = DayCycleUtil.calcColor(tDay, colorSet);
        }
    }
}
