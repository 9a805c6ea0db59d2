// Stand-in for the Cartoon FX effect spawner: a pool of clones per prefab.
using System.Collections.Generic;
using UnityEngine;

public class CFX_SpawnSystem
{
    private static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>
    /// Hands out an inactive clone of the prefab from its pool, or a new one when all are in use.
    /// </summary>
    public static GameObject GetNextObject(GameObject sourceObj, bool activateObject)
    {
        if (!pools.TryGetValue(sourceObj, out List<GameObject> pool))
        {
            pool = new List<GameObject>();
            pools[sourceObj] = pool;
        }
        pool.RemoveAll(item => item == null);

        GameObject clone = pool.Find(item => !item.activeSelf);
        if (clone == null)
        {
            clone = Object.Instantiate(sourceObj);
            clone.SetActive(false);
            pool.Add(clone);
        }
        clone.SetActive(activateObject);
        return clone;
    }
}
