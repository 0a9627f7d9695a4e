/*
 * Gives a status bar the player's progress through the current level, as a whole percent: XP
 * earned past this level's threshold, divided by the span to the next level's threshold.
 */
using UnityEngine;

public class StatusBarXP : StatusBar {
  protected int tmp1;
  protected int tmp2;
  protected int tmp3;

  public StatusBarXP() {
  }
    
  public override int getPercent() {
    // get player XP
    tmp1 = MyGameMgr.getXpForLevel( PlayerInterface.instance.currentActor.level );
    tmp2 = PlayerInterface.instance.currentActor.xp - tmp1; 
    tmp3 = MyGameMgr.getXpForLevel( PlayerInterface.instance.currentActor.level + 1 ) - tmp1;
    // With thresholds of 100 and 300 and 150 XP, this is 50 / 200, which gives 25.
    tmp1 = (int)( 100f * ( (float)tmp2 / (float)tmp3 ) );

    return tmp1;
  }
}
