/*
 * Writes one of the current actor's attributes into the element it sits on, as a name and a
 * number, and recomputes this each time the element is shown. With showBonuses, it prints the base
 * value. When the effective value differs, it adds the effective value in green if higher or red
 * if lower, using rich text color tags. Critical chance is computed from the actor rather than
 * read from stored values.
 */
using UnityEngine;

// shows attribute's description
public class TxtAttributeDescAndValue : SimpleEventHandler {
  public Attribute.AttributeId attId;
  public bool showBonuses;
  protected SimpleGUIElement elem;

  public TxtAttributeDescAndValue() {
  }

  private void Awake() {
    // Caches the element on the same object, and refresh writes to this one, not to the element
    // passed to onShowElement.
    elem = gameObject.GetComponent<SimpleGUIElement>();
  }

  public override void onShowElement( SimpleGUIElement elem ) {
    refresh();
  }

  public void refresh() {
    AttInfo attInfo = null;
    if ( Attribute.attInfo.TryGetValue( attId, out attInfo ) ) {
      if ( PlayerInterface.instance.currentActor.attMgr.getAttribute( attId ) != null ) {
        int baseVal = (int)PlayerInterface.instance.currentActor.attMgr.getAttribute( attId ).getBaseValue();
        int attVal = PlayerInterface.instance.currentActor.attMgr.getAttributeValueInt( attId );
        if ( attId == Attribute.AttributeId.CRITICAL_CHANCE ) {
          // Both numbers are set to the calculated chance, so critical chance never shows a green
          // or red bonus.
          baseVal = GameEventMgr.calcCriticalChance( PlayerInterface.instance.currentActor );
          attVal = baseVal;
        }

        string text = null;
        if ( showBonuses ) {
          text = Attribute.attInfo[attId].name + "    " + baseVal;
          if ( Attribute.attInfo[attId].isPercentage ) {
            text += "%";
          }

          if ( attVal > baseVal ) {
            text += " <color=green>(" + attVal;
            if ( Attribute.attInfo[attId].isPercentage ) {
              text += "%";
            }
            text += ")</color>";
          } else if ( attVal < baseVal ) {
            text += " <color=red>(" + attVal;
            if ( Attribute.attInfo[attId].isPercentage ) {
              text += "%";
            }
            text += ")</color>";
          }
        } else {
          text = Attribute.attInfo[attId].name + "    " + attVal;
          if ( Attribute.attInfo[attId].isPercentage ) {
            text += "%";
          }
        }

        elem.getTextElement().setText( text );
      } else {
        elem.getTextElement().setText( Attribute.attInfo[attId].name );
      }
    } else {
      MonoBehaviour.print( "attribute not found: " + attId.ToString() );
    }
  }
}
