/*
 * Builds a list of the attributes an NPC can train and lets the player pay gold to raise the
 * selected one. initTraining must be called with the NPC before the container is shown, because
 * preShowContents calls refreshContents, which reads that NPC's training configs and fills pooled
 * quads, each holding its attribute id as text in elemData1. Each selection change runs onSelect,
 * which reads that id back to show the description, current and maximum level, cost and the
 * player's gold. onEvent sends the Train button through a confirm dialog, and the confirm command
 * charges gold only when the attribute really increments.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * Contains a row of named icons representing a skill or attribute that the player can train
 */
public class GuiTrainSkillList : SimpleEventHandler, ContainerListener {

    /// <summary>
    /// Assigned in Awake, so the most recently woken instance is the one others reach.
    /// </summary>
    public static GuiTrainSkillList instance;

    public SimpleText txtAttSummary;
    public SimpleGUIElement elemTrainCost;
    public SimpleGUIElement elemPlayerGold;

    /// <summary>
    /// Set by the "trainDone" event and cleared again by initTraining.
    /// </summary>
    public bool isDone;

    protected SimpleGUIContainer myContainer;

    protected int nextObjectIndex = 0;

    protected GameActorNpc actorNpc;

    private void Awake() {
        instance = this;
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null) {
			myContainer.setContainerListener(this);
		}
    }

    public void initTraining(GameActorNpc actorNpc) {
        this.actorNpc = actorNpc;
        isDone = false;
    }

    public void selectionChanged(SimpleGUIContainer container) {
        onSelect();
    }

    protected virtual void onSelect() {
        if (myContainer.getSelection() != null) {
            Debug.Log("onSelect: " + myContainer.getSelection().gameObject.name);

            // Turns the text refreshContents wrote with config.attId.ToString() back into an
            // attribute id.
            Attribute.AttributeId attId = Attribute.convertAttributeId(myContainer.getSelection().elemData1);
            string txtSummary = Attribute.attInfo[attId].desc;

            // Both shown numbers are shifted by 10 so they read on one scale: a stored value of 3
            // with a maximum of 5 shows as "(13 / 15)".
            txtSummary += " (" + (PlayerInterface.instance.currentActor.attMgr.getAttributeValueInt(attId) + 10);
            txtSummary += " / " + (int)(MyGameMgr.getMaxSkillLevel(PlayerInterface.instance.currentActor.level) + 10) + ")";
            txtAttSummary.setText(txtSummary);
            elemTrainCost.setLabelText("" + getTrainingCost(attId));
            elemPlayerGold.setLabelText("" + PlayerInterface.instance.currentActor.inventory.getGold());
            elemPlayerGold.show(false);
        } else {
			txtAttSummary.setText(string.Empty);
        }
    }

    public void preShowContents(SimpleGUIContainer container) {
        refreshContents();
    }

    public void postShowContents(SimpleGUIContainer container) {

        // Each time the list appears, the first skill is selected.
        myContainer.setSelection(0);
    }

    public void preHideContents(SimpleGUIContainer container) {
        if (myContainer.getSelection() != null) {
            myContainer.getSelection().stopAnimation();
        }
    }

    public void refreshContents() {
        // Returning the pooled quads first means a second NPC's list reuses icons rather than
        // adding to the previous list.
        reset();

        List<TrainingConfig> list = actorNpc.getNpcDef().listTrainingConfig;

        int nextOrder = 0;
        foreach (TrainingConfig config in list) {
            SimpleQuad skillIcon = getNextQuad();
            skillIcon.elemData1 = config.attId.ToString();
            // containerOrder follows the config list, so icons keep the NPC definition's order
            // after layout.
            skillIcon.containerOrder = nextOrder;
            skillIcon.setLabelText(Attribute.attInfo[config.attId].desc);

            nextOrder++;
        }

        myContainer.layout();

        //Bug fix: sometimes post show hides the selection container, fix:
        myContainer.setActiveChild(myContainer.getChildren()[0], true);
    }

    /// <summary>
    /// Five gold per current level, taken before the increment: training from 4 to 5 costs 20, and
    /// a value of 0 or less costs 1.
    /// </summary>
    protected int getTrainingCost(Attribute.AttributeId attId) {
        int attValue = PlayerInterface.instance.currentActor.attMgr.getAttributeValueInt(attId);
        if (attValue < 1) {
            return 1;
        }
        return attValue * 5; // start at 5 gold for first level
    }

    protected SimpleQuad getNextQuad() {
        return (SimpleQuad) myContainer.getGuiPoolElement();
    }

    protected void reset() {
        myContainer.resetGuiPool();
    }

	public override void onEvent(SimpleGUIElement elem) {
        Debug.Log("TrainSkillList event: " + elem.elemData1);

        // Checked before the null-selection return, so the panel can be closed with nothing
        // selected.
        if (elem.elemData1 == "trainDone") {
            isDone = true;
        }

        if (myContainer.getSelection() == null) {
            Debug.Log("Selection is null, return");
            return;
        }

        if (elem.elemData1 == "Train") {
            // The confirm command comes back into this same onEvent; that branch reads the current
            // selection again rather than the data passed here.
            GuiConfirmDialog.instance.showConfirmDialog(this, false, "Are you sure you want to train this skill?", DialogOption.CMD_TRAIN_CONFIRM, myContainer.getSelection().elemData1, DialogOption.CMD_TRAIN_CANCEL, string.Empty, 1f);

        } else if (elem.elemData1 == DialogOption.CMD_TRAIN_CONFIRM) {
            Attribute.AttributeId attId = Attribute.convertAttributeId(myContainer.getSelection().elemData1);
            int cost = getTrainingCost(attId);

            if (PlayerInterface.instance.currentActor.inventory.hasGold(cost)) {
                // Gold is taken only after increment returns true, so a refused increment costs
                // nothing; onSelect then redraws the level and the new cost.
                if (PlayerInterface.instance.currentActor.attMgr.getAttribute(attId).increment()) {
                    PlayerInterface.instance.currentActor.inventory.consumeGold(cost);
                    MyGameMgr.getInstance().showMessage("Your skill increased: " + attId);
                    onSelect();
                }
                else {
                    MyGameMgr.getInstance().showMessage("You cannot increase this skill.");
                }
            }
            else {
                MyGameMgr.getInstance().showMessage("Not enough gold.");
            }
        }
    }
}
