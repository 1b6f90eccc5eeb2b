/*
 * Reuses instances of prefabs. Spawn returns the most recently recycled copy of the prefab,
 * reparented and reactivated, or instantiates a new one and records which prefab it came from.
 * Recycle deactivates an instance and files it under that prefab. Only instances created by Spawn
 * can be recycled, since Recycle's prefab lookup throws for any other.
 */
using System.Collections.Generic;
using UnityEngine;

//##########################################################

public class ObjectPool : Singleton<ObjectPool> {
    private readonly Dictionary<Component, List<Component>> mRecycled = new Dictionary<Component, List<Component>>();
    private readonly Dictionary<Component, Component> mPrefabOfSpawned = new Dictionary<Component, Component>();

    //##########################################################
    // Hands back a recycled copy of the prefab before making a new one.
    public T Spawn<T>(T prefab, Transform parent) where T : Component {
        List<Component> recycled;
        if (mRecycled.TryGetValue(prefab, out recycled) && recycled.Count > 0) {
            T spawned = (T)recycled[recycled.Count - 1];
            recycled.RemoveAt(recycled.Count - 1);
            // Passing false keeps the local position, rotation and scale instead of the world
            // ones.
            spawned.transform.SetParent(parent, false);
            spawned.gameObject.SetActive(true);
            return spawned;
        }
        T created = Object.Instantiate(prefab, parent);
        // Only new instances are recorded; a reused one keeps the entry made when it was created.
        mPrefabOfSpawned[created] = prefab;
        return created;
    }

    //##########################################################
    public void Recycle(Component spawned) {
        spawned.gameObject.SetActive(false);
        Component prefab = mPrefabOfSpawned[spawned];
        if (!mRecycled.ContainsKey(prefab)) {
            mRecycled[prefab] = new List<Component>();
        }
        mRecycled[prefab].Add(spawned);
    }
}
