/*
 * On show, writes current over maximum mana under the label Energy, for example Energy  30 / 50.
 */
using UnityEngine;

public class TxtMana : SimpleEventHandler {
  public TxtMana() {
  }

  public override void onShowElement( SimpleGUIElement elem ) {
    elem.getTextElement().setText( "Energy  " + PlayerInterface.instance.currentActor.currentMana + " / " + PlayerInterface.instance.currentActor.getMaxMana() );
  }
}
