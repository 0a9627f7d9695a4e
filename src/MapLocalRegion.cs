/*
 * Tracks the player's position on a local map for a trigger region. When the current actor enters
 * the trigger, it records the scene name. It then passes the scene's map texture, the group id and
 * this region to the overlay found in Start. While the region is enabled, a coroutine runs once
 * per second to turn the actor's world position into normalized coordinates within this collider's
 * bounds and store them.
 */
using UnityEngine;
using System.Collections;

public class MapLocalRegion : MonoBehaviour
{
    public string groupId;
    protected GuiMapLocalOverlay localMap;
    private Vector2 tmpMapPos;
    
    // Use this for initialization
    void Start()
    {
        localMap = (GuiMapLocalOverlay)FindObjectOfType(typeof(GuiMapLocalOverlay));
    }

    void OnEnable()
    {
        if (GameMgr.instance == null)
        {
            return;
        }
        
        StartCoroutine(doMapPosUpdate());
    }
    
    void OnTriggerEnter(Collider other)
    {
        if (GameMgr.instance == null)
        {
            return;
        }
        
        if (other.gameObject != PlayerInterface.instance.currentActor.gameObject)
            return;
        
        PlayerDataMgr.instance.mapScene = Application.loadedLevelName;
        
        localMap.loadMapTexture( Application.loadedLevelName );
        localMap.groupId = groupId;
        localMap.setCurrentRegion(this);
    }
    
    public void updateMapPos()
    {
        // While the actor is outside the bounds, the stored map position keeps its last value.
        if (calcMapPos( PlayerInterface.instance.currentActor.myTransform.position, out tmpMapPos) )
            PlayerDataMgr.instance.mapPos = tmpMapPos;
    }
    
    IEnumerator doMapPosUpdate()
    {
        while(true)
        {
            updateMapPos();
            yield return new WaitForSeconds(1);
        }
    }
 
    public virtual bool calcMapPos(Vector3 pos, out Vector2 mapPos)
    {
        if (GetComponent<Collider>().bounds.Contains(pos) ) {
            mapPos = Vector2.zero;
            // X and Z are mapped onto 0..1 across the bounds, so min.x 10, size.x 20 and pos.x 15
            // give 0.25.
            mapPos.x = (pos.x - GetComponent<Collider>().bounds.min.x) / (GetComponent<Collider>().bounds.size.x/1);
            mapPos.y = (pos.z - GetComponent<Collider>().bounds.min.z) / (GetComponent<Collider>().bounds.size.z/1);
            
            return true;
        }
        
        mapPos = Vector2.zero;
        
        return false;
        
    }
    
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject != PlayerInterface.instance.currentActor.gameObject)
            return;
        
    }
}
