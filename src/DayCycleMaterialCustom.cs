/*
 * Works like the plain material tint, but writes to a shader colour property chosen by name
 * instead of the main colour. Awake builds a loop that begins and ends with startColor. Init level
 * THREE, load and game ticks push the sampled colour into paramName on every material. Disabling
 * the component resets that property.
 */
using UnityEngine;

public class DayCycleMaterialCustom : GameBehaviour
{
    public Material[] mats;
    /// <summary>
    /// This name is given to SetColor in both updateCycle and OnDisable, so both write the same
    /// property.
    /// </summary>
    public string paramName = "_TintColor";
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
        
        // With no matColors the set stays null and the materials are only written when the
        // component is disabled.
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
    
    /// <summary>
    /// The reset writes startColor back to the paramName colour.
    /// </summary>
    void OnDisable()
    {
        for (int i = 0; i < mats.Length; i ++)
        {
            mats[i].SetColor(paramName, startColor);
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
                mats[i].SetColor(paramName, c);
            }
        }
    }
}
