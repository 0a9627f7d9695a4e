/*
 * Instantiates a prefab for a cut scene at a given pose, optionally parenting it and applying an
 * Animator state plus the main actor's customization data. onActivate resets a frame counter and
 * creates the object, and onSkip creates it too, with the isCreated flag keeping it to one
 * instance per event object. The event completes after onUpdate has run three times, which gives
 * the new object a few frames to start up.
 */
using UnityEngine;

public class EvtCreatePrefab : CutSceneEvent
{
    //--------------------------------
    protected string objName = null;
    protected GameObject objPrefab = null;
    //--------------------------------
    protected Vector3 pos;
    protected Quaternion rot;
    protected bool isCreated = false;
    protected int frameCount;
    //--------------------------------
    protected Transform tParent = null;
    protected string animatorStateName = null;
    //--------------------------------
    public EvtCreatePrefab()
    {
    }
    //--------------------------------
    public static EvtCreatePrefab create(string objName, GameObject objPrefab, Vector3 pos, Quaternion rot, Transform tParent, string animatorStateName)
    {
        EvtCreatePrefab evt = (EvtCreatePrefab)ScriptableObject.CreateInstance(typeof(EvtCreatePrefab));
        evt.objName = objName;
        evt.objPrefab = objPrefab;
        evt.pos = pos;
        evt.rot = rot;
        evt.tParent = tParent;
        evt.animatorStateName = animatorStateName;
        return evt;
    }
    //-------------------------------- 
    public override void onActivate(CutScene cs)
    {
        frameCount = 0;
        createMyPrefab();
    }
    //--------------------------------
    protected void createMyPrefab()
    {
        if (!isCreated)
        {
            // pos and rot matter only when no parent is given; with tParent set they are replaced
            // below by a zero local offset.
            GameObject go = Instantiate(objPrefab, pos, rot) as GameObject;
            if (objName.isValid())
            {
                go.name = objName;
            }
            else
            {
                // The fallback uses the prefab's own name, which also drops the "(Clone)" suffix
                // Instantiate adds.
                go.name = objPrefab.name;
            }
            // The CutSceneObject tag must be defined in the project's tag list, or assigning it
            // throws.
            go.tag = "CutSceneObject";
            
            //----------
            if (tParent != null)
            {
                go.transform.parent = tParent;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
            }
            //----------
            if (animatorStateName.isValid())
            {
                // This branch needs both an Animator and a GameModel on the prefab; the main
                // actor's customization is copied into the new model through a DataTable, after a
                // 0.2 cross-fade into the state.
                go.GetComponent<Animator>().CrossFade(animatorStateName, 0.2f);
                GameModel gm = go.GetComponent<GameModel>();
                DataTable dt = new DataTable();
                PlayerDataMgr.instance.mainActor.gameModel.storeCustomizationData(dt);
                gm.restoreCustomizationData(dt);
            }
        
            isCreated = true;
        }
    }
    //--------------------------------
    public override void onUpdate(CutScene cs)
    {
        ++frameCount;
        // The event completes on the third update after activation, since frameCount goes 1, 2, 3
        // and only 3 passes the check.
        if (frameCount > 2)
        {
            setComplete();
        }
    }
    //--------------------------------
    public override void onSkip(CutScene cs)
    {
        createMyPrefab();
    }
}
