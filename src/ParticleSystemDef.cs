/*
 * Groups ParticleDefs under an id with a camera shake. Each createParticles call shakes the camera
 * once at the actor's position or the given point. It then concatenates the objects spawned by
 * every ParticleDef, in list order. A ParticleDef whose mount mode belongs to the other overload
 * adds nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleSystemDef 
{
	public string id;
    public float shakePower;
	public float shakeDuration;
	
	public List<ParticleDef> listParticleDefs = new List<ParticleDef>();
	
	public ParticleSystemDef(string id) 
	{
        this.id = id;
        
	}

	public List<GameObject> createParticles( GameActor actor ) {
        
		// The shake happens even when none of the ParticleDefs spawns anything for an actor.
		CameraMgr.instance.shakeCamera( actor.myTransform.position, shakePower, shakeDuration );

		List<GameObject> list = new List<GameObject>();

		foreach( ParticleDef pdef in listParticleDefs ) {
			list.AddRange( pdef.create( actor ) );
		}
		
		return list;
	}

    public List<GameObject> createParticles(Vector3 pos)
    {

        CameraMgr.instance.shakeCamera(pos, shakePower, shakeDuration);

        List<GameObject> list = new List<GameObject>();

        foreach (ParticleDef pdef in listParticleDefs)
        {
            list.AddRange(pdef.create(pos));
        }

        return list;
    }

};
