/*
 * Keeps particle system definitions in a static table keyed by id. The first definition for an id
 * stays and later ones are only logged.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleSystemDefMgr : MonoBehaviour
{
    public static string[] resourceFiles = {
        "particleSystems"
    };

	static Dictionary<string, ParticleSystemDef> dict = new Dictionary<string, ParticleSystemDef>();
	
 
	public static void clearDefs() 
	{
        dict.Clear();
	}

	public static void addParticleSystemDef( ParticleSystemDef def )
	{
		if(dict.ContainsKey(def.id)) {
            print("Particle system definition already exists: "+def.id);
		} else {
			dict.Add(def.id, def);
		}
	}
	

	public static ParticleSystemDef getParticleSystemDef( string id ) 
	{
        if (id == null || id == string.Empty)
		{
			return null;
		}

        // A null or empty id gives null, but an unknown id is not caught: the indexer throws
        // KeyNotFoundException.
        return dict[id];
	}
	

};
