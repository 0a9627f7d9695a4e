/*
 * On show, writes the current actor's name into the element's text.
 */
using UnityEngine;

public class TxtCharName : SimpleEventHandler {
  public TxtCharName() {
  }

  public override void onShowElement( SimpleGUIElement elem ) {
    elem.getTextElement().setText( PlayerInterface.instance.currentActor.name );
  }
}
