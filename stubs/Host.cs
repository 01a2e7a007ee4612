// Stand-in for the Unity engine, which is not rebuilt: the frame loop that the host program drives,
// time, input, scene loading and the editor's serialized defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's entry: each call of Frame is one frame of a fixed time step with that frame's key
    /// presses and touches. Scene builders build the scenes that Application.LoadLevel names.
    /// </summary>
    public static class Host
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float time;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        private static readonly HashSet<Component> awoken = new HashSet<Component>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static string sceneToLoad;

        public static float fixedStep = 1f / 60f;
        public static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();

        public static void Frame(params KeyCode[] keys)
        {
            Frame(keys, new Touch[0]);
        }

        public static void Frame(KeyCode[] keys, Touch[] touches)
        {
            // Time advances by exactly fixedStep each frame and deltaTime always equals it, unlike
            // Unity, where both follow real elapsed time.
            Time.deltaTime = fixedStep;
            Time.time += fixedStep;
            Input.keys = keys;
            Input.touches = touches;

            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
                source.Advance(fixedStep);

            foreach (MonoBehaviour script in Scripts())
                if (started.Add(script))
                    Send(script, "Start");
            // FixedUpdate runs exactly once a frame, before Update, unlike Unity, which runs it
            // once per fixed physics step, so zero or several times in a frame.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour script in Scripts())
                    Send(script, message);

            // Each coroutine resumes once a frame whatever it yielded, unlike Unity, which waits
            // as WaitForSeconds or another yield instruction asks.
            foreach (Coroutine coroutine in coroutines.ToArray())
                if (coroutine.owner == null || !Step(coroutine))
                    coroutines.Remove(coroutine);

            foreach (Invocation invocation in invokes.ToArray())
            {
                if (invocation.time > Time.time)
                    continue;
                invokes.Remove(invocation);
                if (invocation.target != null)
                    Send(invocation.target, invocation.method);
            }

            GUI.labels.Clear();
            // OnGUI is called once a frame here, unlike Unity, which calls it once per GUI event,
            // often several times a frame.
            foreach (MonoBehaviour script in Scripts())
                Send(script, "OnGUI");

            EndFrame();
        }

        /// <summary>
        /// Destroys every object, kept ones too, and starts time again: a fresh run.
        /// </summary>
        public static void Reset()
        {
            toDestroy.AddRange(objects);
            EndFrame();
            invokes.Clear();
            coroutines.Clear();
            sceneToLoad = null;
            Application.loadedLevelName = null;
            Time.time = 0;
        }

        private static IEnumerable<MonoBehaviour> Scripts()
        {
            return Object.FindObjectsOfType<MonoBehaviour>().Where(script => script.enabled && awoken.Contains(script));
        }

        private static void EndFrame()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (obj is GameObject gameObject)
                    DestroyNow(gameObject);
                else if (obj is Component component)
                    DestroyNow(component);
            }

            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                foreach (GameObject gameObject in objects.ToArray())
                    if (!gameObject.kept && gameObject.transform.parent == null)
                        DestroyNow(gameObject);
                Application.loadedLevelName = scene;
                Action builder;
                if (sceneBuilders.TryGetValue(scene, out builder))
                    builder();
            }
        }

        private static void DestroyNow(GameObject gameObject)
        {
            if (gameObject.destroyed)
                return;
            foreach (Transform child in gameObject.transform.children.ToArray())
                DestroyNow(child.gameObject);
            foreach (Component component in gameObject.components.ToArray())
                DestroyNow(component);
            gameObject.destroyed = true;
            objects.Remove(gameObject);
        }

        private static void DestroyNow(Component component)
        {
            if (awoken.Remove(component))
                Send(component, "OnDestroy");
            started.Remove(component);
            component.destroyed = true;
        }

        internal static void Wake(GameObject gameObject)
        {
            if (!objects.Contains(gameObject))
                return;
            foreach (Component component in gameObject.components.ToArray())
                if (component is MonoBehaviour && awoken.Add(component))
                    Send(component, "Awake");
            foreach (Transform child in gameObject.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Wake(child.gameObject);
        }

        internal static bool Step(Coroutine coroutine)
        {
            try
            {
                return coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// Calls the most derived method of that name, public or not, as Unity does; an exception
        /// is logged and the frame goes on.
        /// </summary>
        private static void Send(Component target, string message)
        {
            Type type = target.GetType();
            MethodInfo method;
            if (!messages.TryGetValue((type, message), out method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    internal static class Serialization
    {
        /// <summary>
        /// As the editor would: a null public field of an array, List or [Serializable] class type
        /// gets an empty or new value.
        /// </summary>
        public static void FillDefaults(object target, int depth)
        {
            if (depth > 7)
                return;
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                object value = field.GetValue(target);
                bool serializableClass = type.IsClass && type.IsDefined(typeof(SerializableAttribute), false)
                    && !typeof(Object).IsAssignableFrom(type) && type != typeof(string);
                if (value == null)
                {
                    if (type.IsArray)
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) || serializableClass)
                        value = Activator.CreateInstance(type);
                    field.SetValue(target, value);
                }
                if (value != null && serializableClass)
                    FillDefaults(value, depth + 1);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Only four keys exist here, while Unity's KeyCode has a value for every key and button.
    /// </summary>
    public enum KeyCode
    {
        None,
        Space,
        Return,
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static KeyCode[] keys = new KeyCode[0];

        public static bool multiTouchEnabled;
        public static Touch[] touches { get; internal set; } = new Touch[0];

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static bool anyKeyDown
        {
            get { return keys.Length > 0; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Array.IndexOf(keys, key) >= 0;
        }
    }

    public static class Application
    {
        /// <summary>
        /// The Assets folder of the working directory, as in Unity; tests may point it elsewhere.
        /// </summary>
        public static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static string absoluteURL = "";
        public static string loadedLevelName { get; internal set; }

        /// <summary>
        /// At the end of the frame, destroys what DontDestroyOnLoad did not keep and builds the
        /// scene where the host has a builder for it.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Host.sceneToLoad = name;
        }
    }
}
