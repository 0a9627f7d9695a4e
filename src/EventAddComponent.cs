/*
 * Editor component whose event adds the component named compName to the object named objName, with
 * both passed as strings.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/EventAddComponent")]
public class EventAddComponent : CutSceneEventSimple
{
    //--------- EventAddComponent ---------
    public string objName;
    public string compName;

    //--------- Methods ---------
    public override CutSceneEvent createEvent()
    {
        return EvtAddComponent.create(objName, compName);
    }
}
