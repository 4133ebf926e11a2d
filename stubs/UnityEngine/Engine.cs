// Stand-in for the Unity engine's player loop: lifecycle messages, coroutines, Invoke, scene
// loading and the prefab builder. Not Unity's code; written from what the game's scripts expect.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>
    /// Runs game scripts on a simple frame loop. Frame advances time, then sends Start and Update
    /// to running scripts, fires due Invoke timers, steps coroutines whose wait is over, and
    /// finally performs queued scene loads. Change, Wake and DestroyObject send the awake, enable,
    /// disable and destroy messages around activation and removal. Prefab builds object trees from
    /// a plain-text file, binds public fields by object name, and then wakes the result.
    /// </summary>
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal bool done;
        internal int resumeFrame = -1;
        internal double resumeTime = -1;
        internal Coroutine waitRoutine;
        internal AsyncOperation waitOperation;

        internal bool Ready()
        {
            if (waitRoutine != null) return waitRoutine.done;
            if (waitOperation != null) return waitOperation.isDone;
            if (resumeTime >= 0) return Time.exactTime >= resumeTime;
            return Time.frameCount >= resumeFrame;
        }
    }

    internal static class Engine
    {
        internal class Timer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal Action action;
            internal float at;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(string name, AsyncOperation op, bool additive)> loads = new List<(string, AsyncOperation, bool)>();
        internal static readonly List<string> errors = new List<string>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static void After(float seconds, Action action) => timers.Add(new Timer { action = action, at = Time.time + seconds });

        static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            void Walk(GameObject g) { list.Add(g); foreach (Transform t in g.transform.children.ToList()) Walk(t.gameObject); }
            Walk(go);
            return list;
        }

        /// <summary>Runs a change to activation or parenting and sends the messages Unity sends for it.</summary>
        internal static void Change(GameObject go, Action change)
        {
            if (Prefab.building || go.isAsset) { change(); return; }
            List<GameObject> tree = Subtree(go);
            bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now == before[i]) continue;
                foreach (MonoBehaviour mb in tree[i].components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed) continue;
                    if (now) Wake(mb);
                    else if (mb.awoken && mb.enabled)
                    {
                        Call(mb, "OnDisable");
                        routines.RemoveAll(r => r.owner == mb);
                    }
                }
            }
        }

        internal static void WakeTree(GameObject go)
        {
            foreach (GameObject g in Subtree(go))
            {
                if (!g.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
            }
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        /// <summary>Unity fills public lists, arrays and strings of a script; so does this.</summary>
        internal static void InitFields(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(c) != null || f.IsInitOnly) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, string.Empty);
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        static MethodInfo Find(Type type, string name, bool withArgument)
        {
            if (methods.TryGetValue((type, name, withArgument), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == (withArgument ? 1 : 0)) { found = m; break; }
                }
                if (found != null) break;
            }
            methods[(type, name, withArgument)] = found;
            return found;
        }

        /// <summary>Calls a script's method by name whatever its access, as Unity's messages do.</summary>
        internal static object Call(MonoBehaviour mb, string name, object argument = null)
        {
            MethodInfo m = argument != null ? Find(mb.GetType(), name, true) ?? Find(mb.GetType(), name, false) : Find(mb.GetType(), name, false) ?? Find(mb.GetType(), name, true);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { argument } : null);
            }
            catch (TargetInvocationException e)
            {
                string text = mb.GetType().Name + "." + name + ": " + e.InnerException;
                errors.Add(text);
                Console.Error.WriteLine(text);
                return null;
            }
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine r = new Coroutine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r;
        }

        static void Step(Coroutine r)
        {
            r.resumeFrame = -1; r.resumeTime = -1f; r.waitRoutine = null; r.waitOperation = null;
            while (true)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    errors.Add(e.ToString());
                    Console.Error.WriteLine(e);
                    r.done = true;
                    return;
                }
                if (!moved)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) { r.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) r.resumeTime = Time.exactTime + w.seconds;
                else if (y is Coroutine c) r.waitRoutine = c;
                else if (y is AsyncOperation op) r.waitOperation = op;
                else r.resumeFrame = Time.frameCount + 1;
                return;
            }
        }

        internal static void Frame(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.started && Running(mb)) { mb.started = true; Call(mb, "Start"); }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (mb.started && Running(mb)) Call(mb, "Update");
            }
            foreach (Timer t in timers.ToList())
            {
                if (t.at > Time.time || !timers.Contains(t)) continue;
                timers.Remove(t);
                if (t.action != null) t.action();
                else if (!t.owner.destroyed) Call(t.owner, t.method);
            }
            foreach (Coroutine r in routines.ToList())
            {
                if (r.done || r.owner.destroyed || !routines.Contains(r)) continue;
                if (r.Ready()) Step(r);
            }
            routines.RemoveAll(r => r.done || r.owner.destroyed);
            LoadPending();
            Input.EndFrame();
        }

        static bool Running(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Live() => objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void LoadPending()
        {
            while (loads.Count > 0)
            {
                var (name, op, additive) = loads[0];
                loads.RemoveAt(0);
                if (!additive)
                {
                    foreach (GameObject go in objects.ToList())
                    {
                        if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyObject(go);
                    }
                    Application.loadedLevelName = name;
                }
                // An unregistered name here still clears the old scene and marks the load done,
                // with only a log line. Unity instead reports an error and keeps the current
                // scene.
                if (UnityHost.scenes.TryGetValue(name, out Action build)) build();
                else Debug.Log("scene not registered: " + name);
                op.isDone = true;
                if (!additive)
                {
                    int index = UnityHost.scenes.Keys.ToList().IndexOf(name);
                    foreach (MonoBehaviour mb in Live()) if (Running(mb)) Call(mb, "OnLevelWasLoaded", index);
                }
            }
        }

        /// <summary>
        /// Everything here happens at once, including the OnDisable and OnDestroy calls. Unity's
        /// Object.Destroy leaves the object in place until the end of the current frame.
        /// </summary>
        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            List<GameObject> tree = Subtree(go);
            foreach (GameObject g in tree)
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.awoken && mb.enabled && g.activeInHierarchy) Call(mb, "OnDisable");
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
            }
            go.transform.parent?.children.Remove(go.transform);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            timers.RemoveAll(t => t.owner != null && t.owner.destroyed);
            routines.RemoveAll(r => r.owner.destroyed);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }
    }

    /// <summary>
    /// Builds a prefab from its plain-text file (Resources/&lt;path&gt;.prefab): one object a line,
    /// "path: Component Component(argument)", the first line ": ..." for the root, a path starting
    /// with "-" for an object that starts inactive; then binds every
    /// public field named after an object (or Name[i] for an array element) and wakes the root.
    /// </summary>
    internal static class Prefab
    {
        internal static bool building;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly Regex token = new Regex(@"(\w+)(?:\(([^)]*)\))?");

        static Type Resolve(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name))
                .FirstOrDefault(x => x != null && typeof(Component).IsAssignableFrom(x));
            return types[name] = t ?? throw new InvalidOperationException("unknown component " + name);
        }

        internal static GameObject Build(string file, string rootName)
        {
            bool outer = !building;
            building = true;
            GameObject root = new GameObject(rootName);
            List<GameObject> all = new List<GameObject> { root };
            Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject> { [""] = root };
            try
            {
                foreach (string raw in File.ReadAllLines(file))
                {
                    string line = raw.Split('#')[0].Trim();
                    int colon = line.IndexOf(':');
                    if (colon < 0) continue;
                    string path = line.Substring(0, colon).Trim();
                    bool hidden = path.StartsWith("-");
                    path = path.TrimStart('-');
                    GameObject go = root;
                    if (path.Length > 0)
                    {
                        int slash = path.LastIndexOf('/');
                        go = new GameObject(path.Substring(slash + 1));
                        go.transform.parent = byPath[slash < 0 ? "" : path.Substring(0, slash)].transform;
                        byPath[path] = go;
                        all.Add(go);
                    }
                    if (hidden) go.SetActive(false);
                    foreach (Match m in token.Matches(line.Substring(colon + 1)))
                    {
                        Component c = go.AddComponent(Resolve(m.Groups[1].Value));
                        if (m.Groups[2].Success)
                        {
                            c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).First(f => f.FieldType == typeof(string)).SetValue(c, m.Groups[2].Value);
                        }
                    }
                }
                foreach (Component c in all.SelectMany(o => o.components).ToList()) Bind(c, all);
            }
            finally
            {
                building = !outer;
            }
            if (outer) Engine.WakeTree(root);
            return root;
        }

        static object Target(GameObject go, Type type) => type == typeof(GameObject) ? go : (object)go.GetComponent(type);

        static void Bind(Component c, List<GameObject> all)
        {
            if (c is Transform) return;
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if (t.IsArray && typeof(Object).IsAssignableFrom(t.GetElementType()))
                {
                    List<(int, GameObject)> items = new List<(int, GameObject)>();
                    foreach (GameObject go in all)
                    {
                        if (go.name.StartsWith(f.Name + "[") && go.name.EndsWith("]") && int.TryParse(go.name.Substring(f.Name.Length + 1).TrimEnd(']'), out int i)) items.Add((i, go));
                    }
                    if (items.Count == 0) continue;
                    Array array = Array.CreateInstance(t.GetElementType(), items.Max(x => x.Item1) + 1);
                    foreach (var (i, go) in items) array.SetValue(Target(go, t.GetElementType()), i);
                    f.SetValue(c, array);
                }
                else if (typeof(Object).IsAssignableFrom(t))
                {
                    GameObject go = all.FirstOrDefault(o => o.name == f.Name);
                    if (go != null) f.SetValue(c, Target(go, t));
                }
            }
        }
    }
}
