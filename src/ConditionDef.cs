/*
 * A serializable condition of one type with string and integer parameters, checked against live
 * player, quest, faction and scene state. isMet runs the type-specific test and inverts it when
 * testValue is false. ToString builds progress text for gather, kill and location goals, and a
 * type_data key for the others.
 */
using UnityEngine;
using System;
using System.Text;

[System.Serializable]
public class ConditionDef : DataDef
{	
	public enum ConditionType
	{
		GATHER,
		KILL,
		DIALOG,
		FLAG,
		QUEST_STARTED,
		QUEST_STEP_ACTIVE,
		QUEST_STEP_COMPLETE,
		QUEST_ENDED,
		QUEST_COMPLETED,
		QUEST_STEP_ACTIVE_OR_COMPLETE,
		LOOT,
		SWITCH,
		LOCATION,
		RANDOM,
		CUSTOM,
		MIN_REPUTATION,
		MAX_REPUTATION,
		MIN_ATT_VALUE,
		MAX_ATT_VALUE,
		WORLD_AREA,
		
		LAST
	}
		
	public ConditionDef.ConditionType type;
	/// <summary>
	/// For quest step types sData is the quest id and sData2 the step name. nData is a required
	/// count or threshold.
	/// </summary>
	public string sData;
	public string sData2;
	public int nData;
	public bool testValue = true;
	
	protected string sTemp;
	protected QuestInstance qiTemp;
	protected QuestStep stepTemp;
	
	public ConditionDef (ConditionDef.ConditionType type, string sData, string sData2, int nData)
	{
		this.type = type;
		this.sData = sData;
		this.sData2 = sData2;
		this.nData = nData;
	}
	
	public static ConditionDef.ConditionType convertConditionType(string s)
	{
		// Names are compared exactly and LAST is included, so any unmatched string falls back to
		// GATHER.
		for(ConditionDef.ConditionType i = ConditionDef.ConditionType.GATHER; i <= ConditionDef.ConditionType.LAST; i++)
		{
			if(s == i.ToString())
			{
				return i;
			}
		}
		return ConditionDef.ConditionType.GATHER;
	}
	
	public void setTestValue(bool b)
	{
		testValue = b;
	}
	
