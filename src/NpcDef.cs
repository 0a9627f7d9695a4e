/*
 * Holds an NPC's static setup: id, name, level range, loot id, and lists of training, attribute,
 * dialog and auto-quest settings. Those lists are filled through the add methods in the order they
 * are called. getCurrentDialogId picks a dialog at run time by checking each dialog's conditions.
 * NpcDefMgr reads listAutoQuest to flag quests.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class TrainingConfig
{
    public Attribute.AttributeId attId;
    public int minSkillTrain;
    public int maxSkillTrain;

	public TrainingConfig( Attribute.AttributeId attId, int min, int max)  
	{
		this.attId = attId;
		minSkillTrain = min;
		maxSkillTrain = max;
	}
};

public class AttConfig
{
    public Attribute.AttributeId attId;
    public int val;

	public AttConfig( Attribute.AttributeId attId, int val) {		
		this.attId = attId;
	 	this.val = val;
	}
};

public class DialogConfig : ConditionalDataDef
{
	public string dialogId;

	public DialogConfig(string dialogId) 
	{	
		this.dialogId = dialogId;
	}
};


public class NpcDef : DataDef
{
    public string id;
    public string name;
    public int minLevel;
    public int maxLevel;
    public bool isUnique;
	public float autoLevelFactor;


	public string lootId;

    public List<TrainingConfig> listTrainingConfig = new List<TrainingConfig>();
    public List<DialogConfig> listDialogConfig = new List<DialogConfig>();
    public List<AttConfig> listAttConfig = new List<AttConfig>();
    /// <summary>
    /// Quest ids read by NpcDefMgr.markAutoQuests to set isAutoQuest on those quests.
    /// </summary>
    public List<string> listAutoQuest = new List<string>();


	public NpcDef(string id, string name) 
	{
        this.id = id;
		this.name = name;
	}
	
	public void addTrainingConfig( TrainingConfig trainingConfig )
	{
		listTrainingConfig.Add(trainingConfig);
	}
	
	public void addAttConfig( AttConfig attConfig )
	{
		listAttConfig.Add(attConfig);
	}

    public void addDialogConfig(DialogConfig dialogConfig)
    {
        listDialogConfig.Add(dialogConfig);
    }
    public void addAutoQuest(string questId)
    {
        listAutoQuest.Add(questId);
    }

    
    /// <summary>
    /// Returns the first dialog, in the order added, whose conditions are met. For example, with
    /// dialogs A and B both met, A wins. It returns null when none is met.
    /// </summary>
    public string getCurrentDialogId()
    {
        foreach(DialogConfig dialogConfig in listDialogConfig)
        {
            if(dialogConfig.isConditionsMet())
            {
                return dialogConfig.dialogId;
            }
        }
        return null;
    }
};
