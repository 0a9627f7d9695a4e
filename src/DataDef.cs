/*
 * This is the base for loadable definitions; both loaders do nothing unless a subclass overrides
 * them.
 */
using System;
using System.Xml;

[System.Serializable]
public class DataDef
{
	public DataDef ()
	{
	}
	
	public virtual void loadFromXML(XmlTextReader xml)
	{
	}
	
	public virtual void loadFromCSV(string line)
	{
	}
}
