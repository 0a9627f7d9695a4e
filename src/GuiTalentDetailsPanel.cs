/*
 * Shows one talent's descriptions, icon and remaining points for the current actor, and offers
 * Train/Upgrade and Link buttons. Their visibility and the command in their elemData1 follow the
 * actor's state. setTalentInfo stores the talent id, postShowContents redraws from it, and onEvent
 * handles the commands placed on the buttons: "Train" spends a point and redraws, "Link" opens the
 * action wheel to bind the talent to a slot, and "Back" returns to the talents view.
 */
using UnityEngine;

public class GuiTalentDetailsPanel : SimpleEventHandler, ContainerListener
{
	public static GuiTalentDetailsPanel instance;

	public SimpleText txtTalentDescMain;
	public SimpleText txtTalentDesc;
	public SimpleQuad elemIcon;
	public SimpleButton elemTrain;
	public SimpleButton elemLink;
	public SimpleButton elemDone;
	public SimpleText txtPointsRemaining;
	
	protected string id;
	protected int levelToShow;
	
	protected SimpleGUIContainer myContainer;
	
	void Awake()
	{
		instance = this;
    	
    }
    
    void Start () 
    {
    	myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if(myContainer != null)
		{
			myContainer.setContainerListener(this);
		}
	}
	
	public void setTalentInfo(string id)
	{
		this.id = id;
	}
	
	public void selectionChanged(SimpleGUIContainer container)
	{
	}
	
	public void preShowContents(SimpleGUIContainer container)
	{

	}
	
	public void postShowContents(SimpleGUIContainer container)
	{
		refreshDisplay();
	}
	
	public void preHideContents(SimpleGUIContainer container)
	{
		
	}
	
	protected void refreshDisplay()
	{
		TalentDef talentDef = TalentDefMgr.getTalentDef(id);
		string levelStr = string.Empty;
		if(PlayerInterface.instance.currentActor.talentMgr.hasTalent(id))
		{
			TalentInstance ti = PlayerInterface.instance.currentActor.talentMgr.getTalentInstance(id);
			// Descriptions use the owned rank, and an unowned talent is described with rank -1.
			txtTalentDescMain.setText(talentDef.getBaseDesc(ti.rank));
			txtTalentDesc.setText(talentDef.getTalentLevelDesc(ti.rank));
		}
		else
		{
			txtTalentDescMain.setText(talentDef.getBaseDesc(-1));
			txtTalentDesc.setText(talentDef.getTalentLevelDesc(-1));
		}
		elemIcon.GetComponent<Renderer>().material.mainTexture = talentDef.getGuiIconTexture();
		
		// This points text may be replaced below by an empty string or a level requirement.
		txtPointsRemaining.setText(PlayerInterface.instance.currentActor.talentMgr.talentPointsToSpend + "\nPoints\nAvailable");
		
		if(PlayerInterface.instance.currentActor.talentMgr.hasTalent(id))
		{
			TalentInstance ti = PlayerInterface.instance.currentActor.talentMgr.getTalentInstance(id);
			
			// Ranks are zero-based: with three levels, ranks 0 and 1 show "Upgrade", and rank 2
			// hides the button and clears the points text.
			if(ti.rank + 1 < talentDef.talentLevels.Count)
			{
				elemTrain.setLabelText("Upgrade");
				// The Upgrade button still sends "Train", which onEvent handles for both cases.
				enableButtonState(elemTrain, "Train");
			}
			else
			{
				disableButtonState(elemTrain);
				txtPointsRemaining.setText(string.Empty);
			}
			
			// Only owned, non-passive talents can be linked to the action wheel.
			if(!ti.def.isPassive())
			{
				enableButtonState(elemLink, "Link");
			}
			else
			{
				disableButtonState(elemLink);
			}
		}
		else
		{
			disableButtonState(elemLink);
			
			if(PlayerInterface.instance.currentActor.talentMgr.isTalentUnlocked(talentDef.id))
			{
				elemTrain.setLabelText("Train");
				enableButtonState(elemTrain, "Train");
				print("Showing Train Button");
			}
			else
			{
				disableButtonState(elemTrain);
				// A locked talent with minLevel 0 keeps the points-available text.
				if(talentDef.minLevel > 0)
				{
					txtPointsRemaining.setText("Requires Level\n" + talentDef.minLevel);
				}
			}
		}
	}
	
	/// <summary>
	/// elemData1 is the command onEvent receives from this button.
	/// </summary>
	protected void enableButtonState(SimpleButton btn, string elemData)
	{
		btn.show(true);
		btn.elemData1 = elemData;
	}
	
	protected void disableButtonState(SimpleButton btn)
	{
		// A hidden button's elemData1 is emptied, so it matches none of the commands in onEvent.
		btn.hide(true);
		btn.elemData1 = string.Empty;
	}
	
	
	public override void onEvent(SimpleGUIElement elem)
	{
		
		print ("talent panel event: " + elem.elemData1);
		
		if(elem.elemData1 == "Train")
		{
			// Points are checked before rank, which decides which message the player sees when
			// both fail.
			if(PlayerInterface.instance.currentActor.talentMgr.talentPointsToSpend > 0)
			{
				if(PlayerInterface.instance.currentActor.talentMgr.canIncreaseTalentRank(id))
				{
					TalentDef talentDef = TalentDefMgr.getTalentDef(id);
					PlayerInterface.instance.currentActor.talentMgr.increaseTalentRank(talentDef.id);
					// The panel subtracts the spent point itself after raising the rank.
					PlayerInterface.instance.currentActor.talentMgr.talentPointsToSpend--;
					refreshDisplay();
				}
				else
				{
					MyGameMgr.getInstance().showMessage("Maximum rank reached.");
				}
			}
			else
			{
				MyGameMgr.getInstance().showMessage("No talent points to spend");
			}
		}
		
		if(elem.elemData1 == "Link")
		{
			// The handler makes the next element released on the wheel go to onReleaseActionWheel.
			PlayerInterface.instance.actionWheel.releaseHandler= onReleaseActionWheel;
			PlayerInterface.instance.actionWheel.show(false);
		}

		if(elem.elemData1 == "Back")
		{
			SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiTalents");
		}

	}
	
	public void onReleaseActionWheel(SimpleGUIElement elem)
	{
		TalentDef talentDef = TalentDefMgr.getTalentDef(id);
		PlayerInterface.instance.actionWheel.configureElement(elem, PlayerInterface.PlayerCommand.Ability, talentDef.id);
		// The handler is cleared after one use, so later releases on the wheel do not bind this
		// talent again.
		PlayerInterface.instance.actionWheel.releaseHandler = null;
		PlayerInterface.instance.actionWheel.hide(false);
	}

}
