/*
 * Runs the rest sequence. On "OK" it hides all GUI elements and starts a fade to white, then acts
 * on the fade's status callbacks. At STATUS_FADE1 it refills the main actor's health and mana and
 * advances game time by the slider's hours. At STATUS_FADE_DONE it restores the game GUI, shows
 * the new time and activates the first level of the "rested" talent on the current actor. "Cancel"
 * returns to the game GUI without resting.
 */
using UnityEngine;

public class GuiRestPanel :  SimpleEventHandler, ContainerListener
{
	public static GuiRestPanel instance;
	public BtnHourSlider sliderHour;
	
	protected SimpleGUIContainer myContainer;
	protected Bed targetBed;
	
	void Awake () {
		instance = this;
	}
	
	void Start () {
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if(myContainer != null)
		{
			myContainer.setContainerListener(this);
		}
	}
	
	public void setTargetBed(Bed bed)
	{
		targetBed = bed;
	}
	
	public void preShowContents(SimpleGUIContainer container)
	{
		// Every time the panel is about to show, the slider's float value goes back to 0.
		sliderHour.GetComponent<SimpleSlider>().elemFloat = 0;
	}
	
	public void postShowContents(SimpleGUIContainer container)
	{
	}
	
	public void preHideContents(SimpleGUIContainer container)
	{
	}
	
	public void selectionChanged(SimpleGUIContainer container)
	{
	}

	public override void onEvent(SimpleGUIElement elem)
	{
		if(elem.elemData1 == "OK")
		{
			SimpleGUI.instance.hideAllElements();
			// Fades from transparent white to opaque white over 2, reporting its stages to
			// fadeStatus.
			MyGameMgr.getInstance().getGuiFader().startFade(
				new Color(1, 1, 1, 0), 
				new Color(1, 1, 1, 1), 
				2, 
				true, 
				new FadeStatusHandler(fadeStatus));
			
			return;
		}
		else if(elem.elemData1 == "Cancel")
		{
			SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
			return;
		}

	}
	
	protected void fadeStatus(int status)
	{
		if(status == GuiFader.STATUS_FADE1)
		{
			PlayerDataMgr.instance.mainActor.setCurrentHealth(PlayerDataMgr .instance.mainActor.getMaxHealth());
			PlayerDataMgr.instance.mainActor.setCurrentMana(PlayerDataMgr .instance.mainActor.getMaxMana());
			MyGameMgr.getInstance().wait(sliderHour.hours);
		}
		else if(status == GuiFader.STATUS_FADE_DONE)
		{
			SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);	
			MyGameMgr.getInstance().showMessageWithFade(MyGameMgr.getTimeDesc(MyGameMgr.gameTick), MyGameMgr.MESSAGE_DURATION);
			// The "rested" effect uses level 0 of that talent and fires through onRelease on a new
			// TalentActivation.
			TalentActivation ta = new TalentActivation(PlayerInterface.instance.currentActor, TalentDefMgr.getTalentDef("rested").talentLevels[0]);
			ta.onRelease();
		}
	}
}
