/*
 * On show, fills the GUI text element with the display name of the configured attribute.
 */
using UnityEngine;

public class TxtAttributeDesc : SimpleEventHandler {
  public Attribute.AttributeId attId;

  public TxtAttributeDesc() {
  }

  public override void onShowElement( SimpleGUIElement elem ) {
    elem.getTextElement().setText( Attribute.attInfo[attId].name );
  }
}
