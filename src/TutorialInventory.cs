/*
 * Builds the inventory tutorial's steps at start: a portrait-status step, then an
 * inventory-opening step worded for controller or touch input, both added to listSteps in that
 * order. Nothing is added when no game manager exists.
 */
using UnityEngine;

/// <summary>
/// The tutorial that explains how to open inventory.
/// </summary>
public class TutorialInventory : Tutorial
{
	/// <summary>
	/// Sets up the inventory tutorial.
	/// </summary>
	void Start()
	{
		if (GameMgr.instance == null)
		    return;
	
		TutorialStep step = null;
		
		step = new TutorialStep("PortraitStatus", "Your portrait shows your health and mana levels.");
		step.setHilightInfo(PlayerInterface.instance.btnInventory.relPos + new Vector2(0.05f, 0.2f));
		listSteps.Add(step);

		if (InputHandler.hasController)
		{
			// Unlike the touch step below, the controller step sets no highlight position.
			step = new TutorialStepShowGuiElement("InventoryOpen", "Press the B button to view your inventory.", PlayerInterface.instance.btnInventory);
			listSteps.Add(step);
		}
		else
		{
			step = new TutorialStepShowGuiElement("InventoryOpen", "Tap your portrait to view your inventory.", PlayerInterface.instance.btnInventory);
			step.setHilightInfo(PlayerInterface.instance.btnInventory.relPos + new Vector2(0.05f, 0.2f));
			listSteps.Add(step);
		}
	}
}
