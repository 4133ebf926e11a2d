using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps effect objects for reuse: an inactive one is handed out again before a new one is made
/// from its prefab, and a used one goes back inactive after its time.
/// </summary>
public class PoolManager : SingletonUnity<PoolManager>
{
    private Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// How many recycles each object has been given; only the latest one takes it back.
    /// </summary>
    private Dictionary<GameObject, int> recycleCounts = new Dictionary<GameObject, int>();

    /// <summary>
    /// An inactive pooled object of that prefab, or a new one; null when no prefab has the path.
    /// </summary>
    public GameObject ActiveGameObject(string path)
    {
        List<GameObject> pool = GetPool(path);
        pool.RemoveAll(o => o == null);
        foreach (GameObject pooled in pool)
        {
            if (!pooled.activeSelf)
            {
                return pooled;
            }
        }
        GameObject prefab = Resources.Load(path) as GameObject;
        if (prefab == null)
        {
            return null;
        }
        GameObject created = Instantiate(prefab) as GameObject;
        created.transform.parent = transform;
        pool.Add(created);
        return created;
    }

    /// <summary>
    /// Deactivates the object back into its pool after the given seconds; a new use cancels the
    /// recycle still pending from the last one.
    /// </summary>
    public void Destory(GameObject obj, string path, float time)
    {
        int count = 0;
        recycleCounts.TryGetValue(obj, out count);
        recycleCounts[obj] = count + 1;
        StartCoroutine(Recycle(obj, time, count + 1));
    }

    public void PreLoadGameObject(string path, int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject created = ActiveGameObject(path);
            if (created != null)
            {
                created.SetActiveRecursively(false);
            }
        }
    }

    private List<GameObject> GetPool(string path)
    {
        List<GameObject> pool = null;
        if (!pools.TryGetValue(path, out pool))
        {
            pool = new List<GameObject>();
            pools.Add(path, pool);
        }
        return pool;
    }

    private IEnumerator Recycle(GameObject obj, float time, int count)
    {
        if (time > 0)
        {
            yield return new WaitForSeconds(time);
        }
        if (obj != null && recycleCounts[obj] == count)
        {
            obj.SetActiveRecursively(false);
            obj.transform.parent = transform;
        }
    }
}
