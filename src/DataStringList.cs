using System.Collections.Generic;

/// <summary>
/// List of strings stored in a DataTable (TYPE_DATA_STRING_LIST): an int count, then the strings.
/// </summary>
public class DataStringList : List<string>
{
	public DataStringList()
	{
	}
}
