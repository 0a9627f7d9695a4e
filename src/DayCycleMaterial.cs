/*
 * Tints a list of materials through the day. Awake builds a colour loop that begins and ends with
 * startColor. Init level THREE, load and each game tick sample that loop at the current day
 * fraction and assign the colour to every material. Disabling the component writes startColor
 * back.
 */
using UnityEngine;

public class DayCycleMaterial : GameBehaviour
{
    public Material[] mats;
    public Color startColor = Color.grey;
    public Color[] matColors;

    protected float tDay;
    protected Color[] colorSet;
    protected float[] alphas;
    protected Color c;

    void Awake()
    {
        if (GameMgr.instance == null)
            return;

        // An empty matColors leaves colorSet null, so updateCycle changes nothing.
        if (matColors.Length > 0)
        {
            colorSet = DayCycleUtil.createColorSet(startColor, matColors);
        }
        else
        { 
            colorSet = null;
        }
        
        GameMgr.registerGameBehaviour(this);
    }
    
    void Start()
    { }

    void OnDisable()
    {
        // This puts every material back to its base colour once the component stops driving it.
        for (int i = 0; i < mats.Length; i ++)
        {
            mats[i].color = startColor;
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
        
        if (colorSet != null)
        {
            c = DayCycleUtil.calcColor(tDay, colorSet);
            for (int i = 0; i < mats.Length; i ++)
            {
                mats[i].color = c;
            }
        }
    }
}
