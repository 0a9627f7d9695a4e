using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

// A quest: its steps in order, the dialog texts for start, progress and end, and the rewards.
// Read from the quest data files, one element per quest:
//   <quest id="Q1" name="..." xp="20" gold="50" faction="5" chainQuestId="Q2" itemOnAccept="Torch"
//          recipeId="..." autoComplete="true" listItems="Bread,Bread">
//     <textStart lang="en">...</textStart>   (also textProgress, textEnd; lang is optional)
//     <step stepName="Start" nextStepName="..." goalText="..." autoAdvance="true">
//       <journalText lang="en">...</journalText>
//       <marker sceneName="..." objName="..."/>
//       <condition type="KILL" sData="Rat" sData2="" nData="3" testValue="true"/>
//     </step>
//   </quest>
// A step without nextStepName is followed by the next step in the file. (QuestDef.cs holds
// QuestStep and QuestStepMarker, hence the file name, as with FileMgr.2.cs.)
public class QuestDef : DataDef
{
	public string id;
	public string name;
	public List<QuestStep> listSteps = new List<QuestStep>();

	public int xp;
	public int gold;
	public int faction;
	public List<string> listItems = new List<string>();

	public string chainQuestId;
	public string itemOnAccept;
	public string recipeId;
	public bool autoComplete = true;
	public bool isAutoQuest;

	protected Dictionary<string, string> dictTextStart = new Dictionary<string, string>();
	protected Dictionary<string, string> dictTextProgress = new Dictionary<string, string>();
	protected Dictionary<string, string> dictTextEnd = new Dictionary<string, string>();

	public QuestDef()
	{
	}

	public QuestDef(string id, string name)
	{
		this.id = id;
		this.name = name;
	}

	//--------- Steps ---------

	public void addStep(QuestStep step)
	{
		listSteps.Add(step);
	}

	public QuestStep getStep(string stepName)
	{
		foreach (QuestStep step in listSteps) {
			if (step.stepName == stepName) {
				return step;
			}
		}
		return null;
	}

