/*
 * Provides binary read and write helpers over BinaryReader and BinaryWriter for save files and
 * data tables, plus FileMgrResult, the record FileMgr returns from its file lookups.
 * FileWriteStream and FileReadStream mirror each other: each write method has a read method that
 * expects the same fields in the same order, so a value must be read back with the partner of the
 * method that wrote it. Booleans are stored as 4-byte ints and quaternions as w, x, y, z. A
 * property table is stored as a count, then for each entry a key, one type tag byte and the
 * payload for that tag.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// FileMgr sets isValid when a read attempt has finished or when a listed file has a usable
/// description; stream stays null in listings.
/// </summary>
public class FileMgrResult
{
	public bool isValid = false;
	public string filename;
	public string desc;
	public DateTime timestamp;
	public FileReadStream stream;
	public Byte[] bytes;
}

public class FileReadStream
{
	public BinaryReader br;
	
	public FileReadStream( BinaryReader br )
	{
		this.br = br;
	}
	
	/// <summary>
	/// Returns the bytes left between the current position and the end of the stream; for example,
	/// 100 bytes of data with an int and a float already read leaves 92.
	/// </summary>
	public long getBytesRemaining()
	{
		return br.BaseStream.Length - br.BaseStream.Position;
	}
	
	public void close()
	{
		br.Close();
	}
	
	// primitives
	
	public byte readByte()
	{
		return br.ReadByte();
	}
	
	public byte[] readByteArray()
	{
		// The element count is stored as a float, to match writeByteArray, and is cast back to int
		// here.
		float count_f = readFloat();
		int count = (int)count_f;
		return br.ReadBytes(count);
	}
	
	public int readInt()
	{
		return br.ReadInt32();
	}
	
	public bool readBool()
	{
		// Any nonzero 4-byte value reads as true, while writeBool only ever writes 1 or 0.
		int b = br.ReadInt32();
		if ( b != 0 ) return true;
		return false;
	}
	
	public float readFloat()
	{
		return br.ReadSingle();
	}
	
	public string readString()
	{
		// Reads the length-prefixed form that BinaryWriter.Write(string) produces.
		return br.ReadString();
	}
	
	/// <summary>
	/// Expects an int count followed by that many strings. The three list readers share this layout
	/// and differ only in the list type they return.
	/// </summary>
	public ArrayList readStringList()
	{
		ArrayList list = new ArrayList();
		
		int i;
		int count = br.ReadInt32();
		for ( i=0; i<count; i++ )
		{
			string s = readString();
			list.Add( s );
		}
		return list;
	}
	
	public List<string> readGenericStringList()
	{
		List<string> list = new List<string>();
		
		int i;
		int count = br.ReadInt32();
		for ( i=0; i<count; i++ )
		{
			string s = readString();
			list.Add( s );
		}
		return list;
	}	
	
	public DataStringList readDataStringList()
	{
		DataStringList list = new DataStringList();
		
		int i;
		int count = br.ReadInt32();
		for ( i=0; i<count; i++ )
		{
			string s = readString();
			list.Add( s );
		}
		return list;
	}		
		
	public Hashtable readStringTable()
	{
		int count = readInt();
		int n;
		
		Hashtable ht = new Hashtable();
		for ( n=0; n<count; n++ )
		{
			string key = readString();
			string value = readString();
			ht[key] = value;			
		}
		return ht;
	}
	
	public Hashtable readPropertyTable()
	{
		int count = readInt();
		int n;
		
		Hashtable ht = new Hashtable();
		for ( n=0; n<count; n++ )
		{
			string key = readString();
			byte type = readByte();
			// The type byte decides how the payload is read. The null tag has no payload and
			// stores null under the key.
			if ( type == DataTable.TYPE_DATA_STRING_NULL )
			{
				ht[key] = null;
			}
			else if ( type == DataTable.TYPE_STRING )
			{
				string value = readString();
				ht[key] = value;
			}
			else if ( type == DataTable.TYPE_VECTOR3 )
			{
				Vector3 v = readVector3();
				ht[key] = v;
			}
			else if ( type == DataTable.TYPE_FLOAT )
			{
				float f = readFloat();
				ht[key] = f;
			}
			else if ( type == DataTable.TYPE_INT )
			{
				int i = readInt();
				ht[key] = i;
			}
			else if ( type == DataTable.TYPE_DATA_STRING_LIST )
			{
				DataStringList list = readDataStringList();
				ht[key] = list;
			}
			else if ( type == DataTable.TYPE_BYTE_ARRAY )
			{
				byte [] bytes = readByteArray();
				ht[key] = bytes;				
			}
			else if ( type == DataTable.TYPE_VECTOR2 )
			{
				Vector2 v2 = readVector2();
				ht[key] = v2;
			}				
			else
			{
				// An unrecognised tag is only logged, and no payload is read for it.
				Debug.Log("unknown type: " + type );
			}
		}
		return ht;
	}	
	
	/// <summary>
	/// Reads a position and then a rotation, the order writePositionAndRotation uses, and applies
	/// both to t in world space.
	/// </summary>
	public void readPositionAndRotation( Transform t )
	{
		Vector3 pos = new Vector3();
		pos = readVector3();
		t.position = pos;
		
		Quaternion rot = new Quaternion();
		rot = readQuaternion();
		t.rotation = rot;
		
	}
	
	public Vector2 readVector2()
	{
		Vector2 vecResult = new Vector2();
		vecResult.x = readFloat();
		vecResult.y = readFloat();
		return vecResult;
	}
	
	public Vector3 readVector3()
	{
		Vector3 vecResult = new Vector3();
		vecResult.x = readFloat();
		vecResult.y = readFloat();
		vecResult.z = readFloat();
		
		return vecResult;
	}
	
	/// <summary>
	/// Components arrive in w, x, y, z order, matching writeQuaternion.
	/// </summary>
	public Quaternion readQuaternion()
	{
		Quaternion vecResult = new Quaternion();
		vecResult.w = readFloat();
		vecResult.x = readFloat();
		vecResult.y = readFloat();
		vecResult.z = readFloat();
		return vecResult;
	}	
	
	/// <summary>
	/// Reads a count followed by that many elements; a count of zero gives an empty array.
	/// </summary>
	public Vector3[] readVector3Array()
	{
		int i;
		int count = readInt();
		Vector3[] v = new Vector3[count];
		
		for ( i=0; i<count; i++ )
		{
			v[i] = readVector3();
		}
		return v;		
	}
	
	public Vector2[] readVector2Array()
	{
		int i;
		int count = readInt();
		Vector2[] v2 = new Vector2[count];
		
		for ( i=0; i<count; i++ )
		{
			v2[i] = readVector2();
		}
		return v2;		
	}	
	
	public float[] readFloatArray()
	{
		int i;
		int count = readInt();
		float[] result = new float[count];
		
		for ( i=0; i<count; i++ )
		{
			result[i] = readFloat();
		}
		return result;		
	}	
	
	public int[] readIntArray()
	{
		int i;
		int count = readInt();
		int[] result = new int[count];
		
		for ( i=0; i<count; i++ )
		{
			result[i] = readInt();
		}
		return result;		
	}	
	
	public Color readRGB()
	{
		Color c = new Color();
		// Each channel byte is mapped to 0..1 by dividing by 255; for example, 127 gives about
		// 0.498. Alpha is not stored and is always set to 1.
		c.r = readByte() / 255.0f;
		c.g = readByte() / 255.0f;
		c.b = readByte() / 255.0f;
		c.a = 1.0f;
		return c;
	}
	
}

/// <summary>
/// Writes values through a BinaryWriter. ms is public so that FileMgr.saveStreamLocal can copy out
/// the bytes built in memory.
/// </summary>
public class FileWriteStream
{
	private BinaryWriter bw;
	public MemoryStream ms;

	public FileWriteStream( BinaryWriter bw, MemoryStream ms )
	{
		this.bw = bw;
		this.ms = ms;
	}		
	
	public FileWriteStream( BinaryWriter bw )
	{
		this.bw = bw;
		this.ms = null;
	}	
	
	public void close()
	{
		bw.Close();
	}
	
	public void writeByte( byte b )
	{
		bw.Write(b);
	}
	
	public void writeByteArray( byte[] buffer )
	{
		// For example, a 300-byte array writes 300.0f as 4 bytes, followed by the 300 bytes.
		int count = buffer.Length;
		float count_f = count;
		bw.Write( count_f );
		bw.Write( buffer );
	}	
	
	public void writeBool( bool b )
	{
		if ( b == true )
		{
			writeInt(1);
		}
		else
		{
			writeInt(0);
		}		
	}
	
	public void writeInt( int i )
	{
		bw.Write(i);
	}
	
	public void writeFloat( float f )
	{
		bw.Write(f);
	}

	public void writePositionAndRotation( Transform t )
	{	
		writeVector3( t.position );	
		writeQuaternion( t.rotation );
	}	
	
	/// <summary>
	/// Writes ten floats in this order: position, rotation as w, x, y, z, then local scale.
	/// </summary>
	public void writeTransform( Transform t )
	{	
		writeVector3( t.position );	
		writeQuaternion( t.rotation );
		writeVector3( t.localScale );
	}
	
	public void writeVector2( Vector2 v )
	{
		writeFloat( v.x );
		writeFloat( v.y );
	}
	
	public void writeVector3( Vector3 v )
	{
		writeFloat( v.x );
		writeFloat( v.y );
		writeFloat( v.z );
	}
	
	public void writeQuaternion( Quaternion q )
	{
		writeFloat( q.w );
		writeFloat( q.x );
		writeFloat( q.y );
		writeFloat( q.z );
	}	
	
	public void writeVector3Array( Vector3[] v )
	{
		writeInt( v.Length );
		
		int i;
		for ( i=0; i<v.Length; i++ )
		{
			writeVector3( v[i] );
		}
	}
	
	public void writeVector2Array( Vector2[] v )
	{
		writeInt( v.Length );
		
		int i;
		for ( i=0; i<v.Length; i++ )
		{
			writeVector2( v[i] );
		}
	}
	
	public void writeFloatArray( float[] f )
	{
		writeInt( f.Length );
		
		int i;
		for ( i=0; i<f.Length; i++ )
		{
			writeFloat( f[i] );
		}
	}
	
	public void writeIntArray( int[] n )
	{
		writeInt( n.Length );
		
		int i;
		for ( i=0; i<n.Length; i++ )
		{
			writeInt( n[i] );
		}
	}
	
	/// <summary>
	/// Each channel is scaled by 255 and truncated, so 0.5 gives 127. Alpha is not written.
	/// </summary>
	public void writeRGB( Color c )
	{
		writeByte( (byte)(c.r * 255) );
		writeByte( (byte)(c.g * 255) );
		writeByte( (byte)(c.b * 255) );
	}
		
	public void writeString( string s )
	{
		// Null is written as an empty string, so it reads back as "" rather than null.
		if ( s != null )
			bw.Write( s );
		else
			bw.Write( String.Empty );
	}
	
	public void writeStringList( ArrayList list )
	{
		int count = list.Count;
		writeInt( count );
		foreach ( string s in list )
		{
			writeString( s );
		}		
	}
	
	public void writeStringList( List<string> list )
	{
		int count = list.Count;
		writeInt( count );
		foreach ( string s in list )
		{
			writeString( s );
		}		
	}	
	
	public void writeDataStringList( DataStringList list )
	{
		int count = list.Count;
		writeInt( count );
		foreach ( string s in list )
		{
			writeString( s );
		}		
	}		
	
	public void writeStringTable( Hashtable ht )
	{
		int count = ht.Count;
		
		writeInt( count );
		
	      // Hashtable enumeration order is not fixed, so entry order in the output can vary;
	      // readStringTable does not depend on it.
	      IDictionaryEnumerator en = ht.GetEnumerator();
	      while ( en.MoveNext() )
	      {
	        string key = (string)en.Key;
	        string value = (string)en.Value;
			
			writeString( key );
			writeString( value );
		  }
		
	}	
	
	public void writePropertyTable( Hashtable ht )
	{
		int count = ht.Count;
		
		writeInt( count );
		
	      IDictionaryEnumerator en = ht.GetEnumerator();
	      while ( en.MoveNext() )
	      {
	        string key = (string)en.Key;
			
			// The key is written directly in the same length-prefixed form that readString
			// expects.
			bw.Write(key);
			if ( en.Value == null )
			{
				writeByte( DataTable.TYPE_DATA_STRING_NULL );		
			}
			else if ( en.Value is string )	
			{
				string s = (string)en.Value;
				writeByte( DataTable.TYPE_STRING );			
				writeString( s );
			}
			else if ( en.Value is Vector3 )	
			{
				Vector3 vec = (Vector3)en.Value;
				writeByte( DataTable.TYPE_VECTOR3 );						
				writeVector3( vec );
			}
			else if ( en.Value is Vector2 )	
			{
				Vector2 vec = (Vector2)en.Value;
				writeByte( DataTable.TYPE_VECTOR2 );			
				writeVector2( vec );
			}			
			else if ( en.Value is int )	
			{
				int i = (int)en.Value;
				writeByte( DataTable.TYPE_INT );				
				writeInt( i );
			}
			else if ( en.Value is float )	
			{
				float f = (float)en.Value;
				writeByte( DataTable.TYPE_FLOAT );
				writeFloat( f );
			}	
			else if ( en.Value is DataStringList )	
			{
				DataStringList list = (DataStringList)en.Value;
				writeByte( DataTable.TYPE_DATA_STRING_LIST );
				writeDataStringList( list );
			}
			else if ( en.Value is byte[] )	
			{
				Byte[] bytes = (byte[])en.Value;
				writeByte( DataTable.TYPE_BYTE_ARRAY );
				writeByteArray( bytes );
			}
			else
			{
				// A value of any other type is logged and written with the null tag, so it reads
				// back as null.
				MonoBehaviour.print( key + " key - FileWriteStream Unknown (************************Type is: " + en.Value.GetType() );
				writeByte( DataTable.TYPE_DATA_STRING_NULL );
			}
			
		  }		
	}
}
