/*
 * Sets up the current actor's starting inventory and then holds the cut scene for two seconds. The
 * inventory is cleared and given three Bread. When the game's debug flag is on, it also gets
 * several extra items, ten lockpicks and 500 gold.
 */
using UnityEngine;

public class EvtHouseStart : CutSceneEvent
{
    //--------------------------------
    protected float timeFinished;
    protected string shaderName = "Hidden/BlurEffectConeTap";
    //--------------------------------
    public EvtHouseStart()
    {
    }
    //--------------------------------
    public static EvtHouseStart create()
    {
        EvtHouseStart evt = (EvtHouseStart)ScriptableObject.CreateInstance(typeof(EvtHouseStart));
        return evt;
    }
    //--------------------------------
    public override void onActivate(CutScene cs)
    {
        // Clearing first gives the same inventory on every activation instead of stacking items.
        PlayerInterface.instance.currentActor.inventory.clear();
        PlayerInterface.instance.currentActor.inventory.addItemInstances(ItemDefMgr.getItemDef("Bread"), 3);
        if (GameConfig.enableDebug)
        {
            PlayerInterface.instance.currentActor.inventory.addItemInstance(ItemDefMgr.getItemDef("GemSword"));
            PlayerInterface.instance.currentActor.inventory.addItemInstance(ItemDefMgr.getItemDef("LightElmBow"));
            PlayerInterface.instance.currentActor.inventory.addItemInstance(ItemDefMgr.getItemDef("FineNickel"));
            for (int i = 0; i < 10; ++i)
            {
                PlayerInterface.instance.currentActor.inventory.addItemInstance(ItemDefMgr.getItemDef("Lockpick"));
            }
            PlayerInterface.instance.currentActor.inventory.addItemInstance(ItemDefMgr.getItemDef("Rune2"));
            PlayerInterface.instance.currentActor.inventory.modifyGold(500);
        }
        // This is a fixed two-second hold; onUpdate completes on the first update strictly after
        // this time.
        timeFinished = Time.time + 2.0f;
    }
    //--------------------------------
    public override void onUpdate(CutScene cs)
    {
        if (Time.time > timeFinished)
        {
            setComplete();
        }
    }
    //--------------------------------
    public override void onSkip(CutScene cs)
    {
    }
}
