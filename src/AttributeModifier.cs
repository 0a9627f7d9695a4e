/// <summary>
/// Anything that changes attribute values on read (passive talents, equipped items, timed effects).
/// AttributeMgr runs every registered modifier over the value each time it is read.
/// </summary>
public interface AttributeModifier
{
	void modifyValue(AttributeModifierInfo modInfo);
}
