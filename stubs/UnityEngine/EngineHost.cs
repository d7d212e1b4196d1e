// Stands in for the Unity engine's player loop: the host program registers scenes, presses keys and
// runs frames; scripts' messages are called as Unity calls them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>> invokes = new List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static int suspended, activeScene = -1, pendingScene = -1;
        internal static float time;

        /// <summary>What played since the host last cleared it: sounds, animator states, particles, URLs.</summary>
        public static readonly List<string> Played = new List<string>();
        public static bool QuitRequested;

        /// <summary>The active scene's root objects that are active, in hierarchy order.</summary>
        public static IEnumerable<GameObject> Roots { get { return roots.Where(r => r.active && !r.isPrefab && !r.destroyed).ToList(); } }

        /// <summary>Registers a scene builder; the order of registration is the build order.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>An object outside the scene, to be instantiated: its scripts do not run.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            var prefab = new GameObject(name, components);
            prefab.isPrefab = true;
            roots.Remove(prefab);
            return prefab;
        }

        /// <summary>The first object of that name in the scene, active or not.</summary>
        public static GameObject Find(string name)
        {
            return roots.Where(r => !r.isPrefab).SelectMany(r => r.Hierarchy()).FirstOrDefault(g => g.name == name);
        }

        /// <summary>The object and all its descendants, active or not, in hierarchy order.</summary>
        public static IEnumerable<GameObject> Hierarchy(this GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in child.gameObject.Hierarchy())
                    yield return g;
        }

        /// <summary>Presses a key, or the first key of an Input Manager button or axis, for one frame.</summary>
        public static bool Press(string name)
        {
            KeyCode[] keys;
            if (Input.buttons.TryGetValue(name, out keys) || Input.axes.TryGetValue(name, out keys))
                name = keys[0].ToString();
            KeyCode key;
            if (!Enum.TryParse(name, true, out key))
                return false;
            Input.down.Add(key);
            return true;
        }

        public static void MapButton(string name, params KeyCode[] keys) { Input.buttons[name] = keys; }
        public static void MapAxis(string name, KeyCode positive, KeyCode negative) { Input.axes[name] = new[] { positive, negative }; }

        public static string PlayerPrefsFile { get { return PlayerPrefs.file; } set { PlayerPrefs.file = value; PlayerPrefs.values = null; } }

        /// <summary>One frame of 1/50 s: Start, FixedUpdate and physics, Update, Invokes, LateUpdate,
        /// rendering, destruction, then a pending scene load.</summary>
        public static void Frame()
        {
            foreach (var b in behaviours.ToList().Where(b => b.enabledCalled && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate runs exactly once every frame here, whereas Unity runs it zero or more
            // times per frame, depending on the time elapsed.
            RunMessage("FixedUpdate");
            if (Physics2D.autoSimulation)
                foreach (var force in Object.FindObjectsOfType<ConstantForce2D>().Where(f => f.enabled))
                    force.Step();
            RunMessage("Update");
            time += Time.deltaTime;
            foreach (var invoke in invokes.Where(i => i.Key <= time).OrderBy(i => i.Key).ToList())
            {
                invokes.Remove(invoke);
                if (!invoke.Value.Key.destroyed)
                    Call(invoke.Value.Key, invoke.Value.Value);
            }
            RunMessage("LateUpdate");
            foreach (var system in Object.FindObjectsOfType<ParticleSystem>())
                system.Step(Time.deltaTime);
            foreach (var camera in Object.FindObjectsOfType<Camera>().Where(c => c.enabled))
            {
                camera.Render();
                foreach (var b in camera.GetComponents<MonoBehaviour>().Where(b => b.enabledCalled))
                    Call(b, "OnPostRender");
            }
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (pendingScene >= 0)
                LoadPendingScene();
            Input.previous = Input.down;
            Input.down = new HashSet<KeyCode>();
        }

        private static void RunMessage(string message)
        {
            foreach (var b in behaviours.ToList().Where(b => b.enabledCalled && b.started))
                Call(b, message);
        }

        private static void LoadPendingScene()
        {
            foreach (var root in roots.Where(r => !r.isPrefab).ToList())
                DestroyNow(root);
            activeScene = pendingScene;
            pendingScene = -1;
            // As in a loaded scene, every field is set before the first Awake.
            suspended++;
            try
            {
                scenes[activeScene].Value();
            }
            finally
            {
                suspended--;
            }
            foreach (var root in roots.ToList())
                Sync(root);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList())
                    DestroyNow(c);
                go.destroyed = true;
                if (go.transform.parent == null)
                    roots.Remove(go);
                else
                    go.transform.parent.children.Remove(go.transform);
                return;
            }
            if (obj is Behaviour b)
            {
                if (b.enabledCalled)
                {
                    b.enabledCalled = false;
                    Call(b, "OnDisable");
                }
                if (b.awoken)
                    Call(b, "OnDestroy");
                behaviours.Remove(b);
            }
            obj.destroyed = true;
            if (obj is Component component && !component.gameObject.destroyed && !(obj is Transform))
                component.gameObject.components.Remove(component);
        }

        // Brings the messages of the object's subtree up to date: Awake once when live, OnEnable and
        // OnDisable as the script becomes live and enabled or stops being so.
        internal static void Sync(GameObject go)
        {
            if (suspended > 0)
                return;
            foreach (var b in go.components.OfType<Behaviour>().ToList())
                Sync(b);
            foreach (var child in go.transform.children.ToList())
                Sync(child.gameObject);
        }

        internal static void Sync(Behaviour b)
        {
            if (suspended > 0 || b.destroyed)
                return;
            if (!b.awoken && b.gameObject.Live)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool live = b.awoken && b.enabledField && b.gameObject.Live;
            if (live && !b.enabledCalled)
            {
                b.enabledCalled = true;
                Call(b, "OnEnable");
            }
            else if (!live && b.enabledCalled)
            {
                b.enabledCalled = false;
                Call(b, "OnDisable");
            }
        }

        // Calls a script's method by name, public or private, wherever it is declared in the class's
        // base chain. An exception is logged and the game goes on, as in Unity.
        internal static void Call(Behaviour target, string name, params object[] args)
        {
            string key = target.GetType().FullName + "." + name + "/" + args.Length;
            if (!methods.TryGetValue(key, out var method))
            {
                for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void RequestScene(int index) { pendingScene = index; }
    }

    public static class Time
    {
        /// <summary>
        /// A writable field fixed at 0.02 s, one 50th of a second; Unity's Time.deltaTime is
        /// read-only and varies from frame to frame.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error, not to Unity's console and log.
        /// </summary>
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            // Prints and records the address instead of opening it, as Unity would in a browser.
            Console.WriteLine("Opening " + url);
            EngineHost.Played.Add("url " + url);
        }

        /// <summary>
        /// Only sets a flag; the host loop finishes the current frame and stops.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // The int overload excludes its top, the float one doesn't.
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    /// <summary>
    /// Only six key codes exist here, so Press returns false for any other key name, unlike Unity's
    /// full set.
    /// </summary>
    public enum KeyCode { None, C, H, Escape, UpArrow, DownArrow }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>(), axes = new Dictionary<string, KeyCode[]>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// True only in the frame a key is pressed, because Press holds a key for one frame;
        /// Unity's GetButton stays true while the key is held.
        /// </summary>
        public static bool GetButton(string name) { return buttons.TryGetValue(name, out var keys) && keys.Any(down.Contains); }
        public static bool GetButtonUp(string name) { return buttons.TryGetValue(name, out var keys) && keys.Any(k => previous.Contains(k) && !down.Contains(k)); }

        /// <summary>
        /// Returns -1, 0 or 1 at once, without the smoothing Unity applies to keyboard axes, and an
        /// unmapped name gives 0 where Unity throws an ArgumentException.
        /// </summary>
        public static float GetAxis(string name)
        {
            if (!axes.TryGetValue(name, out var keys))
                return 0;
            return (down.Contains(keys[0]) ? 1 : 0) - (down.Contains(keys[1]) ? 1 : 0);
        }
    }

    /// <summary>Kept in a file that the host names; PlayerPrefs.Save writes it.</summary>
    public static class PlayerPrefs
    {
        internal static string file;
        internal static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = file != null && System.IO.File.Exists(file)
                        ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(file))
                        : new Dictionary<string, string>();
                return values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = "i" + value; }
        public static void SetFloat(string key, float value) { Values[key] = "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Values[key] = "s" + value; }
        public static int GetInt(string key, int defaultValue) { return Get(key, 'i', out var v) ? int.Parse(v) : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return Get(key, 'f', out var v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue) { return Get(key, 's', out var v) ? v : defaultValue; }

        private static bool Get(string key, char type, out string value)
        {
            value = Values.TryGetValue(key, out var stored) && stored[0] == type ? stored.Substring(1) : null;
            return value != null;
        }

        /// <summary>
        /// The file is written only here; Unity also saves preferences on quit.
        /// </summary>
        public static void Save()
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(file)));
            System.IO.File.WriteAllText(file, System.Text.Json.JsonSerializer.Serialize(Values));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestScene(sceneBuildIndex); }

        public static void LoadScene(string sceneName)
        {
            int index = EngineHost.scenes.FindIndex(s => s.Key == sceneName);
            if (index < 0)
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else
                EngineHost.RequestScene(index);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = EngineHost.activeScene, name = EngineHost.activeScene < 0 ? "" : EngineHost.scenes[EngineHost.activeScene].Key };
        }
    }
}
