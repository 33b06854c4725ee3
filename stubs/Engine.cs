// Stand-in for the Unity engine's loop and services: frames of 1/30 s with the engine's order
// (Start, Update, coroutines, LateUpdate), scaled time, scene loading, prefs kept in memory, keys,
// and the calls that leave the game (URLs, vibration), which write a line to the output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const float FrameTime = 1f / 30f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        internal static int activeScene = -1, pendingScene = -1;
        static bool loading;
        static int frame;
        static double time;

        public static void AddScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        public static void PressKey(KeyCode key)
        {
            keysPressed.Add(key);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>
        /// Unlike Unity, which also runs FixedUpdate and physics, this loop calls only Start,
        /// Update, coroutines and LateUpdate.
        /// </summary>
        public static void Frame()
        {
            if (pendingScene >= 0)
            {
                Load();
            }
            keysDown = keysPressed;
            keysPressed = new HashSet<KeyCode>();
            frame++;
            time += FrameTime * Time.timeScale;
            foreach (MonoBehaviour b in Live())
            {
                if (!b.started && b.wasOn)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Live())
            {
                if (b.wasOn) Call(b, "Update");
            }
            foreach (Coroutine c in routines.ToArray())
            {
                if (!c.stopped && frame >= c.resumeFrame && time + 1e-6 >= c.resumeAt)
                {
                    Step(c);
                }
            }
            routines.RemoveAll(c => c.stopped);
            foreach (MonoBehaviour b in Live())
            {
                if (b.wasOn) Call(b, "LateUpdate");
            }
            keysDown.Clear();
        }

        // Drops every object, scene, coroutine and pref, and restores time scale and quality.
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                Drop(go);
            }
            roots.Clear();
            scenes.Clear();
            routines.Clear();
            keysPressed.Clear();
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1f;
            QualitySettings.Restore();
            activeScene = pendingScene = -1;
            frame = 0;
            time = 0;
        }

        static void Load()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in roots.ToArray())
            {
                if (!go.persistent)
                {
                    Drop(go);
                    roots.Remove(go);
                }
            }
            loading = true;
            try
            {
                // An index never registered throws KeyNotFoundException here, one frame after
                // LoadScene; Unity instead logs an error at the LoadScene call and keeps the
                // current scene.
                scenes[index]();
            }
            finally
            {
                loading = false;
            }
            activeScene = index;
            foreach (GameObject go in roots.ToArray())
            {
                Sync(go);
            }
        }

        static void Drop(GameObject go)
        {
            go.SetActive(false);
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                Drop(child.gameObject);
            }
        }

        internal static IEnumerable<Component> Components()
        {
            return roots.ToArray().SelectMany(Tree);
        }

        static IEnumerable<Component> Tree(GameObject go)
        {
            return go.components.Concat(go.transform.children.SelectMany(t => Tree(t.gameObject)));
        }

        static MonoBehaviour[] Live()
        {
            return Components().OfType<MonoBehaviour>().Where(b => b.wasOn).ToArray();
        }

        // Brings a script up to date with its object: Awake the first time the object is active in
        // the hierarchy, OnEnable and OnDisable as it turns on and off, and its coroutines stopped
        // when the object goes inactive. Held back while a scene is being built.
        internal static void Sync(Component component)
        {
            MonoBehaviour b = component as MonoBehaviour;
            if (b == null || loading)
            {
                return;
            }
            if (b.gameObject.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool on = b.gameObject.activeInHierarchy && b.enabled;
            if (on != b.wasOn)
            {
                b.wasOn = on;
                Call(b, on ? "OnEnable" : "OnDisable");
            }
            if (!b.gameObject.activeInHierarchy)
            {
                routines.ForEach(c => c.stopped |= c.owner == b);
            }
        }

        internal static void Sync(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Sync(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        static void Call(MonoBehaviour b, string message)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null)
            {
                method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(IEnumerator routine)
        {
            routines.ForEach(c => c.stopped |= c.routine == routine);
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled time.
        static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                c.stopped = true;
                return;
            }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeFrame = frame + 1;
            c.resumeAt = wait == null ? 0 : time + wait.seconds;
        }
    }

    /// <summary>
    /// Only these two keys exist here, unlike Unity's full KeyCode, so other key names fail to
    /// parse.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes only the message to standard output, without the log type and stack trace Unity's
        /// log adds.
        /// </summary>
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The upper bound is excluded.
        public static int Range(int minInclusive, int maxExclusive)
        {
            // System.Random.Next throws when the minimum exceeds the maximum, whereas Unity's
            // Random.Range does not throw.
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("Vibrate");
        }
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static int vSyncCount = 1;
        public static int antiAliasing = 2;

        /// <summary>
        /// Only the level number is stored and the second argument is ignored; unlike Unity,
        /// vSyncCount and antiAliasing keep their values.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }

        internal static void Restore()
        {
            level = 2;
            vSyncCount = 1;
            antiAliasing = 2;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;

        public GameObject[] GetRootGameObjects()
        {
            return Engine.roots.Where(go => !go.persistent).ToArray();
        }
    }

    public static class SceneManager
    {
        // Takes effect at the start of the next frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeScene };
        }
    }
}
