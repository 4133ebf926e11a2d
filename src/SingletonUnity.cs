using UnityEngine;

/// <summary>
/// A script of which one lives at a time. Instance finds the live one, or makes an object that
/// holds it; Awake and OnDestroy set and clear it.
/// </summary>
public class SingletonUnity<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Object.FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }

    public static bool Exists
    {
        get { return instance != null; }
    }

    protected virtual void Awake()
    {
        instance = this as T;
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
