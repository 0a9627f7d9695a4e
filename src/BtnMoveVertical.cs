/*
 * Each frame during play, while the current actor swims or flies and the attached button is
 * enabled, moves the actor's moveY toward clamp at move units per second. Input comes from the
 * controller D-pad in the same direction as move, or from the on-screen button being held.
 */
using UnityEngine;

public class BtnMoveVertical : MonoBehaviour {
	
	/// <summary>
	/// Sign sets direction; clamp is an upper limit when move is positive and a lower limit when
	/// negative.
	/// </summary>
	public float move;
	public float clamp;
	
	protected SimplePushButton elem;
	
	// Use this for initialization
	void Start () {
		// Fetched once; Update relies on a SimplePushButton on the same object.
		elem = GetComponent<SimplePushButton>();
	}
	
	// Update is called once per frame
	void Update () {
		if( MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY){
			return;	
		}
		
		if( PlayerInterface.instance.currentActor.isSwimming || PlayerInterface.instance.currentActor.isFlying ) {
			if( elem.isEnabled == true ) {
				if( InputHandler.hasController) {
					// D-pad input only counts when its sign matches move, so one component reacts
					// to one direction.
					if( move < 0 && InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.DpadY].getAxisDiscrete() < 0) {
						PlayerInterface.instance.currentActor.moveY += move * Time.deltaTime;
						if( PlayerInterface.instance.currentActor.moveY < clamp) {
							PlayerInterface.instance.currentActor.moveY = clamp;	
						}
					}
					else if(  move > 0 && InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.DpadY].getAxisDiscrete() > 0) {
						PlayerInterface.instance.currentActor.moveY += move * Time.deltaTime;
						if( PlayerInterface.instance.currentActor.moveY > clamp) {
							PlayerInterface.instance.currentActor.moveY = clamp;
						}
					}
				}
				// This can add in the same frame as the D-pad branch; the clamp still bounds the
				// total. Example: move 2, clamp 1, deltaTime 0.02 adds 0.04 per frame until 1.
				if( elem.btnState == SimpleButton.ButtonState.BTN_ACTIVATED ) {
					PlayerInterface.instance.currentActor.moveY += move * Time.deltaTime;
					if( move > 0) { 
						if( PlayerInterface.instance.currentActor.moveY > clamp) {
							PlayerInterface.instance.currentActor.moveY = clamp;	
						}
					}
					else { 
						if( PlayerInterface.instance.currentActor.moveY < clamp) {
							PlayerInterface.instance.currentActor.moveY = clamp;	
						}
					}
				}
			}
		}
	}
}
