/// <summary>
/// Pairs an attribute id with an amount and formats it for display: STRENGTH with 5.7 reads
/// "Strength +5", and a percentage attribute gets a trailing "%". Zero or negative amounts get no
/// plus sign.
/// </summary>
public class AttEffect
{
	public Attribute.AttributeId attId;
	public float amount;
	
	public AttEffect(Attribute.AttributeId attId, float amount)
	{
		this.attId = attId;
		this.amount = amount;
	}
	
	public override string ToString ()
	{
		string desc = "";
		
		if(amount > 0)
		{
			desc += Attribute.attInfo[attId].name + " +" + (int)amount;
		}
		else
		{
			desc += Attribute.attInfo[attId].name + " " + (int)amount;
		}
		
		if(Attribute.attInfo[attId].isPercentage)
		{
			desc += "%";
		}
		
		return desc;
	}
}
