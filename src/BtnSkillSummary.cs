/*
 * Labels the element with one attribute's name and the current actor's integer value for it,
 * joined by SimpleText.getTextWithSpacer with spacing argument 20.
 */
using UnityEngine;
using System;

public class BtnSkillSummary : SimpleEventHandler {
	public Attribute.AttributeId attId;
	
	
	public override void onEvent(SimpleGUIElement elem) { 
	}
	
	public override void onShowElement(SimpleGUIElement elem) { 
		string text = SimpleText.getTextWithSpacer ( Attribute.attInfo[attId].name, PlayerInterface.instance.currentActor.attMgr.getAttributeValueInt(attId).ToString(), 20);
		elem.setLabelText( text );
	}
}
