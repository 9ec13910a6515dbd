// Stand-in for the engine's player loop and services (UnityEngine). No engine is rebuilt: this runs
// the scripts frame by frame (Awake, Start, FixedUpdate, physics, Update, coroutines, LateUpdate,
// then end-of-frame Destroy and level loads), and keeps time, input, prefs and the log. The host
// registers a builder for each scene and drives Frame().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingLevel;
        static float fixedTime;
        internal static int frameCount;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>True while a coroutine waits for a web request or a level load is pending.</summary>
        public static bool Busy { get { return pendingLevel != null || coroutines.Any(c => c.waitFor is WWW); } }

        public static void Frame()
        {
            frameCount++;
            // Each frame advances a fixed 1/60 s scaled by timeScale, unlike Unity, which measures
            // the real time since the last frame. At timeScale 1, six frames run five 0.02 s fixed
            // steps, and the first frame runs none. At timeScale 0, deltaTime is 0 and FixedUpdate
            // never runs.
            float dt = FrameTime * Time.timeScale;
            Time.deltaTime = dt;
            Time.time += dt;
            StartPending();
            fixedTime += dt;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || c.done) { coroutines.Remove(c); continue; }
                if (c.frame == frameCount || c.waitFor is Coroutine inner && !inner.done) continue;
                if (c.waitFor is WWW www) www.Wait();
                c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            Broadcast("LateUpdate");
            Input.EndFrame();
            EndFrame();
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        public static void Load(string level)
        {
            Debug.Log("Loading level " + level);
            foreach (GameObject o in objects.ToArray())
            {
                if (o.transform.parent == null && !o.keep) DestroyTree(o);
            }
            Application.loadedLevelName = level;
            scenes[level]();
            StartPending();
        }

        /// <summary>Clears every object, prefs, time, input and log, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToArray()) DestroyTree(o);
            coroutines.Clear();
            toDestroy.Clear();
            pendingLevel = null;
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            Time.time = fixedTime = 0;
            Input.Reset();
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.quit = false;
            Application.openedURL = null;
            Debug.lines.Clear();
        }

        /// <summary>Takes an object and its children out of the scene, to serve as a prefab.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
            return go;
        }

        public static GameObject[] Find(string name)
        {
            return objects.Where(o => o.name == name && o.activeInHierarchy).ToArray();
        }

        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o.activeInHierarchy); } }

        internal static GameObject Root(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            return go;
        }

        static void EndFrame()
        {
            foreach (Object o in toDestroy.ToArray())
            {
                if (o is GameObject go) DestroyTree(go);
                else if (o is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; }
            }
            toDestroy.Clear();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                Load(level);
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            if (go.transform.parent != null) go.transform.parent = null;
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
        }

        static List<Behaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Behaviour>().ToList();
        }

        static void StartPending()
        {
            foreach (Behaviour b in Live().Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
            foreach (Behaviour b in Live().Where(b => !b.started && b.enabled))
            {
                b.started = true;
                Call(b, "Start", null);
            }
        }

        static void Broadcast(string method)
        {
            foreach (Behaviour b in Live())
            {
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, method, null);
            }
        }

        /// <summary>Calls a message method of any visibility; an exception is logged and ends only this call.</summary>
        internal static void Call(Component c, string name, object arg)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("Exception in " + type.Name + "." + name + ": " + e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime = Engine.FrameTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        /// <summary>
        /// Time.time stays at the frame's time during FixedUpdate here, whereas Unity returns
        /// fixedTime from inside FixedUpdate.
        /// </summary>
        public static float time;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 800 by 480, unlike Unity, which reports the real screen or window
        /// size.
        /// </summary>
        public static int width = 800;
        public static int height = 480;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>
    /// Only these keys exist, numbered from 0 in this order, so their int values differ from
    /// Unity's KeyCode, where Return is 13.
    /// </summary>
    public enum KeyCode { None, Return, Escape, Space, A, D, W, S, UpArrow, DownArrow, RightArrow, LeftArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Keys, touches and tilt as the host sets them; key downs and ups last one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
        public static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
            acceleration = Vector3.zero;
            touches = new Touch[0];
        }
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string loadedLevelName;
        public static bool quit;
        public static string openedURL;

        public static void LoadLevel(string name) { Engine.pendingLevel = name; }

        /// <summary>
        /// Quit only logs and sets quit, and frames keep running when the host calls Frame, unlike
        /// Unity, where the player closes.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quit = true;
        }

        /// <summary>
        /// OpenURL only logs and records the URL, and no browser opens, unlike Unity.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
            openedURL = url;
        }
    }

    /// <summary>Prefs in memory; a missing key (or one of another type) gives 0, 0f or "".</summary>
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> All = new SortedDictionary<string, object>();
        public static int GetInt(string key) { return All.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return All.TryGetValue(key, out object v) && v is float f ? f : 0f; }
        public static string GetString(string key) { return All.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { All[key] = value; }
        public static void SetFloat(string key, float value) { All[key] = value; }
        public static void SetString(string key, string value) { All[key] = value; }
        public static void DeleteAll() { All.Clear(); }
    }

    public static class Debug
    {
        public static readonly List<string> lines = new List<string>();

        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            lines.Add(line);
            Console.WriteLine(line);
        }
    }

    /// <summary>The device id comes from the DEVICE_ID setting, so two devices can be tried on one machine.</summary>
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Environment.GetEnvironmentVariable("DEVICE_ID") ?? "device-1"; }
        }
    }
}
