/*
 * Cycles a static profession index through ProfessionInfo.PROFESSIONS with wrap-around and shows
 * the selected profession's id and description. BtnApplyProfession reads the same index.
 */
using UnityEngine;

public class CycleProfession : SimpleEventHandler {
	
	/// <summary>
	/// Static, so every instance and BtnApplyProfession share one selection.
	/// </summary>
	public static int currentProfession = 0;
	
	public SimpleText textId;
	public SimpleText textDesc;
	
	public bool cycleForward = true;
	
	// *** SimpleEventHandler methods
	public CycleProfession () {}
	
	public override void onEvent( SimpleGUIElement elem) {
		
		if( cycleForward == true) {
			nextProfession();
		}
		else { 
			prevProfession();
		}
	}
	
	protected void nextProfession() {
		currentProfession++;	
		// Example: 4 professions, index 3 wraps to 0.
		if( currentProfession > ProfessionInfo.PROFESSIONS.Length-1) { 
			currentProfession = 0;	
		}
		setProfession(currentProfession);
	}
	
	protected void prevProfession() {
		currentProfession--;	
		if( currentProfession < 0) { 
			currentProfession = ProfessionInfo.PROFESSIONS.Length-1;	
		}
		setProfession(currentProfession);
	}
	
	public void setProfession(int index) { 
		// Loads the profession data on the first lookup.
		ProfessionInfo.loadProfessionInfo();
		currentProfession = index;
		
		// The index picks a key from PROFESSIONS, which then looks up the profession's data.
		ProfessionInfo pi = ProfessionInfo.professions[ProfessionInfo.PROFESSIONS[currentProfession]];
		
		textId.setText(pi.professionId );
		textDesc.setText( pi.desc  );
		
	}
}
