// Stand-in for the Unity engine's services (Time, Input, Screen, Application, PlayerPrefs,
// Resources, Debug, render settings) and the parts the game's scripts touch (ParticleSystem,
// ParticleEmitter, Rigidbody, Renderer, Camera, Collider, Animation). Nothing is drawn; each part
// keeps the state that is set on it. UnityHost is the host program's handle on the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        /// <summary>Game time kept as a double, as Unity keeps it, so near-zero time scales still move it.</summary>
        internal static double exactTime;

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            exactTime += deltaTime;
            time = (float)exactTime;
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0f;
            exactTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode { None, A, Escape }

    public enum TouchPhase { Began, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        internal static bool nextHeld;
        internal static Vector3 nextPosition;
        static bool held, wasHeld;

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// No touches are ever reported here, unlike Unity on a touchscreen device.
        /// </summary>
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Only the left button (0) is tracked; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;

        internal static void BeginFrame()
        {
            keys.Clear();
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
            wasHeld = held;
            held = nextHeld;
            mousePosition = nextPosition;
        }

        internal static void EndFrame() => keys.Clear();

        internal static void Reset()
        {
            keys.Clear(); nextKeys.Clear();
            held = wasHeld = nextHeld = false;
            mousePosition = nextPosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        /// <summary>
        /// Fixed values: this stub always reports a Linux player outside the editor, whatever it
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static string loadedLevelName { get; internal set; } = string.Empty;
        /// <summary>
        /// The working directory, where Unity uses a per-user data folder.
        /// </summary>
        public static string persistentDataPath => Directory.GetCurrentDirectory();

        /// <summary>Ends the run: the host stops after this frame.</summary>
        public static void Quit() => UnityHost.HasQuit = true;

        /// <summary>Done at the end of the frame, as Unity does.</summary>
        public static void LoadLevel(string name) => Engine.loads.Add((name, new AsyncOperation(), false));

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.loads.Add((name, op, true));
            return op;
        }
    }

    public static class Debug
    {
        /// <summary>Logs go to standard error, as Unity keeps them apart from the game.</summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>Kept in memory; read at first use from, and written by Save to, PlayerPrefs.txt.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void SetString(string key, string value) => Values[key] = value ?? string.Empty;
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "=" + kv.Value));
        internal static void Forget() => values = null;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>A TextAsset from Resources/path.txt, a prefab from Resources/path.prefab, else null.</summary>
        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object asset)) return asset;
            string file = Path.Combine(Root, path);
            if (File.Exists(file + ".txt")) asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
            else if (File.Exists(file + ".prefab")) asset = new GameObject(Path.GetFileName(path), true) { prefabPath = file + ".prefab" };
            return assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        /// <summary>
        /// Nothing is unloaded: the cache keeps every asset it has loaded, and the operation is
        /// done at once.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    public static class RenderSettings
    {
        public static bool fog = true;
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f);
    }

    public class LightmapData { }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = { new LightmapData() };
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float playbackSpeed = 1f;
        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            isPlaying = true;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = true;
        }
        /// <summary>
        /// Stops only this system, whereas Unity's Stop also stops child systems by default.
        /// </summary>
        public void Stop() => isPlaying = false;
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
        public bool enabled = true;
        public void ClearParticles() { }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        /// <summary>The force added; the spin that torque gives is not kept.</summary>
        public Vector3 force;
        public void AddForce(float x, float y, float z) => force += new Vector3(x, y, z);
        public void AddRelativeForce(float x, float y, float z) => force += transform.rotation * new Vector3(x, y, z);
        public void AddTorque(float x, float y, float z) { }
        public void AddRelativeTorque(float x, float y, float z) { }
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color color) => colors[name] = color;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
    }

    public class Renderer : Component
    {
        public Material material { get; } = new Material();
        public bool enabled = true;
    }

    public class Collider : Component { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * (float)Math.PI / 180f);
            float x = (position.x / pixelWidth * 2f - 1f) * tan * pixelWidth / pixelHeight;
            float y = (position.y / pixelHeight * 2f - 1f) * tan;
            // The ray starts at the camera's position, not on the near clip plane as in Unity.
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }
    }

    public class AnimationState
    {
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public string clip = string.Empty;
        /// <summary>
        /// An unknown name makes and stores a new state, where Unity gives null.
        /// </summary>
        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState();
        public bool Play() => Play(clip);
        public bool Play(string name)
        {
            clip = name;
            _ = this[name];
            // Always true, whereas Unity returns false when the clip can't be played.
            return true;
        }
    }

    /// <summary>The host program's side of the engine: frames, scenes, input and a reset.</summary>
    public static class UnityHost
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static IReadOnlyList<string> Errors => Engine.errors;

        /// <summary>The game called Application.Quit.</summary>
        public static bool HasQuit { get; internal set; }

        public static void Scene(string name, Action build) => scenes[name] = build;

        public static void Frame(float deltaTime) => Engine.Frame(deltaTime);

        /// <summary>Input seen by the next frame: a key pressed, where the pointer is, whether it is held.</summary>
        public static void SetInput(KeyCode key, Vector3 pointer, bool held)
        {
            if (key != KeyCode.None) Input.nextKeys.Add(key);
            Input.nextPosition = pointer;
            Input.nextHeld = held;
        }

        public static IEnumerable<GameObject> Objects => Engine.objects.Where(o => !o.destroyed).ToList();

        /// <summary>Destroys every object, clears time, input, timers, scenes and the PlayerPrefs cache.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.objects.ToList()) if (go.transform.parent == null) Engine.DestroyObject(go);
            Engine.objects.Clear(); Engine.timers.Clear(); Engine.routines.Clear(); Engine.loads.Clear(); Engine.errors.Clear();
            scenes.Clear();
            Time.Reset(); Input.Reset(); PlayerPrefs.Forget();
            Application.loadedLevelName = string.Empty;
            HasQuit = false;
            RenderSettings.fog = true;
            RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f);
            LightmapSettings.lightmaps = new[] { new LightmapData() };
        }
    }
}
