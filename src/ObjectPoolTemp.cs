/*
 * Same pooling as ObjectPool, but parented under ObjectPoolMgrTemp's root and returned through it.
 * New objects are not marked DontDestroyOnLoad, so they are unloaded with their scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolTemp
{
    public string poolName;
    public GameObject objSource;
    /// <summary>
    /// Incremented once per addObject call.
    /// </summary>
    public int totalSize;
    public bool autoExpand;
    public List<ObjectPoolEntry> list = new List<ObjectPoolEntry>();

    protected ObjectPoolEntryInitializer myInitializer;

    public ObjectPoolTemp(string poolName, GameObject src)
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
            // Strips everything up to and including the first slash: "ui/icon" becomes "icon".
            newName = newName.Substring(newName.IndexOf("/") + 1);
        }
        newEntry.obj.name = newName;

        newEntry.obj.transform.parent = ObjectPoolMgrTemp.instance.tPoolRoot;
        // GetComponent yields null if the source lacks PoolObject.
        newEntry.poolable = newEntry.obj.GetComponent<PoolObject>();

        this.list.Add(newEntry);
        this.totalSize++;

        if (myInitializer != null)
        {
            // Called after the entry is listed, so the initializer sees the new object already
            // parented.
            myInitializer.initPoolObject(newEntry.obj);
        }

        return newEntry;
    }

    public void reset()
    {
        foreach (ObjectPoolEntry entry in this.list)
        {
            // Inactive objects are skipped because they already count as available.
            if (entry.obj.activeInHierarchy)
            {
                ObjectPoolMgrTemp.instance.returnObject(entry.obj);
            }
        }
    }

    public void destroy()
    {
        foreach (ObjectPoolEntry entry in this.list)
        {
            // Entries stay in the list after their objects are destroyed.
            GameObject.Destroy(entry.obj);
        }
    }

    public void setInitializer(ObjectPoolEntryInitializer initializer)
    {
        myInitializer = initializer;
    }

}
