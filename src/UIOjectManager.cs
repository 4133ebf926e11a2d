/*
 * Caches UI panel GameObjects by name. The first time a name is requested, the prefab is loaded
 * from the Resources folder UI/; afterwards the kept instance is reused. States and UIManager call
 * FindComponent on every transition, so after the first lookup each call is a linear search of
 * mGameObejcts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIOjectManager : SingletonUnity<UIOjectManager>
{
    #region implemented abstract members of Singleton

    public List<GameObject> mGameObejcts;

    private string path = "UI/";

    protected override void Awake()
    {
        base.Awake();

        Debug.Log("UIOjectManager");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    #endregion

    #region public methods

    public T FindComponent<T>(string name) where T : UnityEngine.Component
    {
        // Names must match GameObject.name exactly; destroyed and unnamed entries are skipped.
        GameObject obj = FindGameObject(name, mGameObejcts);


        if (obj != null)
        {
            // Returns null if the found object has no component of type T.
            return obj.GetComponent(typeof(T)) as T;

        }
        else
        {
            // 实例化新的
            GameObject prefab = Resources.Load(path + name) as GameObject;
            // Example: FindComponent<UIObject>("UIPause") with no cached match loads UI/UIPause,
            // clones it under this manager at unit scale and caches the clone.
            GameObject game = GameObject.Instantiate(prefab) as GameObject;

            game.transform.parent = this.transform;
            game.transform.localScale = Vector3.one;

            // The clone is kept under the plain name, so later lookups find it again.
            game.name = name;
            mGameObejcts.Add(game);

            return game.GetComponent(typeof(T)) as T;
        }
    }

    /// <summary>
    /// Dropping an entry means the next lookup of that name loads a fresh copy.
    /// </summary>
    public void Remove(GameObject obj)
    {
        mGameObejcts.Remove(obj);
    }

    public static GameObject FindGameObject(string name, List<GameObject> list)
    {
        GameObject go = null;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject obj = list[i];
            if (obj != null && !string.IsNullOrEmpty(obj.name) && obj.name.Equals(name))
            {
                go = obj;
                break;
            }
        }

        return go;
    }


    #endregion
}
