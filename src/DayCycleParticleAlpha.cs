/*
 * Fades a particle system's tint alpha through the day. Awake reads the _TintColor of the
 * renderer's shared material once and builds an alpha loop that begins and ends at startAlpha.
 * Each init level THREE, load and tick replaces only the alpha of that stored colour and writes it
 * back.
 */
using UnityEngine;

public class DayCycleParticleAlpha : GameBehaviour
{
    public float startAlpha = 0f;
    public float[] alphas;

    protected float tDay;
    protected float[] alphaSet;
    protected ParticleSystem ps;
    protected ParticleSystemRenderer psr;
    protected float f;
    protected Color c;

    void Awake()
    {
        if (GameMgr.instance == null)
            return;
        
        ps = GetComponent<ParticleSystem>();
        psr = ps.GetComponent<ParticleSystemRenderer>();
        // The RGB captured here is reused by every later write, so any change to the tint's RGB
        // after Awake gets overwritten.
        c = psr.sharedMaterial.GetColor("_TintColor");

        if (alphas.Length > 0)
        {
            alphaSet = DayCycleUtil.createFloatSet(startAlpha, alphas);
        }
        else
        { 
            alphaSet = null;
        }
        
        GameMgr.registerGameBehaviour(this);
    }
    
    void Start()
    { }

    void OnDisable()
    {
        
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

        if (alphaSet != null)
        {
            f = DayCycleUtil.calcFloat(tDay, alphaSet);
            c.a = f;
            // Writing to sharedMaterial changes the material itself, so every renderer using it
            // fades together.
            psr.sharedMaterial.SetColor("_TintColor", c);
        }
    }
}
