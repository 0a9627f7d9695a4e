/*
 * Describes one particle effect: a prefab path under the particles folder and a mount mode that
 * says where copies appear. create(actor) handles the actor-relative modes and create(pos) the
 * world modes. Each overload returns the spawned objects and gives an empty list for modes it does
 * not handle. All objects come from ObjectPoolMgr.instance.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ParticleDef
{
	public static string RESOURCE_BASE = "particles/";

	public enum ParticleMount : int
	{
		Root,
		Hands,
		Weapon,
		Special,
		CenterMount,
		Center,
		World,
		WorldSurface
	}
	
	public static ParticleMount convertParticleMountName(string mountName)
	{
		// Enum.Parse is case-sensitive here and throws ArgumentException for a name that matches
		// no ParticleMount value.
		return ((ParticleMount)System.Enum.Parse(typeof(ParticleMount), mountName));
	}
	
	public ParticleMount particleMount;
	public string particlePrefab;
	
	public ParticleDef(string prefab)
	{
		particlePrefab = prefab;
		
	}
	
	/// <summary>
	/// Handles Root, Hands, Weapon, Special, CenterMount and Center; World and WorldSurface fall
	/// through and give an empty list.
	/// </summary>
	public List<GameObject> create( GameActor actor ) {

		List< GameObject> list = new List<GameObject>();

		if(particleMount == ParticleMount.Root) {			
			GameObject go = ObjectPoolMgr.instance.retrieveStandaloneObject(RESOURCE_BASE + particlePrefab);
			actor.gameModel.attach( go, GameModel.MountPointID.Root );
			list.Add(go);
		}
		else if(particleMount == ParticleMount.Hands) {					
			GameObject go = ObjectPoolMgr.instance.retrieveStandaloneObject(RESOURCE_BASE + particlePrefab);
			actor.gameModel.attach( go, GameModel.MountPointID.Primary );
			list.Add(go);

			// Hands spawns two copies, one on the Primary and one on the Secondary mount point, so
			// the list holds two objects.
			GameObject go2 = ObjectPoolMgr.instance.retrieveStandaloneObject(RESOURCE_BASE + particlePrefab);
			actor.gameModel.attach( go2, GameModel.MountPointID.Secondary );
			list.Add(go2);
		}
		else if(particleMount == ParticleMount.Weapon) {					
			GameObject go = ObjectPoolMgr.instance.retrieveStandaloneObject(RESOURCE_BASE + particlePrefab);
			actor.gameModel.attach( go, GameModel.MountPointID.Primary );
			list.Add(go);
		}
		else if(particleMount == ParticleMount.Special) {
			GameObject go = ObjectPoolMgr.instance.retrieveStandaloneObject(RESOURCE_BASE + particlePrefab);
			actor.gameModel.attach( go, GameModel.MountPointID.Special );
			list.Add(go);
		}
		
		else if(particleMount == ParticleMount.CenterMount) {
			GameObject go = ObjectPoolMgr.instance.retrieveStandaloneObject(RESOURCE_BASE + particlePrefab);
			actor.gameModel.attach( go, GameModel.MountPointID.Root );
			// After attaching to the root mount, the object is moved to the world-space centre of
			// the actor's CharacterController bounds.
			go.transform.position = actor.getCharacterController().bounds.center;
			list.Add(go);
		}
		else if(particleMount == ParticleMount.Center) {
			// Center is not attached to the actor; it spawns once at the bounds centre with no
			// rotation and stays where it was placed.
			GameObject go = ObjectPoolMgr.instance.retrieveStandaloneObject(RESOURCE_BASE + particlePrefab, actor.getCharacterController().bounds.center, Quaternion.identity);
			list.Add(go);
		}

		return list;
	}

	public List<GameObject> create( Vector3 pos )
	{
		List< GameObject> list = new List<GameObject>();
		if(particleMount == ParticleMount.World) {
					
			GameObject go = ObjectPoolMgr.instance.retrieveStandaloneObject(RESOURCE_BASE + particlePrefab, pos, Quaternion.identity);
			// Clearing the parent detaches the object from any parent, so it stays at the given
			// world position.
			go.transform.parent = null;
			list.Add(go);
		}
		else if(particleMount == ParticleMount.WorldSurface) {


			Quaternion rot = Quaternion.identity;
			RaycastHit hit;
			// The ray starts one unit above pos and runs two units down, so it finds a surface
			// within one unit above or below. For example, for pos.y = 5 it checks from y = 6 to y
			// = 4. On a hit, the effect's up axis is turned to the surface normal. Otherwise it
			// keeps the identity rotation.
			if (Physics.Raycast(pos + Vector3.up, -Vector3.up, out hit, 2f, MyGameMgr.layerMaskWorldAndActivatableWithDefault)) { 
				
				rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
				
			}

			GameObject go = ObjectPoolMgr.instance.retrieveStandaloneObject(RESOURCE_BASE + particlePrefab, pos, rot);
			go.transform.parent = null;
			list.Add(go);
		}
		return list;
	}

};
