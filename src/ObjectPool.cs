/*
 * Keeps instantiated copies of one source GameObject for reuse. addObject clones the source, names
 * the clone from poolName, parents it under ObjectPoolMgr's root, caches its PoolObject, records
 * the entry, runs the optional initializer and keeps it alive across scene loads. reset hands
 * active objects back through the manager, and destroy destroys every pooled object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolEntry
{
    public GameObject obj;
    public PoolObject poolable;

    public bool sendNotifyMsg;

    public ObjectPoolEntry()
    {
    }
}

public class ObjectPool
{
    public string poolName;
    public GameObject objSource;
    /// <summary>
    /// Counts objects added through addObject; it starts at 0.
    /// </summary>
    public int totalSize;
    public bool autoExpand;
    public List<ObjectPoolEntry> list = new List<ObjectPoolEntry>();

    protected ObjectPoolEntryInitializer myInitializer;


    public ObjectPool(string poolName, GameObject src) // constructor
    {
        this.poolName = poolName;
        this.objSource = src;
        this.autoExpand = false;
    }

    public ObjectPoolEntry addObject()
    {
        ObjectPoolEntry newEntry = new ObjectPoolEntry();

        newEntry.obj = (GameObject)Object.Instantiate(objSource);
        string newName = poolName;
        if (newName.Contains("/") == true)
        {
            // Keeps the text after the first slash: "fx/hit/big" becomes "hit/big".
            newName = newName.Substring(newName.IndexOf("/") + 1);
        }
        newEntry.obj.name = newName;

        newEntry.obj.transform.parent = ObjectPoolMgr.instance.tPoolRoot;
        // Null when the source has no PoolObject component.
        newEntry.poolable = newEntry.obj.GetComponent<PoolObject>();

        this.list.Add(newEntry);
        this.totalSize++;

        // Runs after parenting and registration, so the initializer sees an object that is already
        // pooled.
        if (myInitializer != null)
        {
            myInitializer.initPoolObject(newEntry.obj);
        }

        GameObject.DontDestroyOnLoad(newEntry.obj);
        return newEntry;
    }

    public void reset()
    {
        foreach (ObjectPoolEntry entry in this.list)
        {
            // Only objects active in the hierarchy are returned; inactive ones are treated as
            // already free.
            if (entry.obj.activeInHierarchy)
            {
                ObjectPoolMgr.instance.returnObject(entry.obj);
            }
        }
    }

    public void destroy()
    {
        foreach (ObjectPoolEntry entry in this.list)
        {
            // The list is not cleared, so its entries keep references to destroyed objects.
            GameObject.Destroy(entry.obj);
        }
    }

    public void setInitializer(ObjectPoolEntryInitializer initializer)
    {
        myInitializer = initializer;
    }

}
