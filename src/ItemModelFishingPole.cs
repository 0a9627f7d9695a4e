/*
 * Runs a fishing pole item. onAttackStart aims a cast five units in front of the actor, sets its
 * height from the ground or water level, and starts doCast. doCast moves the string end to the
 * cast point, then checks once a second for the nearest fish tagged "fish". onAttackRelease clears
 * casting, which ends that loop, and starts doReelIn. doReelIn pulls the string back and lands the
 * fish if it is within catchRadius of the cast point. Both coroutines share casting, castTarget
 * and objFishTarget, and Update redraws the line's end vertex while casting.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemModelFishingPole : ItemModel {

    public Transform tStringStart;
    public Transform tStringEnd;
    public float catchRadius = 3;

    public GameObject prefabRipple;

    protected LineRenderer lineString;
    /// <summary>
    /// Resting local position of the string end. It is only recorded in Start when a LineRenderer
    /// exists, and reset and doReelIn return the string end to it.
    /// </summary>
    protected Vector3 posStringEndDefault;
    /// <summary>
    /// Set by onAttackStart and cleared on release or interrupt. Both doCast loops read it to
    /// decide when to stop.
    /// </summary>
    protected bool casting;
    protected Vector3 castTarget;
    protected bool castInWater;
    protected float timeLastRipple;
    /// <summary>
    /// The fish chosen by doCast. It is dropped at reel-in if it is outside catchRadius, and
    /// destroyed after a catch.
    /// </summary>
    protected GameObject objFishTarget;
        

	// Use this for initialization
	void Start () {
        lineString = GetComponent<LineRenderer>();

        if (lineString != null)
        {
            lineString.SetWidth(0.01f, 0.01f);
            lineString.SetVertexCount(2);
            lineString.SetPosition(0, tStringStart.localPosition);
            lineString.SetPosition(1, tStringEnd.localPosition);
            posStringEndDefault = tStringEnd.localPosition;
        }
	}

    void OnDisable()
    {
        evt = null;
        objFishTarget = null;
    }

    override public void onAttackStart(CombatEvent evt)
    {
        objFishTarget = null;
        this.evt = evt;
        for (int t = 0; t < meshTrails.Length; t++)
        {
            meshTrails[t].showTrail(0.3f);
        }
        if (clipAttackStart.Length > 0)
        {
            SoundPoolMgr.instance.playClip(gameObject, clipAttackStart[UnityEngine.Random.Range(0, clipAttackStart.Length)]);
        }

        casting = true;
        // For example, an actor at (0,0,0) facing +z gives a cast point of (0,0,5). If
        // getWorldHeight fails, the y value stays at the actor's height.
        castTarget = evt.srcActor.myTransform.position + (evt.srcActor.myTransform.forward * 5f);
        float height;
        if (MyGameMgr.getInstance().getWorldHeight(2f, castTarget, out height))
        {
            // The target starts one unit above the ground. Over water it moves to one unit below
            // the surface; otherwise it ends up one unit below the ground, and a message is shown.
            castTarget.y = height + 1f;
            float heightWater, depth;
            if (MyGameMgr.getInstance().isWater(castTarget, out depth, out heightWater))
            {
                castTarget.y = heightWater-1f;
            }
            else
            {
                castTarget.y -= 2f;
                MyGameMgr.getInstance().showMessage("There's no water here.");
            }
        }
        StartCoroutine(doCast());
    }

    IEnumerator doCast()
    {
        // Cast out
        objFishTarget = null;
        bool done = false;
        float timeElapsed = 0f;
        while (!done)
        {
            timeElapsed += Time.deltaTime;
            // t reaches 1 after two seconds. Each frame lerps from the current position, so the
            // end eases toward the target and lands on it exactly when t is clamped to 1.
            float t = timeElapsed / 2.0f;
            if (t > 1.0f)
            {
                t = 1.0f;
                done = true;
            }
            tStringEnd.transform.position = Vector3.Lerp(tStringEnd.position, castTarget, t);
            yield return null;
            // This is checked after the yield, so a release during the cast stops the movement and
            // skips the fish search.
            if (!casting)
            {
                done = true;
            }
        }        
        // Find Target
        if (casting)
        {
            done = false;
            while (!done)
            {
                // The search runs once per second until casting is cleared.
                yield return new WaitForSeconds(1f);
                if (!casting)
                {
                    done = true;
                }
                else
                {
                    float depth, surfaceY;
                    // Once a fish is locked on, each tick only spawns a ripple above it while it
                    // is in water. Another fish is never chosen.
                    if (objFishTarget != null)
                    {
                        if (MyGameMgr.getInstance().isWater(objFishTarget.transform.position, out depth, out surfaceY))
                        {
                            // Find surface
                            GameObject objRipple = GameObject.Instantiate(prefabRipple);
                            objRipple.transform.position = new Vector3(objFishTarget.transform.position.x, surfaceY, objFishTarget.transform.position.z);
                        }
                    }
                    else
                    {// Find a fish object
                        Debug.Log("Checking for fish nearby");
                        float distance;
                        GameObject fishClosest = findClosestFishObject(castTarget, out distance);
                        if (fishClosest != null)
                        {                            
                            // A fish is only taken if it is closer than ten units and stands in
                            // water. It is then sent toward the cast point.
                            if (distance < 10f && MyGameMgr.getInstance().isWater(fishClosest.transform.position, out depth, out surfaceY))
                            {
                                objFishTarget = fishClosest;
                                Fish fish = objFishTarget.GetComponent<Fish>();
                                fish.setNextMove(castTarget);
                                // Find surface
                                GameObject objRipple = GameObject.Instantiate(prefabRipple);
                                objRipple.transform.position = new Vector3(objFishTarget.transform.position.x, surfaceY, objFishTarget.transform.position.z);
                            }
                        }
                        else
                        {
                            Debug.Log("No fish found");
                        }
                    }
                }
            }
        }
    }
        
    protected GameObject findClosestFishObject(Vector3 pos, out float distance)
    {
        GameObject[] objectsFish = GameObject.FindGameObjectsWithTag("fish");
        GameObject fishClosest = null;
        string str = string.Empty;
        // 9999 is the starting value for the search. With no tagged fish, the method returns null
        // and distance stays 9999.
        distance = 9999f;
        float d;
        // str collects the count and each rounded distance for the debug log only.
        str += "(" + objectsFish.Length + ")";
        for (int a = 0; a < objectsFish.Length; a++)
        {
            d = Vector3.Distance(pos, objectsFish[a].transform.position);
            Debug.DrawLine(objectsFish[a].transform.position, pos, Color.yellow, 2f);
            str += (int)d + " ";
            if (d < distance)
            {
                fishClosest = objectsFish[a];
                distance = d;
            }
        }
        Debug.Log("Closest: "+(int)distance+" -> "+str);
        return fishClosest;
    }

    override public void onAttackRelease()
    {
        // evt is null after OnDisable or an interrupt during a cast, so in those cases a release
        // does nothing.
        if (evt == null)
        {
            return;
        }
        if (clipAttackRelease.Length > 0)
        {
            SoundPoolMgr.instance.playClip(gameObject, clipAttackRelease[UnityEngine.Random.Range(0, clipAttackRelease.Length)]);
        }
        casting = false;
        StartCoroutine(doReelIn());
    }

    IEnumerator doReelIn()
    {
        yield return null;
        Debug.Log("doReelIn");
        string itemId = null;
        if (objFishTarget != null)
        {
            float distance = Vector3.Distance(objFishTarget.transform.position, castTarget);
            // Distance is measured from the fish to castTarget, not to the string end.
            if (distance < catchRadius)
            {
                Fish fish = objFishTarget.GetComponent<Fish>();
                itemId = fish.itemId;
                // Stops the fish's own coroutines so it stops moving while it is carried along the
                // line.
                fish.StopAllCoroutines();
            }
            else
            {
                Debug.Log("Fish too far: " + distance);
                objFishTarget = null;
            }
        }
        else
        {
            Debug.Log("No fish found");
            objFishTarget = null;
        }

        float timeElapsed = 0f;
        bool done = false;
        while (!done)
        {
            timeElapsed += Time.deltaTime;
            // The reel-in takes one second, using the same easing lerp as the cast.
            float t = timeElapsed / 1.0f;
            if (t > 1.0f)
            {
                t = 1.0f;
                done = true;
            }
            tStringEnd.transform.localPosition = Vector3.Lerp(tStringEnd.transform.localPosition, posStringEndDefault, t);
            lineString.SetPosition(1, tStringEnd.transform.localPosition);
            if (objFishTarget != null)
            {
                // A fish in range is dragged with the string end's world position. Out-of-range
                // fish were already cleared above.
                objFishTarget.transform.position = tStringEnd.position;
            }
            yield return null;
        }
        if (objFishTarget != null)
        {
            // The item is only added when the fish had a valid itemId. The fish object is
            // destroyed either way.
            if (Util.isValid(itemId))
            {
                ItemDef itemDef = ItemDefMgr.getItemDef(itemId);
                evt.srcActor.inventory.addItemInstance(itemDef);
                GameEventLog.instance.onGameEvent("You caught a " + itemDef.name, itemDef.getGuiIconTexture());
            }
            Destroy(objFishTarget);
            objFishTarget = null;
        }
    }

    void Update()
    {
        if (casting)
        {
            // doCast moves tStringEnd but never updates the LineRenderer, so the end vertex is
            // copied here every frame.
            lineString.SetPosition(1, tStringEnd.transform.localPosition);
        }
    }

    override public void onInterrupt()
    {
        if (casting)
        {
            casting = false;
            // Halts doCast or doReelIn. reset still runs even when not casting, so the string
            // always returns to rest.
            StopAllCoroutines();
            objFishTarget = null;
            evt = null;
        }
        reset();
        if (lineString != null)
        {
            lineString.SetPosition(1, tStringEnd.transform.localPosition);
        }
    }

    protected void reset()
    {
        tStringEnd.transform.localPosition = posStringEndDefault;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        // In the editor, when selected, draws the catchRadius as a sphere around the string end.
        Gizmos.DrawWireSphere(tStringEnd.transform.position, catchRadius);
    }    
}
