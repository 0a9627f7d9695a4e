/*
 * On show, writes the current actor's health as current over maximum, for example Health  45 /
 * 120.
 */
using UnityEngine;

public class TxtHealth : SimpleEventHandler {
  public TxtHealth() {
  }

  public override void onShowElement( SimpleGUIElement elem ) {
    elem.getTextElement().setText( "Health  " + PlayerInterface.instance.currentActor.currentHealth + " / " + PlayerInterface.instance.currentActor.getMaxHealth() );
  }
}
