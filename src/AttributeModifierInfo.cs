using UnityEngine;
using System;

/// <summary>
/// Running total passed through each modifier while an attribute value is computed.
/// </summary>
public class AttributeModifierInfo
{
	public Attribute.AttributeId attId;
	public float modValue;
	public bool isZero;
	
	public AttributeModifierInfo()
	{
	}
	
	/// <summary>
	/// Once zero is applied, later modifiers are ignored, so order matters: 10, then 0, then +5
	/// gives 0.
	/// </summary>
	public void applyMod(float modValueApply)
	{
		// this method can only return zero if the attribute modifier flag is explicitly set to zero	
		if(isZero)
		{
			return;
		}
		
		// if a modifier value of zero is applied, we know to cap the value off at zero, and prevent negatives
		if(modValueApply == 0)
		{
			isZero = true;
			modValue = 0;
		}
		else
		{
			modValue += modValueApply;
		}
	}
}
