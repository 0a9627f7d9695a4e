/*
 * Cycles the scene fog colour and ambient light through the day. The start and end keys of each
 * loop are the RenderSettings values present at Awake. Fog goes through the game manager's default
 * fog colour and applyDefaultFog, while ambient light is written to RenderSettings directly.
 */
using UnityEngine;

public class DayCycleRenderSettings : GameBehaviour
{
    public Color[] fogColors;
    public Color[] ambientColors;
    
    protected float tDay;
    protected Color[] fogColorSet;
    protected Color[] ambientColorSet;

    void Awake()
    {
        if (GameMgr.instance == null)
            return;

        // There is no else branch, so with no fog colours the set stays null and fog is left
        // alone. The same holds for ambient colours.
        if (fogColors.Length > 0)
        {
            fogColorSet = DayCycleUtil.createColorSet(RenderSettings.fogColor, fogColors);
        }
        
        if (ambientColors.Length > 0)
        {
            ambientColorSet = DayCycleUtil.createColorSet(RenderSettings.ambientLight, ambientColors);
        }
        
        GameMgr.registerGameBehaviour(this);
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

        if (fogColorSet != null)
        {
            // Fog is stored as the manager's default and then applied, rather than written to
            // RenderSettings here.
            MyGameMgr.getInstance().defaultFogColor = DayCycleUtil.calcColor(tDay, fogColorSet);
            MyGameMgr.getInstance().applyDefaultFog();
        }
        
        if (ambientColorSet != null)
        {
            RenderSettings.ambientLight = DayCycleUtil.calcColor(tDay, ambientColorSet);
        }
    }
}