	public override string ToString ()
	{
		System.Text.StringBuilder msg = new System.Text.StringBuilder();
		
		if(type == ConditionType.GATHER)
		{
			msg.Append("Collect " + nData + " " + ItemDefMgr.getItemDef(sData).name);
			// Progress is capped at the goal: holding 3 of 5 reads "(3/5)", and holding 8 reads
			// "(5/5)".
			msg.Append(" (" + Mathf.Min(PlayerInterface.instance.currentActor.inventory.getTotalQuantity(sData),nData) + "/" + nData + ")");

			return msg.ToString();
		}
		else if(type == ConditionType.KILL)
		{
			msg.Append("Slay " + NpcDefMgr.getNpcDef(sData).name);
			int count = PlayerDataMgr.instance.achievementMgr.getAchievementQuantity(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.KILL,this.sData));
			// Negative kill counts are shown as 0.
			if(count < 0)
			{count = 0;}
			msg.Append(" (" + Mathf.Min(count,nData) + "/" + nData + ")");
			return msg.ToString();
		}
		else if(type == ConditionType.DIALOG)
		{
			return  this.type + "_" + sData;
		}
		else if(type == ConditionType.LOCATION)
		{
			msg.Append("Find Location: " + LocationDefMgr.getLocationDef(sData).getText());
			string str = string.Empty;
			if(PlayerDataMgr.instance.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOCATION,this.sData)))
			{
				str = " (Complete)";
			}
			msg.Append(str);
			return msg.ToString();
		}
		else
		{
			return this.type + "_" + sData + "_" + nData;
		}
	}
	
	/// <summary>
	/// With testValue false the condition passes exactly when the underlying test fails.
	/// </summary>
	public bool isMet()
	{
		if(testValue)
		{
			return isMetInternal();
		}
		else
		{
			return !isMetInternal();
		}
	}
	
	protected bool isMetInternal()
	{
		if(type == ConditionType.GATHER)
		{
			if(PlayerInterface.instance.currentActor.inventory.findItembyId(sData) == null)
			{
				return false;
			}
			
			// An nData of 0 or 1 needs only that the item is present; larger values compare
			// against the total quantity across stacks.
			if(nData > 1)//Items w/0 a quantity move as a stack so quantity will show in inventory
			{
				int quantity = PlayerInterface.instance.currentActor.inventory.getTotalQuantity(sData);
				if(quantity >= nData)
				{
					return true;
				}
				return false;
			}
			else
			{
				return true;
			}
		}
		else if(type == ConditionType.KILL)
		{
			return PlayerDataMgr.instance.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.KILL,this.sData),nData);
		}
		else if(type == ConditionType.DIALOG)
		{
			return PlayerDataMgr.instance.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.DIALOG,this.sData));
			
		}
		else if(type == ConditionType.FLAG)
		{
			return PlayerDataMgr.instance.achievementMgr.verifyAchievement(sData);
		}
		else if(type == ConditionType.QUEST_STARTED)
		{
			return PlayerDataMgr.instance.questMgr.isStarted(sData);
		}
		else if(type == ConditionType.QUEST_STEP_ACTIVE)
		{
			// Passes only while the quest's current step is the one named in sData2.
			if(PlayerDataMgr.instance.questMgr.isStarted(sData))
			{
				stepTemp = PlayerDataMgr.instance.questMgr.getQuestInstance(sData).getCurrentStep();
				
				if(stepTemp != null && stepTemp.stepName == sData2)
				{
					return true;
				}
			}
			return false;
		}
		else if(type == ConditionType.QUEST_STEP_COMPLETE)
		{
			// A step counts as complete when it appears in the quest's active step list but is no
			// longer the current step.
			if(PlayerDataMgr.instance.questMgr.isStarted(sData) && PlayerDataMgr.instance.questMgr.getQuestInstance(sData).getListActiveQuestSteps().Contains(sData2))
			{
				stepTemp = PlayerDataMgr.instance.questMgr.getQuestInstance(sData).getCurrentStep();				
				if(stepTemp != null && stepTemp.stepName != sData2)
				{
					return true;
				}
			}
			
			return false;
		}
		else if(type == ConditionType.QUEST_ENDED)
		{
			Debug.Log("condition test is quest ended: " + sData);
			return PlayerDataMgr.instance.questMgr.isEnded(sData);
		}
		else if(type == ConditionType.QUEST_COMPLETED)
		{
			return PlayerDataMgr.instance.questMgr.isComplete(sData);
		}
		else if(type == ConditionType.QUEST_STEP_ACTIVE_OR_COMPLETE)
		{
			if(PlayerDataMgr.instance.questMgr.isStarted(sData) && PlayerDataMgr.instance.questMgr.getQuestInstance(sData).getListActiveQuestSteps().Contains(sData2))
			{
				return true;
			}
			return false;
		}
		else if(type == ConditionType.LOCATION)
		{
			return PlayerDataMgr.instance.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOCATION,this.sData));
		}
		else if(type == ConditionType.LOOT)
		{
			return PlayerDataMgr.instance.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOOT,this.sData));
		}
		else if(type == ConditionType.SWITCH)
		{
			return PlayerDataMgr.instance.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.SWITCH,this.sData));
		}
		else if(type == ConditionType.MIN_REPUTATION)
		{
			// With no NPC in the current dialog the condition passes; otherwise the player's
			// rating with the NPC's primary faction must be at least nData, inclusive.
			if(CutSceneDialog.instance.currentNpc != null)
			{
				if(FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER,CutSceneDialog.instance.currentNpc.primaryFaction) >= nData)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return true;
			}
		}
		else if(type == ConditionType.MAX_REPUTATION)
		{
			if(CutSceneDialog.instance.currentNpc != null)
			{
				if(FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER,CutSceneDialog.instance.currentNpc.primaryFaction) <= nData)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return true;
			}
		}
		else if(type == ConditionType.MIN_ATT_VALUE)
		{
			// The attribute value is truncated to an int before the comparison, so 9.9 fails a
			// minimum of 10.
			if(PlayerInterface.instance.currentActor.attMgr.getAttributeValueInt(Attribute.convertAttributeId(sData)) >= nData)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else if(type == ConditionType.MAX_ATT_VALUE)
		{
			if(PlayerInterface.instance.currentActor.attMgr.getAttributeValueInt(Attribute.convertAttributeId(sData)) <= nData)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else if(type == ConditionType.WORLD_AREA)
		{
			// The object is found by name, and the player's position must lie inside its
			// collider's axis-aligned bounds; a missing object fails.
			GameObject go = GameObject.Find(sData);
			
			if(go != null)
			{
				if(go.GetComponent<Collider>().bounds.Contains(PlayerInterface.instance.currentActor.myTransform.position))
				{
					return true;
				}
			}			
			return false;
		}
		else
		{
			// RANDOM, CUSTOM and LAST reach this branch, so isMet gives false for them, or true
			// when testValue is false.
			return false;
		}
	}
}