	/// <summary>
	/// Position of the step in the quest, or -1 for an unknown name.
	/// </summary>
	public int getStepIndex(string stepName)
	{
		for (int i = 0; i < listSteps.Count; i++) {
			if (listSteps[i].stepName == stepName) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The step's own nextStepName when set, else the following step; null after the last step.
	/// </summary>
	public string getNextStepName(QuestStep step)
	{
		if (step == null) {
			return null;
		}
		if (Util.isValid(step.nextStepName)) {
			return step.nextStepName;
		}
		int index = getStepIndex(step.stepName);
		if (index >= 0 && index + 1 < listSteps.Count) {
			return listSteps[index + 1].stepName;
		}
		return null;
	}

	/// <summary>
	/// Item ids the quest's GATHER conditions ask for, one entry per unit, so an auto quest can
	/// consume them on completion.
	/// </summary>
	public List<string> getGatheredItemList()
	{
		List<string> result = new List<string>();
		foreach (QuestStep step in listSteps) {
			List<ConditionDef> conditions = step.getConditions();
			if (conditions == null) {
				continue;
			}
			foreach (ConditionDef condDef in conditions) {
				if (condDef.type == ConditionDef.ConditionType.GATHER && condDef.testValue && Util.isValid(condDef.sData)) {
					int count = Mathf.Max(1, condDef.nData);
					for (int i = 0; i < count; i++) {
						result.Add(condDef.sData);
					}
				}
			}
		}
		return result;
	}

	//--------- Texts ---------

	public void setTextStart(string language, string txt)
	{
		dictTextStart[language] = txt;
	}

	public void setTextProgress(string language, string txt)
	{
		dictTextProgress[language] = txt;
	}

	public void setTextEnd(string language, string txt)
	{
		dictTextEnd[language] = txt;
	}

	public string getTextStart()
	{
		return getText(dictTextStart);
	}

	public string getTextProgress()
	{
		return getText(dictTextProgress);
	}

	public string getTextEnd()
	{
		return getText(dictTextEnd);
	}

	/// <summary>
	/// Current language, else English, else empty (callers split the result into lines).
	/// </summary>
	protected string getText(Dictionary<string, string> dict)
	{
		string txt = null;
		if (!dict.TryGetValue(LanguageMgr.currentLanguage, out txt)) {
			dict.TryGetValue(LanguageMgr.ENGLISH, out txt);
		}
		if (txt == null) {
			return string.Empty;
		}
		return LanguageMgr.getString(txt);
	}

	//--------- Loading ---------

	public override void loadFromXML(XmlTextReader xml)
	{
		xml.MoveToElement();
		XmlReader sub = xml.ReadSubtree();
		XElement elem = XElement.Load(sub);
		sub.Close();

		id = readString(elem, "id");
		name = readString(elem, "name");
		xp = readInt(elem, "xp", 0);
		gold = readInt(elem, "gold", 0);
		faction = readInt(elem, "faction", 0);
		chainQuestId = readString(elem, "chainQuestId");
		itemOnAccept = readString(elem, "itemOnAccept");
		recipeId = readString(elem, "recipeId");
		autoComplete = readBool(elem, "autoComplete", true);
		isAutoQuest = readBool(elem, "isAutoQuest", false);
		listItems = readList(readString(elem, "listItems"));

		foreach (XElement child in elem.Elements()) {
			string elemName = child.Name.LocalName;
			if (elemName == "textStart") {
				setTextStart(readLanguage(child), child.Value.Trim());
			}
			else if (elemName == "textProgress") {
				setTextProgress(readLanguage(child), child.Value.Trim());
			}
			else if (elemName == "textEnd") {
				setTextEnd(readLanguage(child), child.Value.Trim());
			}
			else if (elemName == "step" || elemName == "listSteps") {
				addStep(readStep(child));
			}
		}
	}

	protected QuestStep readStep(XElement elem)
	{
		QuestStep step = new QuestStep(readString(elem, "stepName"));
		step.nextStepName = readString(elem, "nextStepName");
		string goal = readString(elem, "goalText");
		if (Util.isValid(goal)) {
			step.setGoalText(goal);
		}
		step.setAutoAdvance(readBool(elem, "autoAdvance", true));

		foreach (XElement child in elem.Elements()) {
			string elemName = child.Name.LocalName;
			if (elemName == "journalText") {
				step.setJournalText(readLanguage(child), child.Value.Trim());
			}
			else if (elemName == "marker") {
				step.addQuestStepMarker(new QuestStepMarker(readString(child, "sceneName"), readString(child, "objName")));
			}
			else if (elemName == "condition") {
				ConditionDef condDef = new ConditionDef(
					ConditionDef.convertConditionType(readString(child, "type")),
					readString(child, "sData"),
					readString(child, "sData2"),
					readInt(child, "nData", 0));
				condDef.setTestValue(readBool(child, "testValue", true));
				step.addCondition(condDef);
			}
		}
		return step;
	}

	protected static string readString(XElement elem, string attName)
	{
		XAttribute att = elem.Attribute(attName);
		if (att == null) {
			return null;
		}
		return att.Value;
	}

	protected static string readLanguage(XElement elem)
	{
		string lang = readString(elem, "lang");
		if (!Util.isValid(lang)) {
			lang = LanguageMgr.ENGLISH;
		}
		return lang;
	}

	protected static int readInt(XElement elem, string attName, int defaultValue)
	{
		int value;
		if (int.TryParse(readString(elem, attName), out value)) {
			return value;
		}
		return defaultValue;
	}

	protected static bool readBool(XElement elem, string attName, bool defaultValue)
	{
		bool value;
		if (bool.TryParse(readString(elem, attName), out value)) {
			return value;
		}
		return defaultValue;
	}

	protected static List<string> readList(string s)
	{
		List<string> list = new List<string>();
		if (!Util.isValid(s)) {
			return list;
		}
		foreach (string part in s.Split(',')) {
			if (part.Trim().Length > 0) {
				list.Add(part.Trim());
			}
		}
		return list;
	}
}
