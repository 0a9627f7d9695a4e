/*
 * Derives a race label from the actor's default model id by matching a substring of its lowercased
 * form.
 */
using UnityEngine;

public class TxtCharRace : SimpleEventHandler {

  public TxtCharRace() {
  }

  public override void onShowElement( SimpleGUIElement elem ) {
    string sModel = PlayerInterface.instance.currentActor.defaultModelId;
    string sRace = "Human";
    // Elf is checked first, so an id containing both words reads Half-Elf, and any other id reads
    // Human.
    if ( sModel.ToLower().Contains( "elf" ) ) {
      sRace = "Half-Elf";
    } else if ( sModel.ToLower().Contains( "troll" ) ) {
      sRace = "Troll";
    }

    elem.getTextElement().setText( sRace );
  }
}
