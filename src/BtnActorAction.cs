using UnityEngine;
    
/// <summary>
/// Forwards a configured player command and keeps the button's cooldown arc and visibility in step
/// with the current actor.
/// </summary>
public class BtnActorAction : SimpleEventHandler {

    /// <summary>
    /// Shader property that sets the filled fraction of the cooldown arc, from 0 to 1.
    /// </summary>
    protected static string PARAM_ARC = "_Arc";

	public PlayerInterface.PlayerCommand command;

	protected SimpleGUIElement elem;
    protected TalentInstance talentInstance;
    protected ItemInstance itemInstance;

    protected Renderer myRenderer;

	void Awake() {
		elem = (SimpleGUIElement)GetComponent(typeof(SimpleGUIElement));
	}

    /// <summary>
    /// The element's data fields are passed through unchanged, so what they mean depends on the
    /// command.
    /// </summary>
    public override void onEvent(SimpleGUIElement elem) {

        //pass along the issued command to the player...
        PlayerInterface.instance.onPlayerCommand(command, elem.elemData1, elem.elemData2, elem.elemInt, elem.elemFloat);
        
    }

    void Update() {
        if (elem.isEnabled) {
            //ensure HUD material is same instance as player (so it automatically updates when player changes items, etc)
            if (myRenderer == null) {
                myRenderer = (Renderer)GetComponent(typeof(Renderer));
            }

            // Nothing is updated before the actor has a game model; the ability and item branches
            // read it.
            if (PlayerInterface.instance.currentActor.gameModel == null) {
                return;
            }

            // The attack button is hidden without a weapon or while riding; the controller label
            // follows the renderer.
            if (command == PlayerInterface.PlayerCommand.Attack) {
                if (!PlayerInterface.instance.currentActor.hasWeaponEquipped()) {
                    myRenderer.enabled = false;

                    if (InputHandler.hasController && elem.textLabel != null) {
                        elem.textLabel.getMeshRenderer().enabled = false;
                    }
                }
                else if (PlayerInterface.instance.currentActor.isRiding) {
                    myRenderer.enabled = false;

                    if (InputHandler.hasController && elem.textLabel != null) {
                        elem.textLabel.getMeshRenderer().enabled = false;
                    }
                }
                else {
                    myRenderer.enabled = true;

                    if (InputHandler.hasController && elem.textLabel != null) {
                        elem.textLabel.getMeshRenderer().enabled = true;
                    }
                }
            }
            else if (command == PlayerInterface.PlayerCommand.Ability) {
                // Outside the action-ready animation state the arc is shown empty.
                if (!PlayerInterface.instance.currentActor.gameModel.animatorGameModel.isActionReadyState()) {
                    myRenderer.material.SetFloat(PARAM_ARC, 0.0f);
                    return;
                }

                //update the shader fill arc here instead of the PlayerInterface since we want a constant time without discrete stepping
                talentInstance = PlayerInterface.instance.currentActor.talentMgr.getTalentInstance(elem.elemData1);

                if (talentInstance != null) {
                    // A ready talent always draws a full arc, whatever its ready factor returns.
                    if (talentInstance.isReady()) {
                        //always show the full timer if we're ready again
                        myRenderer.material.SetFloat(PARAM_ARC, 1.0f);
                    }
                    else {
                        myRenderer.material.SetFloat(PARAM_ARC, talentInstance.getReadyFactor());
                    }
                }
            }
            else if (command == PlayerInterface.PlayerCommand.Item) {
                if (!PlayerInterface.instance.currentActor.gameModel.animatorGameModel.isActionReadyState()) {
                    myRenderer.material.SetFloat(PARAM_ARC, 0.0f);
                    return;
                }

                //update the shader fill arc here instead of the PlayerInterface since we want a constant time without discrete stepping
                itemInstance = PlayerInterface.instance.currentActor.inventory.findItembyId(elem.elemData1);

                if (itemInstance != null) {
                    // Item cooldowns follow the same rule as talents: full when ready, otherwise
                    // the ready factor.
                    if (itemInstance.isReady()) {
                        //always show the full timer if we're ready again
                        myRenderer.material.SetFloat(PARAM_ARC, 1.0f);
                    }
                    else {
                        myRenderer.material.SetFloat(PARAM_ARC, itemInstance.getReadyFactor());
                    }
                }
            }
        }
    }
}
