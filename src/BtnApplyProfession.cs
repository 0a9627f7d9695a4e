/*
 * Applies the bonuses of the profession picked by CycleProfession's shared static index when this
 * button fires.
 */
using UnityEngine;

public class BtnApplyProfession : SimpleEventHandler {
	public BtnApplyProfession () {}
	
	// *** SimpleEventHandler methods
	public override void onEvent( SimpleGUIElement elem ) {
		ProfessionInfo pi = ProfessionInfo.professions[ProfessionInfo.PROFESSIONS[CycleProfession.currentProfession]];	
		pi.applyBonuses();
	}
}
