/*
 * A component that holds one actor's attributes by id and a shared list of modifiers, which every
 * value read passes through. setAttribute creates an attribute on first use, and the value getters
 * return a neutral default for an id that was never set. saveData and loadData write and read only
 * the base values, plus the unspent point count, as numbered DataTable keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AttributeMgr : MonoBehaviour
{
	public static string PROP_ATTRIBUTE_COUNT = "AttributeCount";
	public static string PROP_ATTRIBUTE_POINTS_TO_SPEND = "AttributePointsToSpend";
	
	/// <summary>
	/// This is the reusable out target for dictionary lookups; it is overwritten on every read.
	/// </summary>
	protected Attribute scratchAtt;
	protected string attMgrId;
	public int attributePointsToSpend;
	protected Dictionary<Attribute.AttributeId,Attribute> atts = new Dictionary<Attribute.AttributeId,Attribute>();
	
	protected List<AttributeModifier> modifiers = new List<AttributeModifier>();
	
	void Awake()
	{
	}
	
	void Start()
	{
	}

	public void setId(string s)
	{
		attMgrId = s;
	}
	
	/// <summary>
	/// A missing attribute is created with the value, and an existing one only has its base
	/// replaced, so modifiers and other state are untouched.
	/// </summary>
	public void setAttribute(Attribute.AttributeId attId, float baseVal)
	{
		Attribute attTmp = null;
		
		attTmp = getAttribute(attId);
		
		if(attTmp == null)
		{
			attTmp = new Attribute(attId,baseVal);
			atts[attId] = attTmp;
		}

		attTmp.setBase(baseVal);
	}
	
	public Attribute getAttribute(Attribute.AttributeId attId)
	{
		return getAttribute(attId,false);
	}
	
	/// <summary>
	/// With create set, a missing id is added with base 0 through setAttribute and then returned.
	/// </summary>
	public Attribute getAttribute(Attribute.AttributeId attId,bool create)
	{		
		scratchAtt = null;
		
		if(atts.TryGetValue(attId,out scratchAtt))
		{
			return scratchAtt;
		}
		else if(create)
		{
			setAttribute(attId,0);
			return atts[attId];
		}
		
		return null;
	}
	
	public float getAttributeValue(Attribute.AttributeId attId)
	{
		scratchAtt = null;
		if(atts.TryGetValue(attId,out scratchAtt))
		{
			return scratchAtt.getValue(modifiers);
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Turns a percentage bonus into a multiplier: a value of 25 gives (25 + 100) * 0.01 = 1.25. A
	/// missing attribute gives 1, which means no change.
	/// </summary>
	public float getAttributeValueAsPercentFactor(Attribute.AttributeId attId)
	{
		scratchAtt = null;
		if(atts.TryGetValue(attId,out scratchAtt))
		{
			float v = scratchAtt.getValue(modifiers);
			v = v+100f;
			v *= 0.01f;
			return  v;
		}
		else
		{
			return 1;
		}
	}
	
	/// <summary>
	/// A value of 25 gives 0.25, and a missing attribute gives 0.
	/// </summary>
	public float getAttributeValueAsPercent(Attribute.AttributeId attId)
	{
		scratchAtt = null;
		if(atts.TryGetValue(attId,out scratchAtt))
		{
			float v = scratchAtt.getValue(modifiers);
			v *= 0.01f;
			return  v;
		}
		else
		{
			return 0f;
		}
	}
	
	public int getAttributeValueInt(Attribute.AttributeId attId)
	{
		scratchAtt = null;
		if(atts.TryGetValue(attId,out scratchAtt))
		{
			return (int)scratchAtt.getValue(modifiers);
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// The offset is subtracted after truncation: 7.9 with offset 5 gives 7 - 5 = 2. A missing
	/// attribute gives 0, not -offset.
	/// </summary>
	public int getAttributeValueIntFromOffset(Attribute.AttributeId attId, int offset)
	{
		scratchAtt = null;
		if(atts.TryGetValue(attId,out scratchAtt))
		{
			return ((int)scratchAtt.getValue(modifiers)) -offset;
		}
		else
		{
			return 0;
		}
	}	
	
	/// <summary>
	/// Adding the same modifier twice is ignored, so it is applied only once per read.
	/// </summary>
	public void addModifier(AttributeModifier attMod)
	{
		if(!modifiers.Contains(attMod))
		{
			modifiers.Add(attMod);
		}
	}
	
	public void removeModifier(AttributeModifier attMod)
	{
		modifiers.Remove(attMod);
	}
	
	protected string getDataId(int index, string suffix)
	{
		return "Att." + index + "." + suffix;
	}

	/// <summary>
	/// Keys take the form "Att.0.id" and "Att.0.val", with the index following dictionary
	/// enumeration order. Modifiers are not saved.
	/// </summary>
	public void saveData(DataTable dt)
	{
		
		dt.setInt(PROP_ATTRIBUTE_POINTS_TO_SPEND,attributePointsToSpend);
		
		int count = 0;
		foreach(KeyValuePair<Attribute.AttributeId,Attribute> entry in atts)
		{
			float baseValue = entry.Value.getBaseValue();
			
			dt.setInt(getDataId(count,"id"),(int)entry.Key);
			dt.setFloat(getDataId(count,"val"),baseValue);
			count++;
		}
		
		dt.setInt(PROP_ATTRIBUTE_COUNT,count);
	}
	
	/// <summary>
	/// Missing keys load as 0 entries, and an attribute that is already set but absent from the
	/// data keeps its current value.
	/// </summary>
	public void loadData(DataTable dt)
	{
		attributePointsToSpend = dt.getInt(PROP_ATTRIBUTE_POINTS_TO_SPEND);
		
		int attCount = dt.getInt(PROP_ATTRIBUTE_COUNT,0);
		for(int i=0; i<attCount; i++)
		{
			Attribute.AttributeId attId = (Attribute.AttributeId)dt.getInt(getDataId(i,"id"),0);
			float baseVal = dt.getFloat(getDataId(i,"val"),0);
			setAttribute(attId,baseVal);
		}
	}
}
