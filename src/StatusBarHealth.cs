/*
 * Gives current health as a truncated percent of maximum, e.g. 37 of 50 gives 74, or 0 without an
 * actor.
 */
using UnityEngine;

public class StatusBarHealth : StatusBar {

    public override int getPercent() {        
        if (PlayerInterface.instance.currentActor != null) {
            return (int)(((float) PlayerInterface.instance.currentActor.currentHealth / (float) PlayerInterface.instance.currentActor.getMaxHealth()) * 100);
        } 

        return 0;
    }
}
