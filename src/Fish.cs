/*
 * Moves a fish around within moveRadius of where it spawned. Start works out a vertical band from
 * the water surface and depth at the spawn point, or fixes the height there when the spawn is not
 * in water. Whenever no move is running, Update starts one, either to a point queued with
 * setNextMove or to a random point inside the band. doMove can turn in place first, then steers
 * toward each target in turn, slowing near it. It clears isMoving at the end so that Update picks
 * the next move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Fish  : MonoBehaviour {

    public string itemId;

	public float moveRadius = 5;

    public bool faceDirFirst = true;
    public float speed = 1;
    public float rotationDamping = 20;

    public string paramMove = "Speed";

    protected bool isMoving;
    protected Transform myTransform;
    protected Animator[] animators;

    protected float h;

    protected Vector3 tmpPos;
    protected Vector3 startPos;
    protected Vector3 posDest;

    protected Vector2 rangeY;

    protected bool hasNextMove;
    protected Vector3 nextMovePos;

    void Awake() {
        myTransform = transform;
        startPos = myTransform.position;
    }

    void Start() {

        if (GameMgr.instance == null) {
            return;
        }

        float depth, surfaceY;
        if (MyGameMgr.getInstance().isWater(startPos, out depth, out surfaceY)) {
            // Keeps the fish half a unit below the surface and half a unit above the bottom.
            rangeY.x = surfaceY + 0.5f - depth;
            rangeY.y = surfaceY - 0.5f;
        }
        else {
            rangeY.x = transform.position.y;
            rangeY.y = transform.position.y;
        }
    }

    void OnEnable() {
        // Cleared on enable so that Update can start a new move after the object is re-enabled.
        isMoving = false;
    }

    public void setNextMove(Vector3 pos) {
        hasNextMove = true;
        nextMovePos = pos;
        // Only the height of a queued point is clamped to the band. Its x and z are not limited to
        // moveRadius.
        nextMovePos.y = Mathf.Clamp(nextMovePos.y, rangeY.x, rangeY.y);
    }

    void Update() {
        if (!isMoving) {
            if (hasNextMove) {
                hasNextMove = false;
                startMove(nextMovePos, 0);
            }
            else {
                // A random point in the sphere around the start, with its height then replaced by
                // a random value inside the band.
                Vector3 v = startPos + UnityEngine.Random.insideUnitSphere * moveRadius;
                v.y = UnityEngine.Random.Range(rangeY.x, rangeY.y);
                startMove(v, 0);
            }
        }
    }

    public Vector3 getStartPos() {
        return startPos;
    }

    public void startMove(Vector3 pos, float delay) {
        List<Vector3> listPos = new List<Vector3>();
        listPos.Add(pos);
        startMove(listPos, delay);
    }

    public void startMove(List<Vector3> listPos, float delay) {
        // Requests made while a move is running are dropped. Only setNextMove keeps a target for
        // later.
        if (!isMoving) {
            isMoving = true;
            StartCoroutine(doMove(listPos, delay));
        }
    }

    protected void updateAnimator(float f) {
        if (Util.isValid(paramMove)) {
            foreach (Animator animator in animators) {
                animator.SetFloat(paramMove, f);
            }
        }
    }

    IEnumerator doMove(List<Vector3> listPos, float delay) {
        // The Animators are gathered here because updateAnimator loops over this array.
        animators = gameObject.GetComponentsInChildren<Animator>();
        
        bool done = false;      // true when arrived at current pos
        
        // wait
        if (delay > 0) {            
            updateAnimator(0);
            yield return new WaitForSeconds(delay);
        }

        // The first turn is horizontal only, toward the first target.
        Vector3 dir = listPos[0] - myTransform.position;
        dir.y = 0;
        dir.Normalize();

        // initialize face direction to move
        if (faceDirFirst) {
            while (!done) {
                // A dot product of 0.99 means the fish faces within about 8 degrees of the
                // direction.
                if (Vector3.Dot(myTransform.forward, dir) >= 0.99f) {
                    done = true;
                }
                else {
                    myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * rotationDamping);
                    updateAnimator(0);                    
                }
                yield return null;
            }
        }

        // move in one or more directions successively
        foreach (Vector3 pos in listPos) {

            done = false;

            posDest = pos;
            while (!done) {
                dir = pos - myTransform.position;
                dir.Normalize();
                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * rotationDamping);
          
                tmpPos = myTransform.position;
                // Beyond 1.5 units the fish moves at full speed. Closer in, it stops if world
                // geometry lies within 1 unit ahead. Otherwise it slows and stops at 0.3 units.
                if (Vector3.Distance(pos, tmpPos) > 1.5f) {
                    myTransform.position += dir * speed * Time.deltaTime;
                    updateAnimator(speed);
                    yield return null;
                }
                else if (Physics.Raycast(myTransform.position, myTransform.forward, 1, MyGameMgr.layerMaskWorldWithDefault)) {
                    done = true;
                }
                else if (Vector3.Distance(pos, tmpPos) > 0.3f) {    // move slowly as we approach dest
                    // Speed shrinks with the remaining distance. For example, 1 unit away at speed
                    // 1 moves 0.5 units per second.
                    myTransform.position += dir * Vector3.Distance(pos, myTransform.position) * speed * 0.5f * Time.deltaTime;
                    updateAnimator(speed * 0.5f);
                    yield return null;
                }
                else {
                    done = true;
                }
            }
        }

        updateAnimator(0);
        isMoving = false;
    }

    public void clampToGround() {
        // When a world height is found here, the fish is snapped to it and its x and z are kept.
        if (MyGameMgr.getInstance().getWorldHeight(myTransform.position, out h)) {
            tmpPos = myTransform.position;
            tmpPos.y = h;
            myTransform.position = tmpPos;
        }
    }
     
    void OnDrawGizmosSelected() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, moveRadius);
        if (isMoving) {
            Gizmos.DrawSphere(posDest, 0.5f);
        }
    }
}
