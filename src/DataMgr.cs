/*
 * Keeps a set of named DataTable objects keyed by id and moves them to and from a binary stream.
 * loadFromStream and saveToStream share one layout: an entry count, then for each table its id
 * string, its persistent flag and its property table as written by
 * FileWriteStream.writePropertyTable. getDataTable fetches a table and can create it on demand.
 * clearNonPersistentData drops every table whose persistent flag is false and keeps the rest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DataMgr 
{
	public Dictionary<string, DataTable> htDataTable = new Dictionary<string, DataTable>();
		
// public methods

	public DataMgr()
	{
	}
	
	/// <summary>
	/// Assigning through the indexer replaces a table whose id is already loaded. Tables not named
	/// in the stream stay as they are.
	/// </summary>
	public void loadFromStream( FileReadStream stm )
	{
		int e;
		int count = stm.readInt();
		for ( e=0; e<count; e++ )
		{
			string tableid = stm.readString();
			bool persistent = stm.readBool();
			Hashtable ht = stm.readPropertyTable();
			
			htDataTable[tableid] = new DataTable( ht, persistent );
		}
	}

	public void saveToStream( FileWriteStream stm )
	{
		int count = htDataTable.Count;
		stm.writeInt( count );
		
		
		// Tables are written in dictionary enumeration order, so their order in the file is not
		// fixed; loading reads by id and does not depend on it.
		IDictionaryEnumerator en = (IDictionaryEnumerator)htDataTable.GetEnumerator();
		while ( en.MoveNext() )
	    {
	      string tableid = (string)en.Key;
	      DataTable datatable = (DataTable)en.Value;
	      
	      stm.writeString( tableid );
	      stm.writeBool( datatable.persistent );
	      stm.writePropertyTable(  datatable.getHashtable() );
	      
	    }			
	}	
	

	public DataTable getDataTable( string tableId )
	{
		return getDataTable( tableId, false );
	}

	/// <summary>
	/// With create false, a missing id returns null. With create true, a new empty table is added
	/// under that id and returned.
	/// </summary>
	public DataTable getDataTable( string tableId, bool create )
	{
		DataTable datatable = null;
		
		if ( htDataTable.TryGetValue( tableId, out datatable ) == false )
		{
			
			if ( create )
				datatable = createDataTable( tableId );
		}
			
		return datatable;
	}

	/// <summary>
	/// Dictionary.Add throws if the id already exists, so a new id must be checked first or created
	/// through getDataTable with create true.
	/// </summary>
	public DataTable createDataTable( string tableId )
	{
		DataTable datatable = new DataTable();
		htDataTable.Add( tableId, datatable );
		return datatable;
	}

	public void removeDataTable( string tableId )
	{
		htDataTable.Remove( tableId );
	}

	public bool hasDataTable( string tableId )
	{		
		DataTable d = getDataTable( tableId );
		if ( d != null )
		{
			return true;
		}
		return false;
	}	
	
	public void clearAllData()
	{
		htDataTable.Clear();	
	}		
	
	public void clearNonPersistentData()
	{
		// Ids are gathered first because removing entries while enumerating a Dictionary would
		// invalidate the enumerator.
		List<string> deletelist = new List<string>();
		IDictionaryEnumerator en = ( IDictionaryEnumerator)htDataTable.GetEnumerator();
		while ( en.MoveNext() )
	    {
	      string tableid = (string)en.Key;
	      DataTable datatable = (DataTable)en.Value;
	      if ( datatable.persistent == false )
	      	deletelist.Add( tableid );
	    }			
		
		foreach ( string tableid in deletelist )
		{
			removeDataTable( tableid );	
		}
		deletelist.Clear();
	}
}
