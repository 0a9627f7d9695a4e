/*
 * Moves a bird through an endless loop of flights and rests. Each flight is a cubic Bezier curve
 * from its current position, through two random points on a circle of radius moveRange around its
 * start raised by minOffset to maxOffset, to a landing position taken from landingPos, which Awake
 * seeds with the start point. The flight's duration is the length of the control polygon divided
 * by speed. After landing it plays its call and rests for a random minDelay to maxDelay seconds,
 * leaving early when an actor comes within fleeRange.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bird  : MonoBehaviour {

    /// <summary>
    /// The parameter names are hashed once so that each per-frame SetFloat avoids a string lookup.
    /// </summary>
    public static int paramHeight = Animator.StringToHash("height");
    public static int paramMoveY = Animator.StringToHash("moveY");

    public AudioClip clipCall;
    public AudioClip clipFlap;

	public float moveRange = 50;
    public float minOffset = 10;
    public float maxOffset = 16;

    public float speed = 8;

    public float minDelay = 3;
    public float maxDelay = 10;

    public float fleeRange = 3;

    protected List<Vector3> landingPos = new List<Vector3>();


    protected bool isMoving;
    protected Transform myTransform;
    protected Animator animator;
    protected AudioSource audio;

    protected float h;

    protected int layerHit;
    protected Vector3 startPos;
    protected Vector3 lastPos;

    protected Vector3[] points;

    void Awake() {
        myTransform = transform;
        // The start point is fixed once here. Every flight circles around it, and it is also a
        // landing position.
        startPos = myTransform.position;
        landingPos.Add(startPos);
        animator = GetComponentInChildren<Animator>();
        audio = GetComponent<AudioSource>();
    }

    void Start() {
        if (GameMgr.instance == null) {
            return;
        }
    }

    void OnEnable() {

        if (GameMgr.instance == null) {
            return;
        }
        StartCoroutine(doBirdCycle());
    }

    public Vector3 getPoint(float t) {
        return Bezier.GetPoint(points[0], points[1], points[2], points[3], t);
    }

    public Vector3 getVelocity(float t) {
        return Bezier.GetFirstDerivative(points[0], points[1], points[2], points[3], t) - myTransform.position;
    }

    public Vector3 getDirection(float t) {
        return getVelocity(t).normalized;
    }

    public float getLength() {
        // Sums the distances between consecutive control points. A Bezier curve is never longer
        // than this, so flights are timed on an upper bound. For example, a polygon of 80 units at
        // speed 8 gives a 10 s flight.
        float totalLength = 0;
        for (int i = 0; i < points.Length - 1; i++) {
            totalLength += Vector3.Distance(points[i], points[i + 1]);
        }
        return totalLength;
    }

    protected Vector3 selectLandingPos() {
        return landingPos[UnityEngine.Random.Range(0, landingPos.Count)];
    }

    protected Vector3 getFlightPos() {

        // Zeroing y and normalizing gives a random horizontal direction. For example, moveRange 50
        // with offsets 10 to 16 gives a point 50 units out and 10 to 16 units above the start.
        Vector3 result = UnityEngine.Random.insideUnitSphere;
        result.y = 0;
        result.Normalize();
        result = startPos + result * moveRange;
        result.y += UnityEngine.Random.Range(minOffset, maxOffset);

        return result;
    }

    protected void resetFlight() {
        points = new Vector3[4];
        // The curve begins at the bird's present position, so each flight starts where the last
        // one ended.
        points[0] = myTransform.position;
        points[1] = getFlightPos();
        points[2] = getFlightPos();
        points[3] = selectLandingPos();
    }

    IEnumerator doBirdCycle() {

        while (true) {
            // initialize flight path
            resetFlight();
            // flap flap        
            audio.clip = clipFlap;
            audio.Play();
            bool done = false;

            float timeElapsed = 0;
            float duration = getLength() / speed;
            float t = 0;
            while (!done) {
                t = timeElapsed / duration;
                // t is clamped to 1 on the last frame, so the bird finishes exactly on the landing
                // point.
                if (t > 1) {                    
                    done = true;
                    t = 1;
                }
                myTransform.position = getPoint(t);

                // Facing is updated only when the bird actually moved, because a zero vector
                // cannot be used as a forward direction.
                if ((myTransform.position - lastPos) != Vector3.zero) {
                    myTransform.forward = myTransform.position - lastPos;
                }

                lastPos = myTransform.position;
                
                animator.SetFloat(paramMoveY, myTransform.forward.y);
                h = 1;
                
                // The height parameter drops to 0 only in the final 1% of the flight.
                if (t > 0.99f) {
                    animator.SetFloat(paramHeight, 0);
                }
                else {
                    animator.SetFloat(paramHeight, 1);
                }

                timeElapsed += Time.deltaTime;
                yield return null;
            }

            // bird call
            audio.clip = clipCall;
            audio.Play();

            // wait until delay is reached or any actor approaches the bird
            timeElapsed = 0;
            done = false;
            // Actors are checked every 0.3 s rather than every frame. Elapsed time is counted in
            // whole intervals, so a 4 s delay actually ends after 14 checks, or 4.2 s.
            float interval = 0.3f; // check for actors at this interval

            duration = UnityEngine.Random.Range(minDelay, maxDelay);

            while (!done) {
                if (timeElapsed >= duration) {
                    done = true;
                }
                else if (fleeRange > 0 && Physics.CheckSphere(myTransform.position, fleeRange, MyGameMgr.layerMaskActor)) {
                    done = true;
                }
                timeElapsed += interval;
                yield return new WaitForSeconds(interval);
            }           
        }
    }

    void OnDrawGizmosSelected() {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position, 0.1f);
        Gizmos.DrawRay(transform.position, transform.forward);

        Gizmos.DrawWireSphere(transform.position, moveRange);

        if (points != null) {
            if (points.Length > 1) {
                for (int i = 0; i < points.Length - 1; i++) {
                    Gizmos.DrawLine(points[i], points[i + 1]);
                }
            }
            if (points.Length >= 3) {
                Gizmos.color = Color.blue;
                Gizmos.DrawWireSphere(points[3], 1);
            }
        }
    }
}
