/*
 * Feeds the current actor's breath value to the bar as its percent.
 */
using UnityEngine;

public class StatusBarBreath : StatusBar {

    public override int getPercent() {
        return PlayerInterface.instance.currentActor.getCurrentBreath();
    }
}
