// Stand-in for the Unity player loop: the live objects, messages called by name, coroutines,
// Invoke, the frame (Start, FixedUpdate, Update, coroutines, Invoke, tweens) and scene loading.
// Also Time, Input, Screen, Application, Debug, PlayerPrefs, Resources and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the Unity player does for the game's objects; the host drives it.
    /// </summary>
    public static class Engine
    {
        public static List<GameObject> Objects = new List<GameObject>();
        /// <summary>
        /// Builds the named scene's objects; set by the host.
        /// </summary>
        public static Action<string> Builder;
        public static string SceneName = string.Empty;
        public static event Action Tick;
        internal static bool Loading;
        internal static double time;
        internal static int frame;
        static string pendingScene;

        internal class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float rate;
        }
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public Coroutine handle = new Coroutine();
            public int frame;
            public Func<bool> ready;
        }
        internal static List<Routine> Coroutines = new List<Routine>();
        internal static List<Pending> Invokes = new List<Pending>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int args = -1)
        {
            string key = type.FullName + "." + name + "/" + args;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && (args < 0 || m.GetParameters().Length >= args && m.GetParameters().Skip(args).All(p => p.IsOptional)))
                    .OrderBy(m => Math.Abs(m.GetParameters().Length - Math.Max(args, 0))).FirstOrDefault();
            }
            methods[key] = found;
            return found;
        }

        internal static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, 0);
            if (m != null && !c.destroyed) Call(c, m);
        }

        /// <summary>
        /// An exception in a message is logged and the frame goes on, as in Unity.
        /// </summary>
        static void Call(Component c, MethodInfo m)
        {
            try
            {
                // A message that returns an IEnumerator, such as a coroutine Start, is only called
                // and its body never runs, unlike Unity, which starts it as a coroutine.
                m.Invoke(c, m.GetParameters().Select(p => p.DefaultValue).ToArray());
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + " in " + c.GetType().Name + "." + m.Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
            }
        }

        static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled) Send(c, "OnEnable");
        }

        internal static void Added(Component c)
        {
            if (!Loading && c.gameObject.activeInHierarchy) Wake(c);
        }

        /// <summary>
        /// Wakes a tree that has just become active, or tells it that it is about to go inactive.
        /// </summary>
        internal static void SendToTree(GameObject go, string message, bool enabling)
        {
            if (Loading || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (enabling)
                {
                    Wake(c);
                }
                else if (c.awoken && c is Behaviour && (c as Behaviour).enabled)
                {
                    Send(c, message);
                    Coroutines.RemoveAll(r => r.owner == c);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) SendToTree(child.gameObject, message, enabling);
            }
        }

        /// <summary>
        /// Takes effect during the call: messages go out, the object leaves Objects, and its
        /// coroutines and invokes are dropped, whereas Unity's Destroy waits until after the
        /// current Update loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            GameObject go = o as GameObject;
            Component c = o as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
                if (go.activeInHierarchy) SendToTree(go, "OnDisable", false);
                foreach (Component part in go.components.ToArray()) Destroy(part);
                go.destroyed = true;
                Objects.Remove(go);
                go.transform.SetParent(null);
            }
            else if (c != null)
            {
                if (c.awoken && c is Behaviour && (c as Behaviour).isActiveAndEnabled && !c.gameObject.destroyed) Send(c, "OnDisable");
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                Coroutines.RemoveAll(r => r.owner == c);
                Invokes.RemoveAll(i => i.owner == c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        /// <summary>
        /// Clones a GameObject with its components and children; references inside the copied
        /// tree point at the copies, as in Unity.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject src = original as GameObject ?? (original is Component ? (original as Component).gameObject : null);
            if (src == null) return original.Clone();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, null, map);
            foreach (Object o in map.Values)
            {
                if (!(o is Component) || o is Transform) continue;
                for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    // Remaps every instance field, private or not, but only arrays among
                    // collections; Unity remaps serialized fields only, a List<T> of objects
                    // included, which here keeps pointing at the originals.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(o);
                        Object target;
                        if (v is Object && map.TryGetValue((Object)v, out target)) f.SetValue(o, target);
                        Array a = v as Array;
                        if (a != null && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                        {
                            a = (Array)a.Clone();
                            for (int i = 0; i < a.Length; i++)
                            {
                                if (a.GetValue(i) != null && map.TryGetValue((Object)a.GetValue(i), out target)) a.SetValue(target, i);
                            }
                            f.SetValue(o, a);
                        }
                    }
                }
            }
            SendToTree(copy, "OnEnable", true);
            return original is Component ? map[original] : copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name, where Unity appends "(Clone)" to the new root's
            // name.
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            if (!src.activeSelf) go.SetActive(false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.SetParent(parent);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)c.Clone();
                cc.gameObject = go;
                cc.awoken = false;
                cc.started = false;
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            Coroutines.Add(r);
            Advance(r);
            return r.handle;
        }

        static void Advance(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + " in a coroutine of " + r.owner.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                more = false;
            }
            if (!more)
            {
                r.handle.done = true;
                Coroutines.Remove(r);
                return;
            }
            object y = r.body.Current;
            r.frame = frame;
            WaitForSeconds wait = y as WaitForSeconds;
            Coroutine other = y as Coroutine;
            WWW www = y as WWW;
            if (wait != null)
            {
                double due = time + wait.seconds;
                r.ready = () => time >= due - 1e-6;
            }
            else if (other != null) r.ready = () => other.done;
            else if (www != null) r.ready = () => www.isDone;
            else r.ready = () => true;
        }

        static IEnumerable<Behaviour> Live()
        {
            return Objects.ToArray().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.ToArray()).OfType<Behaviour>().ToArray();
        }

        /// <summary>
        /// Runs one frame of fixedDeltaTime times timeScale.
        /// </summary>
        public static void Step()
        {
            frame++;
            // Every frame has the same length, fixedDeltaTime times timeScale, whereas Unity's
            // deltaTime follows the real time between frames.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            time += Time.deltaTime;
            foreach (Behaviour b in Live())
            {
                if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // No LateUpdate is sent and FixedUpdate runs exactly once a frame, whereas Unity sends
            // LateUpdate after Update and runs FixedUpdate as many times as fixed steps fit the
            // frame.
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                foreach (Behaviour b in Live())
                {
                    if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, message);
                }
            }
            foreach (Routine r in Coroutines.ToArray())
            {
                if (Coroutines.Contains(r) && r.frame < frame && r.ready()) Advance(r);
            }
            foreach (Pending p in Invokes.Where(i => i.due <= time + 1e-6).ToArray())
            {
                MethodInfo m = FindMethod(p.owner.GetType(), p.method, 0);
                // A repeating call catches up with the frame, as many times as its rate fits.
                while (Invokes.Contains(p) && p.due <= time + 1e-6)
                {
                    if (p.rate <= 0) Invokes.Remove(p);
                    p.due += p.rate;
                    if (m != null) Call(p.owner, m);
                }
            }
            if (Tick != null) Tick();
            Input.mouseDown = Input.mouseUp = false;
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        /// <summary>
        /// Destroys what is not kept across scenes, builds the named scene and wakes it.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.transform.parent == null && !go.keep) Destroy(go);
            }
            SceneName = name;
            Loading = true;
            try
            {
                Builder(name);
            }
            finally
            {
                Loading = false;
            }
            // A copy destroying itself in Awake leaves the list: walk a snapshot.
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.awoken) Wake(c);
                }
            }
        }

        internal static void RequestScene(string name) { pendingScene = name; }
    }

    public class Coroutine
    {
        internal bool done;
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    /// <summary>
    /// The host sets the mouse flags for one frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseUp;
        /// <summary>
        /// The button argument is ignored, so every button reads the same flag, unlike Unity, which
        /// tracks each button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return mouseDown; }
        public static bool GetMouseButtonUp(int button) { return mouseUp; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values the host may overwrite; in Unity these are read-only properties that report
        /// the real window size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PetGame");
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            // Settable here; Unity's persistentDataPath is read-only and chosen by the player.
            set { dataPath = value; }
        }
        /// <summary>
        /// Only prints the URL; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
    }

    /// <summary>
    /// Saved values in a plain text file under persistentDataPath, one "key=value" a line.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, string>();
                    if (File.Exists(loadedFrom))
                    {
                        foreach (string line in File.ReadAllLines(loadedFrom))
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
                        }
                    }
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Rewrites the whole file on every Set, whereas Unity keeps changes in memory until
            // Save or quitting.
            File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "=" + kv.Value));
        }

        static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

        /// <summary>
        /// All types share one string per key, so an int stored with SetInt also reads back through
        /// GetFloat and GetString; Unity keeps the type and returns the default for another type.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(Get(key), out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static float GetFloat(string key, float defaultValue = 0)
        {
            float v;
            return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    /// <summary>
    /// Assets by path, from a table the host fills; a GameObject put here is a prefab, out of
    /// the scene.
    /// </summary>
    public static class Resources
    {
        static Dictionary<string, Object> table = new Dictionary<string, Object>();

        public static void Add(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null) RemoveTree(go);
            table[path] = asset;
        }

        static void RemoveTree(GameObject go)
        {
            Engine.Objects.Remove(go);
            foreach (Transform child in go.transform.children) RemoveTree(child.gameObject);
        }

        public static Object Load(string path) { Object o; return table.TryGetValue(path, out o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads at the end of the frame, as Unity does.
        /// </summary>
        public static void LoadScene(string name) { Engine.RequestScene(name); }
    }
}
