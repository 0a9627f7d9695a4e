/*
 * On show, writes the name of the class definition that matches the current actor's player class
 * id.
 */
using UnityEngine;

public class TxtCharClass : SimpleEventHandler {

  public TxtCharClass() {
  }

  public override void onShowElement( SimpleGUIElement elem ) {
    elem.getTextElement().setText( ClassDefMgr.getCharClassDef( PlayerInterface.instance.currentActor.asPlayer().classId ).name );
  }
}
