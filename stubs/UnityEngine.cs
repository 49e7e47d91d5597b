// Stand-in for the Unity engine (UnityEngine), which no registry serves: only the members the
// game's scripts call, plus Engine, the player loop that the example drives in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Here only a GameObject leaves the scene list, and it leaves at once. Unity also destroys
        /// a component passed to Destroy, removing it from its GameObject, and delays the actual
        /// destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.Objects.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>The active object of the loaded scene with this name, or null.</summary>
        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }

    public class Collider : Component { }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Returns nothing here, unlike Unity, whose StartCoroutine returns a Coroutine handle that
        /// StopCoroutine can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.Resume(routine); }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        /// <summary>Parses "#RRGGBBAA".</summary>
        public static bool TryParseHexString(string hex, out Color color)
        {
            color = new Color();
            if (hex.Length != 9 || hex[0] != '#'
                || !uint.TryParse(hex.Substring(1), NumberStyles.AllowHexSpecifier, null, out uint v))
                return false;
            color = new Color((v >> 24) / 255f, (v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f);
            return true;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public string state = "stopped";
        public void Play() { state = "playing"; }
        public void Pause() { state = "paused"; }
        public void Stop() { state = "stopped"; }

        /// <summary>The stand-in speaker: a one-shot sound is printed.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine("sound " + clip.name);
        }
    }

    public static class PlayerPrefs
    {
        private static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
        private static string file;

        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void DeleteKey(string key) { values.Remove(key); Save(); }

        public static IEnumerable<KeyValuePair<string, object>> All { get { return values; } }

        /// <summary>
        /// Stand-in only: keeps the prefs in a plain text file, a line "i key=value" or
        /// "s key=value" each; with no file they live in memory.
        /// </summary>
        public static void Load(string path)
        {
            values.Clear();
            file = path;
            if (file == null || !File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                string key = line.Substring(2, eq - 2), value = line.Substring(eq + 1);
                values[key] = line[0] == 'i' ? int.Parse(value) : value;
            }
        }

        /// <summary>
        /// Each set, and each DeleteKey, is written to the file at once. Unity keeps changes in
        /// memory and writes them to disk on quit or on PlayerPrefs.Save.
        /// </summary>
        private static void Set(string key, object value) { values[key] = value; Save(); }

        private static void Save()
        {
            if (file != null)
                File.WriteAllLines(file, values.Select(p => (p.Value is int ? "i " : "s ") + p.Key + "=" + p.Value));
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        public static int loadedLevel;

        /// <summary>Russian where the machine's locale is Russian, English otherwise.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string locale = new[] { "LC_ALL", "LC_MESSAGES", "LANG" }.Select(Environment.GetEnvironmentVariable)
                    .FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? "";
                return locale.StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English;
            }
        }

        public static void LoadLevel(int index) { Engine.pendingLevel = index; }
        /// <summary>
        /// Only raises a flag for the driving loop to read. Unity closes the player application,
        /// and ignores Quit in the editor.
        /// </summary>
        public static void Quit() { Engine.quit = true; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keyDown == key; }
    }

    public static class QualitySettings
    {
        private static int level;
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    /// <summary>
    /// Stand-in only: Unity's player loop. Each frame starts the new scripts, updates the active
    /// ones, resumes the coroutines that are due and then loads the level asked for.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60;
        public static readonly List<GameObject> Objects = new List<GameObject>();
        /// <summary>Sets up the scene with the given build index.</summary>
        public static Action<int> BuildScene;
        public static bool quit;
        internal static int? pendingLevel;
        internal static KeyCode? keyDown;
        private static double time;
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static readonly List<(IEnumerator routine, double due)> routines = new List<(IEnumerator, double)>();

        public static void Boot(string prefsFile)
        {
            PlayerPrefs.Load(prefsFile);
            QualitySettings.SetQualityLevel(0);
            Time.timeScale = 1;
            quit = false;
            Load(0);
        }

        public static void Frame(KeyCode? key)
        {
            keyDown = key;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            StartNew();
            foreach (MonoBehaviour script in Scripts())
                if (script.gameObject.activeInHierarchy)
                    Send(script, "Update");
            List<(IEnumerator routine, double due)> due = routines.FindAll(r => time >= r.due);
            routines.RemoveAll(r => time >= r.due);
            foreach (var r in due)
                Resume(r.routine);
            keyDown = null;
            if (pendingLevel is int index)
                Load(index);
        }

        /// <summary>The ball enters the trigger: each of its scripts gets OnTriggerEnter.</summary>
        public static void Touch(GameObject ball, GameObject trigger)
        {
            foreach (MonoBehaviour script in trigger.components.OfType<MonoBehaviour>().ToList())
                Send(script, "OnTriggerEnter", ball.GetComponent<Collider>());
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        private static void Load(int index)
        {
            pendingLevel = null;
            Objects.Clear();
            routines.Clear();
            started.Clear();
            Application.loadedLevel = index;
            BuildScene(index);
            StartNew();
        }

        /// <summary>The scripts of the active objects.</summary>
        internal static List<MonoBehaviour> Scripts()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        private static void StartNew()
        {
            foreach (MonoBehaviour script in Scripts())
                if (started.Add(script))
                    Send(script, "Start");
        }

        private static void Send(MonoBehaviour script, string message, params object[] args)
        {
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(script, args);
        }
    }
}
