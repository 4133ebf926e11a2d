// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour) with Unity's lifecycle, written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool keepOnLoad;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>A prefab loaded through Resources is built again from its file, named name(Clone).</summary>
        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only an object with a prefab file path can be copied here, so cloning a scene
            // object, or a component on one, throws NotSupportedException; Unity clones scene
            // objects as well.
            if (source == null || source.prefabPath == null)
            {
                throw new NotSupportedException("only prefabs loaded through Resources can be instantiated");
            }
            GameObject clone = Prefab.Build(source.prefabPath, source.name + "(Clone)");
            return original is Component c ? clone.GetComponent(c.GetType()) : clone;
        }

        public static void Destroy(Object o) => Destroy(o, 0f);

        public static void Destroy(Object o, float t)
        {
            if (o == null) return;
            if (t > 0f) { Engine.After(t, () => Destroy(o)); return; }
            if (o is GameObject go) Engine.DestroyObject(go);
            else if (o is Component c) Engine.DestroyComponent(c);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects)
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is T t && !c.destroyed) return t;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the bare name, where Unity appends the type in brackets, as in name
        /// (UnityEngine.GameObject).
        /// </summary>
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string prefabPath;
        internal bool isAsset;
        bool selfActive = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            components.Add(new Transform { gameObject = this });
            if (!asset) Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public Animation animation => GetComponent<Animation>();
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => !isAsset && !destroyed && selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Unity 4's active: reads the hierarchy state, sets the object's own flag.</summary>
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            Engine.Change(this, () => selfActive = value);
        }

        public void SetActiveRecursively(bool value)
        {
            Engine.Change(this, () => SetAll(this, value));
        }

        static void SetAll(GameObject go, bool value)
        {
            go.selfActive = value;
            foreach (Transform t in go.transform.children) SetAll(t.gameObject, value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            Engine.InitFields(c);
            components.Add(c);
            if (activeInHierarchy && !Prefab.building) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive) where T : Component
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform t in go.transform.children) Collect(t.gameObject, list, includeInactive);
        }

        /// <summary>
        /// The options argument is ignored, so nothing is reported when no component has the
        /// method, whereas Unity logs an error under RequireReceiver.
        /// </summary>
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !c.destroyed) Engine.Call(mb, method, value);
            }
        }

    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public Animation animation => gameObject.GetComponent<Animation>();
        public ParticleSystem particleSystem => gameObject.GetComponent<ParticleSystem>();
        public Camera camera => gameObject.GetComponent<Camera>();
        public Renderer renderer => gameObject.GetComponent<Renderer>();
        public Collider collider => gameObject.GetComponent<Collider>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T[] GetComponents<T>() where T : Component => gameObject.GetComponents<T>();
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(method, value, options);
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (parentTransform == value) return;
                // Only the parent link changes, so the local values are kept and the world
                // position moves; Unity's parent setter keeps the world position, rotation and
                // scale instead.
                Engine.Change(gameObject, () =>
                {
                    parentTransform?.children.Remove(this);
                    parentTransform = value;
                    value?.children.Add(this);
                });
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 position
        {
            // Parent scale is left out, so a scaled parent does not stretch its children's offsets
            // as it does in Unity.
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                {
                    if (value) Engine.Call(mb, "OnEnable");
                    else Engine.Call(mb, "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);

        public void Invoke(string method, float time)
        {
            Engine.timers.Add(new Engine.Timer { owner = this, method = method, at = Time.time + time });
        }

        public void CancelInvoke() => Engine.timers.RemoveAll(t => t.owner == this);

        public void CancelInvoke(string method) => Engine.timers.RemoveAll(t => t.owner == this && t.method == method);
    }
}
