// Stand-in for the Unity engine: the part of the UnityEngine API that this project calls, in plain .NET.
// There are no scenes, rendering or devices; FrameLoop.Play is the host's stand-in for the engine's
// frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        /// <summary>Calls the method, with the value if it takes one; its exceptions pass as they are.</summary>
        internal static object Invoke(MethodInfo method, object target, object value)
        {
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform mParent;

        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (mParent != null) mParent.children.Remove(this);
                mParent = value;
                if (value != null) value.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }
    }

    public class GameObject
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        public string name = "New Game Object";
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform = new Transform();

        public GameObject()
        {
            Attach(transform);
            all.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        /// <summary>Adds the component and runs its Awake, as the engine does.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            MethodInfo awake = typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (awake != null) Component.Invoke(awake, component, null);
            return component;
        }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>Calls the public method of that name on each component, with the value if it takes one.</summary>
        internal void SendMessage(string methodName, string value)
        {
            foreach (Component component in components)
            {
                MethodInfo method = component.GetType().GetMethod(methodName);
                if (method != null) Component.Invoke(method, component, value);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Scenes never unload here, so every object already outlives a scene load.</summary>
        public static void DontDestroyOnLoad(GameObject target) { }

        /// <summary>Runs the coroutine method of that name to its first yield; FrameLoop resumes it.</summary>
        public void StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            FrameLoop.Run((IEnumerator)Invoke(method, this, value));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The engine's frame loop, which the host plays here.</summary>
    public static class FrameLoop
    {
        // Half a millisecond: frames that add up to a wait resume it despite float rounding.
        const double Tolerance = 0.0005;
        internal static double time;
        static readonly List<(IEnumerator routine, double at)> waiting = new List<(IEnumerator, double)>();
        static readonly Queue<string[]> messages = new Queue<string[]>();

        /// <summary>
        /// Plays one frame of that length: advances the clock, delivers the messages queued before it
        /// to their GameObjects, as UnitySendMessage does, then resumes the coroutines whose wait is over.
        /// </summary>
        public static void Play(float seconds)
        {
            time += seconds;
            for (int n = messages.Count; n > 0; n--)
            {
                string[] message = messages.Dequeue();
                GameObject target = GameObject.all.Find(go => go.name == message[0]);
                if (target == null) Debug.Log("+++ SendMessage: no GameObject " + message[0]);
                else target.SendMessage(message[1], message[2]);
            }
            var ready = waiting.FindAll(w => w.at <= time + Tolerance);
            waiting.RemoveAll(ready.Contains);
            foreach (var w in ready) Run(w.routine);
        }

        internal static void SendMessage(string objectName, string methodName, string value)
        {
            messages.Enqueue(new[] { objectName, methodName, value });
        }

        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                waiting.Add((routine, time + (wait == null ? 0 : wait.seconds)));
            }
        }
    }

    public static class Time
    {
        public static float realtimeSinceStartup { get { return (float)FrameLoop.time; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static void SetString(string key, string value) { values[key] = value; }

        public static void DeleteAll() { values.Clear(); }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>This frame's touches; the host sets them here.</summary>
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class Application
    {
        public static string loadedLevelName = "";

        /// <summary>There are no scenes here: the level only becomes the loaded one.</summary>
        public static void LoadLevel(string name)
        {
            Debug.Log("+++ LoadLevel " + name);
            loadedLevelName = name;
        }
    }
}
