using UnityEngine;
using System.Collections;

/// <summary>
/// Typed property table held by DataMgr. FileWriteStream.writePropertyTable writes each value with
/// one of the TYPE_* codes and FileReadStream.readPropertyTable reads it back by that code.
/// There is no bool code, so bools are kept as ints (1 or 0).
/// </summary>
public class DataTable
{
	public const byte TYPE_DATA_STRING_NULL = 0;
	public const byte TYPE_STRING = 1;
	public const byte TYPE_INT = 2;
	public const byte TYPE_FLOAT = 3;
	public const byte TYPE_VECTOR3 = 4;
	public const byte TYPE_VECTOR2 = 5;
	public const byte TYPE_DATA_STRING_LIST = 6;
	public const byte TYPE_BYTE_ARRAY = 7;

	// persistent tables survive DataMgr.clearNonPersistentData
	public bool persistent;

	protected Hashtable ht;

	public DataTable()
	{
		ht = new Hashtable();
		persistent = false;
	}

	public DataTable(Hashtable ht, bool persistent)
	{
		if (ht == null)
		{
			ht = new Hashtable();
		}
		this.ht = ht;
		this.persistent = persistent;
	}

	public Hashtable getHashtable()
	{
		return ht;
	}

	// int

	public int getInt(string key)
	{
		return getInt(key, 0);
	}

	public int getInt(string key, int defaultValue)
	{
		object o = ht[key];
		if (o is int)
		{
			return (int)o;
		}
		else if (o is float)
		{
			return (int)(float)o;
		}
		return defaultValue;
	}

	public void setInt(string key, int val)
	{
		ht[key] = val;
	}

	// float

	public float getFloat(string key)
	{
		return getFloat(key, 0);
	}

	public float getFloat(string key, float defaultValue)
	{
		object o = ht[key];
		if (o is float)
		{
			return (float)o;
		}
		else if (o is int)
		{
			return (int)o;
		}
		return defaultValue;
	}

	public void setFloat(string key, float val)
	{
		ht[key] = val;
	}

	// bool, stored as an int

	public bool getBool(string key, bool defaultValue)
	{
		object o = ht[key];
		if (o is int)
		{
			return (int)o != 0;
		}
		return defaultValue;
	}

	public void setBool(string key, bool val)
	{
		ht[key] = val ? 1 : 0;
	}

	// string

	public string getString(string key)
	{
		return getString(key, null);
	}

	public string getString(string key, string defaultValue)
	{
		if (!ht.ContainsKey(key))
		{
			return defaultValue;
		}
		// a stored null (TYPE_DATA_STRING_NULL) reads back as null
		return ht[key] as string;
	}

	public void setString(string key, string val)
	{
		ht[key] = val;
	}

	// vectors

	public Vector3 getVector3(string key)
	{
		object o = ht[key];
		if (o is Vector3)
		{
			return (Vector3)o;
		}
		return Vector3.zero;
	}

	public void setVector3(string key, Vector3 val)
	{
		ht[key] = val;
	}

	public Vector2 getVector2(string key)
	{
		object o = ht[key];
		if (o is Vector2)
		{
			return (Vector2)o;
		}
		return Vector2.zero;
	}

	public void setVector2(string key, Vector2 val)
	{
		ht[key] = val;
	}

	// lists and bytes

	public DataStringList getDataStringList(string key)
	{
		return ht[key] as DataStringList;
	}

	public void setDataStringList(string key, DataStringList list)
	{
		ht[key] = list;
	}

	public byte[] getByteArray(string key)
	{
		return ht[key] as byte[];
	}

	public void setByteArray(string key, byte[] bytes)
	{
		ht[key] = bytes;
	}
}
