/*
 * QuestStepMarker pairs a scene name with an object name to point at in that scene. QuestStep
 * holds a step's name, an optional next step name, goal text, journal text per language, markers
 * and an auto-advance flag. Its conditions come from ConditionalDataDef. The kill and item checks
 * scan those conditions. Goal text is built from them when none was set.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestStepMarker {
    public string sceneName;
    public string objName;

    public QuestStepMarker(string sceneName, string objName)
    {
        this.sceneName = sceneName;
        this.objName = objName;
    }

};

public class QuestStep : ConditionalDataDef
{
	public string stepName;
	public string nextStepName;
    protected string goalText;
	public Dictionary<string, string> dictJournalText = new Dictionary<string, string>();
    protected List<QuestStepMarker> listMarkers = new List<QuestStepMarker>();
	protected bool enableAutoAdvance = true;

	public QuestStep( string stepName )  
	{		
		this.stepName = stepName;
	}
	
	public void addQuestStepMarker( QuestStepMarker marker )  
	{
		listMarkers.Add(marker);
	}

    public GameObject getMarkerObject(string currentScene)
    {
        foreach (QuestStepMarker marker in listMarkers)
        {
            // A marker with no scene name matches any scene. The first marker whose object
            // GameObject.Find locates wins. For example, if marker A's object is missing and
            // marker B's is found, B is returned.
            if (marker.sceneName == currentScene || marker.sceneName == null)
            {
                GameObject go = GameObject.Find(marker.objName);
                if (go != null)
                {
                    return go;
                }
            }
        }
        return null;
    }
	
	public bool isAutoAdvance()
	{
		// A step with no conditions never auto-advances, even when enableAutoAdvance is true.
		if ( hasConditions() )
		{
			return enableAutoAdvance;
		}
		return false;
	}


    public bool hasKillCondition(string npcId)
    {
        if (!hasConditions())
        {
            return false;
        }

        foreach (ConditionDef condDef in listConditions)
        {
            // True if any KILL condition names this npc id in sData.
            if (condDef.type == ConditionDef.ConditionType.KILL && condDef.sData == npcId)
            {
                return true;
            }
        }

        return false;
    }

    public bool hasItemCondition(string itemId)
    {
        if (!hasConditions())
        {
            return false;
        }

        foreach (ConditionDef condDef in listConditions)
        {
            // True if any GATHER condition names this item id in sData, whatever its count or test
            // value.
            if (condDef.type == ConditionDef.ConditionType.GATHER && condDef.sData == itemId)
            {
                return true;
            }
        }

        return false;
    }

	public void setAutoAdvance(bool b)
	{
		enableAutoAdvance = b;
	}

    public void setGoalText(string s)
    {
        goalText = s;
    }

    public string getGoalText()
    {
        if (goalText == null)
        {
            // Auto-create it
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // The generated text is one line per condition from ConditionDef.ToString, and an
            // empty string when there are no conditions. It is not passed through LanguageMgr.
            if (hasConditions())
            {
                foreach (ConditionDef condDef in listConditions)
                {
                    builder.AppendLine(condDef.ToString());
                }
            }


            return builder.ToString();
        }
        else
        {
            // A set goal text goes through LanguageMgr.getString before it is returned.
            return LanguageMgr.getString(goalText);
        }
    }

    public bool hasJournalText()
    {
        if (getJournalText() != null)
        {
            return true;
        }

        return false;
    }
    public void setJournalText(string txt)
    {
        setJournalText(LanguageMgr.ENGLISH, txt);
    }

    public void setJournalText(string language, string txt)
    {
        // Throws if journal text for this language was already set.
        dictJournalText.Add(language, txt);
    }

    public string getJournalText()
    {
        return LanguageMgr.getString(getJournalText(LanguageMgr.currentLanguage));
    }

    /// <summary>
    /// Tries the requested language, then English, then returns null.
    /// </summary>
    public string getJournalText(string lang)
    {
        if (dictJournalText.ContainsKey(lang))
        {
            return dictJournalText[lang];
        }
        else if (dictJournalText.ContainsKey(LanguageMgr.ENGLISH))
        {
            return dictJournalText[LanguageMgr.ENGLISH];
        }

        return null;
    }

};
