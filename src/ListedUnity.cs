using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps every enabled instance of T in ALL.
/// </summary>
public class ListedUnity<T> : MonoBehaviour where T : ListedUnity<T>
{
    public static List<T> ALL = new List<T>();

    protected virtual void OnEnable()
    {
        ALL.Add((T)this);
    }

    protected virtual void OnDisable()
    {
        ALL.Remove((T)this);
    }
}
