/*
 * A simple cut scene that starts only when isStartConditionsMet holds. On end it resets to
 * waiting, clears its event lists and shows the game GUI, in place of the base cleanup.
 */
using UnityEngine;

[AddComponentMenu("CutScenes/CutSceneLadyFalls")]
public class CutSceneLadyFalls : CutSceneSimple
{
    //--------- Methods ---------

    public override bool shouldStart()
    {
        return isStartConditionsMet();
    }

	protected override void onEndCutScene()
    {
        state = CutSceneState.WAITING;
        listEvents.Clear();
        listFinalEvents.Clear();
        showGameGui();
    }
}
