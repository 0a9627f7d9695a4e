/*
 * Cross-fades a renderer between textures over the day. textureSet holds startTexture, the listed
 * textures, then startTexture again. The day is split into one bucket per adjacent pair of
 * textures. _MainTex and _MainTex2 hold that pair, and _Blend holds the position inside the
 * bucket.
 */
using UnityEngine;

public class DayCycleTexture : GameBehaviour
{
    public Texture startTexture;
    public Texture[] textures;

    protected int currentIndex;
    protected int lastIndex;

    protected float tDay;
    protected Texture[] textureSet;
    protected Color c;

	void Awake()
    {
        if (GameMgr.instance == null)
            return;
        
        if (textures.Length > 0)
        {
            textureSet = DayCycleUtil.createTextureSet(startTexture, textures);
            // Starting at -1 ensures the first update always assigns both textures.
            lastIndex = -1;
        }
        
        GameMgr.registerGameBehaviour(this);
    }
    
    void Start()
    { }

    void OnDisable()
    {
        // Renderer.material gives this renderer its own material instance, so this reset affects
        // only this object.
        GetComponent<Renderer>().material.mainTexture = startTexture;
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
        
        if (textureSet != null)
        {
            // With 2 listed textures the set holds 4 entries and forms 3 buckets. At tDay 0.5 the
            // index is 1, so entries 1 and 2 are used, with a blend of 0.5.
            currentIndex = DayCycleUtil.calcCurrentIndex(tDay, textureSet.Length - 1);
            // Textures change only when the bucket changes, while _Blend is updated on every call.
            if (lastIndex != currentIndex)
            {
                lastIndex = currentIndex;
                GetComponent<Renderer>().material.SetTexture("_MainTex", textureSet[currentIndex]);
                GetComponent<Renderer>().material.SetTexture("_MainTex2", textureSet[currentIndex + 1]);
            }

            GetComponent<Renderer>().material.SetFloat("_Blend", DayCycleUtil.calcCurrentIndexRatio(tDay, textureSet.Length - 1));         
        }
    }
}
