/*
 * Gives a status bar the current actor's target health as a whole percent, or 100 when there is no
 * actor or no target.
 */
using UnityEngine;

public class StatusBarTargetHealth : StatusBar {

  public StatusBarTargetHealth() {
  }

  public override int getPercent() {
    if ( PlayerInterface.instance.currentActor != null && PlayerInterface.instance.currentActor.actorTarget != null ) {
      // Uses float division and then truncates, so 37 of 120 health gives 30.83, which shows as
      // 30.
      return (int)( ( (float)PlayerInterface.instance.currentActor.actorTarget.currentHealth / (float)PlayerInterface.instance.currentActor.actorTarget.getMaxHealth() ) * 100f );
    }
    return 100;
  }
}
