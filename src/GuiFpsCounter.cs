/*
 * Counts onFrame calls and, on each onUpdate, shows that count as "FPS" text, then starts counting
 * again; both do nothing while the text is disabled.
 */
using UnityEngine;

public class GuiFpsCounter : GameBehaviour {
	
	protected SimpleText txt;
	protected int frameCount;
	
    void Awake()
    {
		GameMgr.registerGameBehaviour(this,1.0f);
		updateFrame = true;		
		
		txt = GetComponent<SimpleText>();
	}
			
	public override void onFrame() {
		if(txt.isEnabled == false)
			return;
			
		frameCount++;
	}		
	
	public override void onUpdate() {
		if (txt.isEnabled == false)
			return;
		        	
        txt.setText("FPS: " + frameCount.ToString());
		// The count restarts at 1, not 0.
		frameCount = 1;			
	}	
}
