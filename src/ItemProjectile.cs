/*
 * Moves a fired projectile in a straight line each frame and detects hits by raycasting along the
 * stretch it covered since the previous frame, so a fast shot cannot skip past a thin collider
 * between frames. configure must run first to store the combat event and build the layer mask.
 * onFire then detaches the object, aims it and starts its lifetime clock. Update advances and
 * tests it until processHit reports a hit or the duration runs out, and every ending goes through
 * resetProjectile back to the pool.
 */
using UnityEngine;

public class ItemProjectile : MonoBehaviour
{
	public Transform tImpact;
	protected Transform myTransform;
	public float speed = 20;
	public float duration = 2;
	
	protected Vector3 dir;
	protected bool isFired;
	protected float timeFire;

    protected RaycastHit hitInfo = new RaycastHit();
    protected int layerMask;
    protected Vector3 lastPos;
    protected Vector3 diff;
    protected CombatEvent evt;

    void Awake()
    {
        myTransform = transform;
        // With no tip transform assigned, the object's own transform serves for aiming, movement
        // direction and raycasts.
        if (tImpact == null) tImpact = myTransform;
    }
    
	public void configure(CombatEvent evt)
	{
        print("configure projectile with owner: " + evt.srcActor.name);
        this.evt = evt;
        isFired = false;
        // The mask covers world, world-object, actor and default layers; the projectile layer set
        // in onFire is left out, so shots never hit each other.
        layerMask = 1 << MyGameMgr.LAYER_WORLD;
        layerMask = layerMask | (1 << (MyGameMgr.LAYER_WORLD_OBJECT));
        layerMask = layerMask | (1 << (MyGameMgr.LAYER_ACTOR));
        layerMask = layerMask | (1 << (MyGameMgr.LAYER_DEFAULT));
	}
	
	public void alignArrow(Vector3 targetPos)
	{
        // Direction is measured from 1.5 units above the shooter's origin, not from the
        // projectile's current position.
        dir = (targetPos - (evt.srcActor.myTransform.position + Vector3.up * 1.5F));
        dir = dir.normalized;
		// change arrow's rotation to be aligned with targetPos
		myTransform.rotation = Quaternion.LookRotation(dir) * Quaternion.Inverse(tImpact.localRotation);
	}
    
    public void onFire(Vector3 targetPos)
    {
        print("fired projectile: " + gameObject.name);

        // Unparenting stops the shot from following the shooter's later movement.
        myTransform.parent = null;
        gameObject.layer = MyGameMgr.LAYER_PROJECTILE;
        
        alignArrow(targetPos);
        
        // Starting the first ray half a unit behind the tip also covers the first frame's
        // movement.
        lastPos = tImpact.position - tImpact.forward * 0.5F; // avoid hitting self
        timeFire = Time.time;
        isFired = true;
        if (GetComponent<AudioSource>() != null)
            GetComponent<AudioSource>().Play();
    }
    
    void Update()
    {
        if (isFired)
        {
            // lifetime expired
            if ((Time.time - timeFire) > duration)
            {
                resetProjectile(0);
            }
            else
            {
                // At speed 20 and a 0.02 s frame, the shot advances 0.4 units along the tip's
                // forward axis.
                myTransform.position = myTransform.position + tImpact.forward * speed * Time.deltaTime;
                
                // shoot a ray from previous position, so it will hit something
                diff = tImpact.position - lastPos;
                
                Debug.DrawRay(lastPos, diff, Color.red, 5.0F);
                if (Physics.Raycast(lastPos, diff.normalized, out hitInfo, diff.magnitude, layerMask)) 
                {
                    Debug.DrawRay(lastPos, diff, Color.white, 8.0F);
                    processHit(hitInfo.collider, hitInfo.point);
                }
                else
                {
                    Debug.DrawRay(lastPos, diff, Color.red, 4.0F);
                }
                lastPos = tImpact.position;
            }
        }
    }

    protected virtual void processHit(Collider other, Vector3 hitPos)
    {
        if (evt.srcActor == null) 
            return;

        if (other.gameObject.layer == MyGameMgr.LAYER_ACTOR)
        {
            var act = other.transform.root.GetComponent<GameActor>();
            // A ray that meets the shooter's own colliders is ignored, and the shot keeps flying.
            if (evt.srcActor != act) // avoid self hit
            {
                print("projectile " + gameObject.name + " hit Actor: " + act.name);
                myTransform.position = hitPos; // update position, to avoid being able to hit at current pos after actor is deactivated
                GameEventMgr.onAttackHit(evt, act);
                evt.srcActor.recordCombatResult(evt);
                resetProjectile(0);
            }
        }
        else if (other.gameObject.layer == MyGameMgr.LAYER_DEFAULT
            || other.gameObject.layer == MyGameMgr.LAYER_WORLD
            || other.gameObject.layer == MyGameMgr.LAYER_WORLD_OBJECT)
        {
            print("hit World: " + other.gameObject.name);
            myTransform.position = hitPos;
            // A world hit leaves the object in place for two seconds before returning it, while an
            // actor hit returns it at once.
            resetProjectile(2.0F);
        }
    }
	
    public virtual void resetProjectile(float returnDelay)
    {
        // Clearing the flag first stops Update from moving or raycasting while the pool's return
        // delay runs.
        isFired = false;
        ObjectPoolMgr.instance.returnObjectSaveParent(gameObject, returnDelay, returnDelay * 0.5F);
    }
}
