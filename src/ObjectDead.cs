/*
 * Serializable holder pairing an ObjectPool reference with an ObjectPoolEntry reference.
 */
using UnityEngine;

[System.Serializable]
public class ObjectDead
{
    public ObjectPool pool;
    public ObjectPoolEntry entry;

    public ObjectDead()
    {

    }
}
