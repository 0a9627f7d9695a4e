/*
 * Registers a four-level GraphicQuality option that defaults to VERY_HIGH, and moves it to the
 * next level through GameVarMgr on each NextQuality event.
 */
using UnityEngine;

public class OptionsPanel : SimpleEventHandler {

    public enum GraphicsQuality {
        LOW=0,
        MEDIUM=1,
        HIGH=2,
        VERY_HIGH=3
    }

    private void Awake() {
        string[] displayVal = new string[] { "Low", "Medium", "High", "Very High" };
        int[] intVal = new int[] { (int)GraphicsQuality.LOW, (int)GraphicsQuality.MEDIUM, (int)GraphicsQuality.HIGH, (int)GraphicsQuality.VERY_HIGH };
        // Labels and values pair up by index, so both arrays must keep the same order.
        GameVarMgr.registerOptionInt("GraphicQuality", displayVal, intVal, (int)GraphicsQuality.VERY_HIGH);
    }

    public override void onEvent(SimpleGUIElement elem) {
        if (elem.elemData1 == "NextQuality") {
            GameVarMgr.cycleOptionVar("GraphicQuality");
        }
    }
}
