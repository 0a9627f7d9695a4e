using UnityEngine;

/// <summary>
/// Rechecks every physics step while the player stays inside the trigger.
/// </summary>
public class CutSceneSimpleContinuous : CutSceneSimple
{
    void OnTriggerStay(Collider other)
    {
        // Ignore before game load.
        if (GameMgr.instance == null) { return; }

        // Only the current player actor can start it; other colliders are ignored.
        if (other.gameObject != PlayerInterface.instance.currentActor.gameObject) { return; }

        // Start the cutscene if needed.
        checkShouldStart();
    }
}
