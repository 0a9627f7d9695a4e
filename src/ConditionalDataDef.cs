/*
 * Adds an optional list of conditions to a definition and creates the list on the first
 * addCondition call. isConditionsMet is true when none were added, and otherwise needs every
 * condition to pass, stopping at the first one that fails.
 */
using System.Collections.Generic;

public class ConditionalDataDef : DataDef
{
	protected List<ConditionDef> listConditions;
	
	public ConditionalDataDef ()
	{
	}
	
	public void addCondition(ConditionDef condDef)
	{
		if(listConditions == null){
			listConditions = new List<ConditionDef>();
		}
		listConditions.Add(condDef);
	}
	
	public bool hasConditions()
	{
		if(listConditions == null)
		{
			return false;
		}
		return true;
	}
	
	public bool isConditionsMet()
	{
		if(listConditions == null)
		{
			return true;
		}
		else
		{
			foreach(ConditionDef def in listConditions)
			{
				if(!def.isMet()){
					return false;
						}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns null, not an empty list, when no condition was ever added.
	/// </summary>
	public List<ConditionDef> getConditions()
	{
		return listConditions;
	}
}
