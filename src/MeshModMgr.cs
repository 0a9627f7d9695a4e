/*
 * Applies a set of child MeshModifier components to this object's mesh and saves or restores their
 * settings. Start must run first: it gathers the modifiers and gives each a back reference, and
 * recalcMesh then rebuilds vertices from the original mesh through every modifier in order.
 * loadData and saveData store each modifier's value under an index-based key but match modifiers
 * by modId on load.
 */
using System;
using UnityEngine;

[Serializable]
public class VertexInfo {
	public int index;
	public float weight;
	public Vector3 modDir;
}

public class MeshModMgr : MonoBehaviour {
	protected MeshModifier[] meshMod;
	public static String PROP_MESH_MODIFIER_COUNT = "MeshModifierCount";
	MeshFilter mf;
	protected Vector3[] baseVerts;
	
	// Use this for initialization
	void Start () {
		mf = GetComponent<MeshFilter>();
		meshMod = GetComponentsInChildren<MeshModifier>();
		for( int i=0; i<meshMod.Length; i++ ) {
			meshMod[i].currentMod = 0;	
			meshMod[i].setMeshModMgr( this );
		}
	}
	
	public void recalcMesh() {
		if( !Application.isPlaying ) return;
		if( baseVerts == null ) {
			// Captured once from the shared mesh before any write, so each recalculation starts
			// from the original vertices rather than already modified ones.
			baseVerts = mf.sharedMesh.vertices;
		}
		
		Vector3[] vertices = new Vector3[baseVerts.Length];
		baseVerts.CopyTo( vertices, 0 );
		
		// Modifiers run in array order on the same buffer, so each sees the changes made by those
		// before it.
		for( int i=0; i<meshMod.Length; i++ ) {
			meshMod[i].modifyMeshVerts( vertices );
		}
	
		mf.mesh.vertices = vertices;
	}
	
	protected String getDataId( int index, String suffix ) {
		// Index 2 with suffix "val" gives "MeshModifier2.val".
		return typeof(MeshModifier).Name + index + "." + suffix;
	}
	
	public void saveData( DataTable dt ) {
		dt.setInt( PROP_MESH_MODIFIER_COUNT, meshMod.Length );
		LogMgr.log( LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, "saving " + meshMod.Length + " mesh modifiers" );
		for( int i=0; i<meshMod.Length; i++ ) {
			dt.setString( getDataId( i, "id" ), meshMod[i].modId );
			dt.setFloat( getDataId( i, "val"), meshMod[i].currentMod );
		}
	}
	
	public void loadData( DataTable dt ) {
		int count = dt.getInt( PROP_MESH_MODIFIER_COUNT, 0 );
		if( count <= 0 ) return;
		
		LogMgr.log( LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, "loading " + count + " mesh modifiers" );
	
		// Saved entries whose id matches no current modifier are skipped; the mesh is not
		// recalculated here.
		for( int i=0; i<count; i++ ) {
			String id = dt.getString( getDataId( i, "id" ) );
			float val = dt.getFloat( getDataId( i, "val" ) );
			MeshModifier mm = getById( id );
			if( mm != null ) {
				mm.currentMod = val;
			}
		} 
	}
	
	public MeshModifier getById( String id ) {
		for( int i=0; i<meshMod.Length; i++ ) {
			if( meshMod[i].modId == id ) {
				return meshMod[i];	
			}
		}
		return null;
	}
	
	public void copyMeshModifierDataFrom( MeshModMgr sourceMeshModMgr ) {
		for( int i=0; i<meshMod.Length; i++ ) {
			MeshModifier mm = sourceMeshModMgr.getById( meshMod[i].modId );
			if( mm != null ) {
				meshMod[i].currentMod = mm.currentMod;
			}
		}
		// Values are copied by modId, then the mesh is rebuilt so the copied settings show at
		// once.
		recalcMesh();
	}
}
