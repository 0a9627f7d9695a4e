/*
 * Static helpers for Unity scene objects: finding descendants by name, toggling lights, particles
 * and trails across a hierarchy, activation, random values, small conversions and building a
 * simple move animation. Every method is independent and keeps no state; the hierarchy helpers
 * work on whatever GetComponentsInChildren returns beneath the given root.
 */
using UnityEngine;
using System.Text;
using System;
using System.Linq;

public class GameUtil {
	public static GameObject FindFromBase( GameObject baseObj, string objName ) {
		if( baseObj == null ) {
			return null;
		}
		
		// includeInactive is true, so disabled descendants are searched too; baseObj itself is
		// included, and the first name match in the returned order wins.
		Component[] childObjects = baseObj.GetComponentsInChildren( typeof(Transform), true );
		for( int i=0; i<childObjects.Length; i++ ) {
			GameObject childObj = childObjects[i].gameObject;
			if( childObj.name == objName ) {
				return childObj;
			}
		}
		
		return null;
	}
	
	public static Transform FindTFromBase( GameObject baseObj, string objName ) {
		if( baseObj == null ) {
			return null;
		}
		
		Component[] childObjects = baseObj.GetComponentsInChildren( typeof(Transform), true );
		for( int i=0; i<childObjects.Length; i++ ) {
			GameObject childObj = childObjects[i].gameObject;
			if( childObj.name == objName ) {
				return childObj.transform;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches any object whose name contains objName as a substring, so "Wheel" finds
	/// "WheelFront".
	/// </summary>
	public static GameObject FindFromBaseWildcard( GameObject baseObj, string objName ) {
		Component[] childObjects = baseObj.GetComponentsInChildren( typeof(Transform), true );
		for( int i=0; i<childObjects.Length; i++ ) {
			GameObject childObj = childObjects[i].gameObject;
			if( childObj.name.Contains( objName ) ) {
				return childObj;
			}
		}
		
		return null;
	}
	
	public static Transform FindTFromBaseWildcard( GameObject baseObj, string objName ) {
		Component[] childObjects = baseObj.GetComponentsInChildren( typeof(Transform), true );
		for( int i=0; i<childObjects.Length; i++ ) {
			GameObject childObj = childObjects[i].gameObject;
			if( childObj.name.Contains( objName ) ) {
				return childObj.transform;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Sets the root's layer here, then hands the rest of the hierarchy to
	/// KGFUtility.SetLayerRecursively.
	/// </summary>
	public static void setLayerRecursively( GameObject objBase, int layer ) {
		objBase.layer = layer;
		KGFUtility.SetLayerRecursively( objBase, layer );
	}
	
	public static GameObject createTrackNode( Vector3 pos ) {
		return createTrackNode( "TrackNodeGame", pos );
	}
	
	/// <summary>
	/// The new node is created in the active scene at pos, with a TrackNode component attached.
	/// </summary>
	public static GameObject createTrackNode( string name, Vector3 pos ) {
		GameObject node = new GameObject( name );
		node.transform.position = pos;
		node.AddComponent( typeof(TrackNode) );
		return node;
	}
	
	public static void enableAllLights( GameObject objRoot ) {
		if( objRoot == null ) return;
		// Without includeInactive, only lights on active objects are found; lights under inactive
		// objects keep their state.
		Light[] lights = objRoot.GetComponentsInChildren<Light>();
		for( int i=0; i<lights.Length; i++ ) {
			lights[i].enabled = true;
		}
	}
	
	public static void disableAllLights( GameObject objRoot ) {
		if( objRoot == null ) return;
		Light[] lights = objRoot.GetComponentsInChildren<Light>();
		for( int i=0; i<lights.Length; i++ ) {
			lights[i].enabled = false;
		}
	}
	
	public static void disableAllParticleEffects( GameObject objRoot ) {
		if( objRoot == null ) return;
		ParticleEmitter[] pes = objRoot.GetComponentsInChildren<ParticleEmitter>();
		for( int i=0; i<pes.Length; i++ ) {
			pes[i].emit = false;
		}
		ParticleSystem[] effects = objRoot.GetComponentsInChildren<ParticleSystem>();
		for( int i=0; i<effects.Length; i++ ) {
			effects[i].enableEmission = false;
		}		
	}
	
	public static void enableAllParticleEffects( GameObject objRoot ) {
		if( objRoot == null ) return;
		ParticleEmitter[] pes = objRoot.GetComponentsInChildren<ParticleEmitter>();
		for( int i=0; i<pes.Length; i++ ) {
			// Existing particles are cleared before emission resumes, so leftovers from an earlier
			// burst do not linger.
			pes[i].ClearParticles();
			pes[i].emit = true;
		}
		ParticleSystem[] effects = objRoot.GetComponentsInChildren<ParticleSystem>();
		for( int i=0; i<effects.Length; i++ ) {
			effects[i].enableEmission = true;
			effects[i].Play();
		}		
	}
	
	public static void hideAllTrailRenderers( GameObject objRoot ) {
		if( objRoot == null ) return;
		Component[] tRenderers = objRoot.GetComponentsInChildren( typeof(TrailRenderer) );
		for( int i=0; i<tRenderers.Length; i++ ) {
			((TrailRenderer)tRenderers[i] ).time = 0;
			tRenderers[i].gameObject.layer = MyGameMgr.LAYER_HIDDEN;
		}		
	}
	
	public static void enableAllTrailRenderers( GameObject objRoot ) {
		TrailRenderer[] tRenderers = objRoot.GetComponentsInChildren<TrailRenderer>();
		for( int i=0; i<tRenderers.Length; i++ ) {
			tRenderers[i].time = 1f;
		}			
	}
	
	public static void disableAllTrailRenderers( GameObject objRoot ) {
		TrailRenderer[] tRenderers = objRoot.GetComponentsInChildren<TrailRenderer>();
		for( int i=0; i<tRenderers.Length; i++ ) {
			tRenderers[i].time = 0f;
		}			
	}
	
	public static void disableByName( GameObject objRoot, string name ) {
		if( objRoot == null ) return;
		GameObject objToDisable = GameUtil.FindFromBase( objRoot, name );
		if( objToDisable != null ) {
			setActiveState( objToDisable, false );
		}		
	}
	
	//converts a real value to a normalized value on [0..1]
	public static float convertRealToNormalized( float real, float length ) {
		if( length == 0 ) {
			return 0;
		}
		// The result is not clamped: real 3 over length 12 gives 0.25, while 15 over 12 gives
		// 1.25.
		return real / length;
	}
	
	public static float getRandomVariance( float baseVal, float variance ) {
		// variance is a fraction of baseVal: base 10 with variance 0.2 picks a float in 8 to 12.
		return UnityEngine.Random.Range( baseVal - variance * baseVal, baseVal + variance * baseVal );	
	}
	
	public static int getRandomOffset( int baseVal, int maxOffset ) {
		// The int overload of Random.Range excludes its maximum, so base 5 with offset 2 yields 3,
		// 4, 5 or 6.
		return UnityEngine.Random.Range( baseVal - maxOffset, baseVal + maxOffset );	
	}
	
	public static Vector3 getRandomPosInBounds( Bounds b ) {
		float x = UnityEngine.Random.Range( b.min.x, b.max.x );
		float y = UnityEngine.Random.Range( b.min.y, b.max.y );
		float z = UnityEngine.Random.Range( b.min.z, b.max.z );
		return new Vector3( x, y, z );
	}
	
	public static void setActiveState( GameObject obj, bool b ) {
		if( b ) {
			obj.SetActive( true );
		}
		else {
			obj.SetActive( false );
		}
	}
	
	/// <summary>
	/// Walks the whole subtree depth-first, giving every descendant the same active flag as t.
	/// </summary>
	public static void setActiveRecursively( Transform t, bool ac ) {
		t.gameObject.SetActive( ac );
		int childCount = t.childCount;
		for( int i=0; i<childCount; i++ ) {
			t.GetChild(i).gameObject.SetActive( ac );
			setActiveRecursively( t.GetChild(i), ac );
		}
	}

	public static void printHierarchy( Transform t ) {
		printHierarchy( t, false );
		
	}
	public static void printHierarchy( Transform t, bool excludeBips ) {
		// Does nothing outside development builds, so release builds pay no string cost.
		if( !Debug.isDebugBuild ) return;
		StringBuilder sb = new StringBuilder();
		printHierarchy( excludeBips, sb, 0, t );
		Debug.Log( sb.ToString() );
	}
	
	public static void printHierarchy( bool excludeBips, StringBuilder sb, int depth, Transform t ) {
		bool append = true;
		// A skipped "Bip" transform still has its children visited, and they keep their deeper
		// indentation.
		if( excludeBips ) {
			if( t.name.Contains( "Bip" ) ) append = false;
		}
		if( append ) {
			// One tab per depth level: the root has none, its children one, grandchildren two.
			for( int i=0; i<depth; i++) {
				sb.Append( "\t" );	
			}
			sb.Append( t.name + "\n" );
		}
		
		int childCount = t.childCount;
		for( int i=0; i<childCount; i++ ) {
			printHierarchy( excludeBips, sb, depth+1, t.GetChild(i) );	
		}
	}
	
	public static Vector2 getPosDeltaScreenPercent( Vector2 v ) {
	 	// Gives fractions of the screen rather than percent: a 192-pixel move on a 1920-wide
	 	// screen gives x 0.1.
	 	return new Vector2( v.x/Screen.width, v.y/Screen.height );
	}
	
	public static bool convertIntToBool( int n ) {
		if( n == 0 ) {
			return false;
		}
		return true;
	}
	
	public static int convertBoolToInt( bool b ) {
		if( b ) {
			return 1;
		}
		return 0;
	}
	
	public static void renderTexCapture( Camera cam, RenderTexture tex, Transform t, float height, float distance ) {
	}
	
	public static void createAnimation( string animName, float duration, GameObject objToAnimate, GameObject objDestination, bool autoPlay ) {
		if( objToAnimate.GetComponent<Animation>() == null ) {
			objToAnimate.AddComponent<Animation>();	
		}
		
		// A clip is built only the first time a name is used; later calls with the same name reuse
		// it, even if the destination has moved.
		if( objToAnimate.GetComponent<Animation>().GetClip( animName ) == null ) {
			Transform t0 = objToAnimate.transform;
			Transform t1 = objDestination.transform;
			
			AnimationClip clip = new AnimationClip();			
			// The Animation component only plays legacy clips, so this flag is required.
			clip.legacy = true;
			
			AnimationCurve curveX;
			AnimationCurve curveY;
			AnimationCurve curveZ;
			
			// Each axis eases in and out from the current value at time 0 to the destination value
			// at duration.
			curveX = AnimationCurve.EaseInOut( 0, t0.position.x, duration, t1.position.x );
			curveY = AnimationCurve.EaseInOut( 0, t0.position.y, duration, t1.position.y );
			curveZ = AnimationCurve.EaseInOut( 0, t0.position.z, duration, t1.position.z );
			clip.SetCurve( "", typeof(Transform), "localPosition.x", curveX );
			clip.SetCurve( "", typeof(Transform), "localPosition.y", curveY );
			clip.SetCurve( "", typeof(Transform), "localPosition.z", curveZ );
			
			// Rotation is keyed as four separate quaternion components, each eased on its own.
			curveX = AnimationCurve.EaseInOut( 0, t0.rotation.x, duration, t1.rotation.x );
			curveY = AnimationCurve.EaseInOut( 0, t0.rotation.y, duration, t1.rotation.y );
			curveZ = AnimationCurve.EaseInOut( 0, t0.rotation.z, duration, t1.rotation.z );
			AnimationCurve curveW = AnimationCurve.EaseInOut( 0, t0.rotation.w, duration, t1.rotation.w );
			clip.SetCurve( "", typeof(Transform), "localRotation.x", curveX );
			clip.SetCurve( "", typeof(Transform), "localRotation.y", curveY );
			clip.SetCurve( "", typeof(Transform), "localRotation.z", curveZ );
			clip.SetCurve( "", typeof(Transform), "localRotation.w", curveW );
			
			clip.wrapMode = WrapMode.Once;
			objToAnimate.GetComponent<Animation>().AddClip( clip, animName );
		}
		
		if( autoPlay ) {
			// Rewinding to 0 makes the clip replay from the start even if it finished before.
			objToAnimate.GetComponent<Animation>()[animName].time = 0;
			objToAnimate.GetComponent<Animation>().CrossFade( animName );
		}
	}
}
