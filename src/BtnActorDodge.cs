using UnityEngine;

/// <summary>
/// Sends the Dodge command; the texture shows dismount instead while the actor rides.
/// </summary>
public class BtnActorDodge : SimpleEventHandler {

	protected SimpleGUIElement elem;
    protected TalentInstance talentInstance;
    protected ItemInstance itemInstance;

    public Texture2D texDodge;
    public Texture2D texDismount;

    protected Renderer myRenderer;

	void Awake() {
		elem = (SimpleGUIElement)GetComponent(typeof(SimpleGUIElement));
	}

    /// <summary>
    /// The Dodge command is sent even while riding; only the texture changes.
    /// </summary>
    public override void onEvent(SimpleGUIElement elem) {

        //pass along the issued command to the player...
        PlayerInterface.instance.onPlayerCommand(PlayerInterface.PlayerCommand.Dodge, elem.elemData1, elem.elemData2, elem.elemInt, elem.elemFloat);     
    }

    void Update() {
        if (elem.isEnabled) {
            //ensure HUD material is same instance as player (so it automatically updates when player changes items, etc)
            if (myRenderer == null) {
                myRenderer = (Renderer)GetComponent(typeof(Renderer));
            }

            // Only updated during play, when currentActor is expected to be set.
            if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY) {
                //update the button texture to indicate dodge or dismount action
                if (PlayerInterface.instance.currentActor.isRiding) {
                    // Compared first so the material texture is assigned only when the riding
                    // state changes.
                    if (myRenderer.material.mainTexture != texDismount) {
                        myRenderer.material.mainTexture = texDismount;
                    }
                }
                else {
                    if (myRenderer.material.mainTexture != texDodge) {
                        myRenderer.material.mainTexture = texDodge;
                    }
                }
            }
        }
    }

}
