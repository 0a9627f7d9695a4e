using UnityEngine;
using System.Text;

public class TxtAttributes : SimpleEventHandler {
  public Attribute.AttributeId startAtt;
  public Attribute.AttributeId endAtt;

  // tab count after attribute number (to the next description text)
  public int tabCountToText = 2;

  // tab count after name text (before actual attribute number)
  public int tabCountToNumber = 2;

  // how many attributes to show for per row
  public int attributesPerRow = 2;

  public TxtAttributes() {
  }
  
  public override void onShowElement( SimpleGUIElement elem ) {
    StringBuilder strBuilder = new StringBuilder();
    int rowCount = 0;
    // Walks the enum range from start to end inclusive. Every id in between must exist in attInfo.
    for ( Attribute.AttributeId attIdTmp = startAtt; attIdTmp <= endAtt; attIdTmp++ ) {
      strBuilder.Append( Attribute.attInfo[attIdTmp].name );
      for ( int i = 0; i < tabCountToNumber; i++ ) {
        strBuilder.Append( "\t" );
      }
      strBuilder.Append( PlayerInterface.instance.currentActor.attMgr.getAttributeValueInt( attIdTmp ).ToString() );
      rowCount++;
      // A newline ends each full row, and the gap tabs go between the entries in a row. A zero
      // attributesPerRow would divide by zero here.
      if ( rowCount % attributesPerRow == 0 ) {
        strBuilder.Append( "\n" );
      } else {
        for ( int i = 0; i < tabCountToText; i++ ) {
          strBuilder.Append( "\t" );
        }
      }
    }

    elem.getTextElement().setText( strBuilder.ToString() );
  }
}
