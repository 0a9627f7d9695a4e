/*
 * Singleton that drives one CharacterShadow caster, created from a prefab as its child in Start.
 * Every half second updateShadowCasters points the caster at the player's current actor and clears
 * its three target lists. When world object shadows are on, it then adds world-layer objects
 * within maxDistanceFullShadow of that actor. setShadowCastPosition moves this object and the
 * caster together.
 */
using UnityEngine;

public class ShadowMgr : MonoBehaviour {
	public static ShadowMgr instance = null;
	public GameObject prefabShadowCaster;

	public bool enableWorldObjectShadows = false;
	public bool enablePlayerShadow = true;

	public float maxDistanceFullShadow = 20.0f;
	public float maxDistanceSimpleShadow = 30.0f;

	protected CharacterShadow cs;
	protected Vector3 defaultPos;
	private float dist;
	private RaycastHit hitInfo;

	/// <summary>
	/// Orders actors by distance to the player's actor, nearer first. The difference is truncated
	/// to an int, so distances 3.7 and 3.2 compare equal.
	/// </summary>
	public static int Compare(GameActor actor1, GameActor actor2) {
		return (int)(Vector3.Distance(actor1.myTransform.position, PlayerInterface.instance.currentActor.myTransform.position) -
			Vector3.Distance(actor2.myTransform.position, PlayerInterface.instance.currentActor.myTransform.position));
	}

	void Awake() {
		this.defaultPos = this.transform.position;
		// Cleared here so the static doesn't keep an earlier manager; it is set again only in
		// Start.
		instance = null;
	}

	// Use this for initialization
	void Start () {
		// Outside PLAY, no caster is created, cs stays unset and instance stays null.
		if(MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY) return;

		instance = this;
		GameObject objShadowCaster = (GameObject)Instantiate(prefabShadowCaster);
		objShadowCaster.transform.position = this.transform.position;
		objShadowCaster.transform.parent = this.transform;
		cs = (CharacterShadow)objShadowCaster.GetComponent(typeof(CharacterShadow));
		cs.setTarget(null);
		cs.enablePlayerShadow = this.enablePlayerShadow;

		updateShadowCasters();
		// Refreshes targets immediately, then every 0.5 s after a 0.5 s delay.
		InvokeRepeating("updateShadowCasters", 0.5f, 0.5f);
	}

	public void resetShadowCastPosition() {
		setShadowCastPosition(defaultPos);
	}

	public void setShadowCastPosition(Vector3 v) {
		this.transform.position = v;
		cs.transform.position = v;
	}

	public void updateShadowCasters() {
		cs.setTarget(PlayerInterface.instance.currentActor);
		cs.listTargets.Clear();
		cs.listTargetsFar.Clear();
		cs.listTargetsWorld.Clear();

		if(enableWorldObjectShadows) {
			// The mask 1 << LAYER_WORLD_OBJECT limits the sphere query to that single layer.
			Collider[] arrCollider = Physics.OverlapSphere(PlayerInterface.instance.currentActor.myTransform.position, this.maxDistanceFullShadow, 1 << MyGameMgr.LAYER_WORLD_OBJECT);
			for(int i=0; i<arrCollider.Length; i++) {
				cs.addTargetWorld(arrCollider[i].gameObject);
			}
		}
	}
}
