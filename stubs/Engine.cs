// Stand-in for the Unity engine (not Unity's code): the objects, their lifecycle, the frame step,
// coroutines, logging and Resources, with only the members that src/ and example/ call.
// Engine.Frame is the stand-in's own call: the host runs one frame with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object b ? this == b : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        // Destroys at once, not at the end of the frame.
        public static void Destroy(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                GameObject.all.Remove(g);
                foreach (var c in g.components) Destroy(c);
            }
            if (o is MonoBehaviour m && m.gameObject.activeSelf) m.Sleep();
            if (o is ScriptableObject || o is MonoBehaviour { awoken: true }) Engine.Call(o, "OnDestroy");
            o.destroyed = true;
        }

        public static T FindFirstObjectByType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { name = name, gameObject = this };
            components.Add(c);
            if (activeSelf && c is MonoBehaviour m) m.Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value || destroyed) return;
            activeSelf = value;
            foreach (var m in components.OfType<MonoBehaviour>().ToList())
                if (value) m.Wake();
                else m.Sleep();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: changing it calls neither OnEnable nor OnDisable, unlike Unity,
        /// though live still skips a disabled script.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal bool live => !destroyed && enabled && gameObject.activeSelf;

        // Awake once, when the GameObject is first active; then OnEnable.
        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.Call(this, "Awake");
            }
            if (live) Engine.Call(this, "OnEnable");
        }

        internal void Sleep()
        {
            if (awoken && enabled) Engine.Call(this, "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => Loaded(new T());

        internal static T Loaded<T>(T asset)
        {
            Engine.Call(asset, "Awake");
            Engine.Call(asset, "OnEnable");
            return asset;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;

        internal void Step()
        {
            bool more = false;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); }
            if (!more) Engine.coroutines.Remove(this);
            else resumeAt = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        internal static int frames;
        /// <summary>
        /// Fixed at 0.02 s and writable, unlike Unity, where deltaTime is read-only and varies per
        /// frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time => frames * deltaTime;
    }

    public static class Engine
    {
        internal static List<Coroutine> coroutines = new List<Coroutine>();

        // One frame: Start, FixedUpdate, Update, coroutines, OnGUI, then the mouse's button edges.
        public static void Frame()
        {
            Time.frames++;
            GUI.drawn.Clear();
            var scripts = GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.live).ToList();
            foreach (var m in scripts.Where(m => !m.started))
            {
                m.started = true;
                Call(m, "Start");
            }
            foreach (var step in new[] { "FixedUpdate", "Update" })
                foreach (var m in scripts.Where(m => m.live)) Call(m, step);
            foreach (var c in coroutines.ToList())
                if (!c.owner.live) coroutines.Remove(c);
                else if (c.resumeAt <= Time.time + 1e-4f) c.Step();
            foreach (var m in scripts.Where(m => m.live)) Call(m, "OnGUI");
            var mouse = InputSystem.Mouse.current;
            if (mouse != null)
                foreach (var b in new[] { mouse.leftButton, mouse.rightButton }) b.wasPressed = b.isPressed;
        }

        // A script's exception is logged as an error and the frame goes on.
        internal static void Call(object target, string method)
        {
            try
            {
                // Only parameterless methods are found, and an IEnumerator Start is called but its
                // enumerator dropped, so its body never runs, unlike Unity, which runs it as a
                // coroutine.
                target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error with Warning: or Error: prefixes, where Unity writes to its
        /// console and log.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

        // The asset at Resources/<path>.json beside the program, its public fields filled.
        public static T Load<T>(string path) where T : Object
        {
            // Reads JSON beside the program, unlike Unity, which loads built assets; both give
            // null when nothing is found.
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? ScriptableObject.Loaded(JsonSerializer.Deserialize<T>(File.ReadAllText(file), options)) : null;
        }
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }
}
