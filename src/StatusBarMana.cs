/*
 * Gives current mana as a truncated percent of maximum mana, or 0 when there is no current actor.
 */
using UnityEngine;

public class StatusBarMana : StatusBar {

    public override int getPercent() {

        if (PlayerInterface.instance.currentActor != null) {
            return (int)(((float)PlayerInterface.instance.currentActor.currentMana / (float)PlayerInterface.instance.currentActor.getMaxMana()) * 100);
        }

        return 0;
    }
}
