/*
 * On show, writes the current actor's level, for example Level 7.
 */
using UnityEngine;

public class TxtLevel : SimpleEventHandler {

  public TxtLevel() {
  }

  public override void onShowElement( SimpleGUIElement elem ) {
    elem.getTextElement().setText( "Level " + PlayerInterface.instance.currentActor.level );
  }
}
