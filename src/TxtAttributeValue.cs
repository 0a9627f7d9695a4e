/*
 * On show, writes the current actor's effective value of the configured attribute into the
 * element's text, as an integer.
 */
using UnityEngine;

// shows attribute's value
public class TxtAttributeValue : SimpleEventHandler {
  public Attribute.AttributeId attId;

  public TxtAttributeValue( ) {
  }
  
  public override void onShowElement( SimpleGUIElement elem ) {
    elem.getTextElement().setText( PlayerInterface.instance.currentActor.attMgr.getAttributeValueInt( attId ).ToString() );
  }
}
