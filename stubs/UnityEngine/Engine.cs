// Stand-in for the Unity engine, not the engine: the frame loop that the host calls, with time, input and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        const double Margin = 1e-5;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<Object, double> destroyAt = new Dictionary<Object, double>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static double now;

        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public string name;
            public double resumeAt;
            public bool done;
        }

        // Clears everything for a new scene: objects, time, input and what was recorded.
        public static void Clear()
        {
            objects.Clear();
            destroyAt.Clear();
            coroutines.Clear();
            touching.Clear();
            now = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Input.pressed = KeyCode.None;
            Input.touched = false;
            Application.targetFrameRate = -1;
            Application.quitRequested = false;
            Application.openedURL = null;
            SceneManager.loadedScene = null;
            RenderSettings.ambientSkyColor = RenderSettings.fogColor = new Color(0.5f, 0.5f, 0.5f);
        }

        // One frame of deltaTime seconds, in Unity's order.
        public static void Frame(float deltaTime)
        {
            now += deltaTime;
            Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
            // Here Awake runs on the first Frame after a component is added. Unity runs it at
            // once.
            foreach (var behaviour in Behaviours().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in Behaviours())
                Send(behaviour, "Update");
            foreach (var coroutine in coroutines.ToList())
                if (!coroutine.done && now + Margin >= coroutine.resumeAt)
                    Resume(coroutine);
            coroutines.RemoveAll(c => c.done);
            foreach (var behaviour in Behaviours())
                Send(behaviour, "LateUpdate");
            // Trigger messages come after LateUpdate here and need no Rigidbody. Unity sends them
            // from its physics step before Update, and only when one of the pair has a Rigidbody.
            Triggers();
            foreach (var gone in destroyAt.Where(d => now + Margin >= d.Value).Select(d => d.Key).ToList())
            {
                objects.Remove(gone as GameObject);
                destroyAt.Remove(gone);
            }
            Input.pressed = KeyCode.None;
            Input.touched = false;
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToList().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).Where(b => b.enabled);

        static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            var key = (behaviour.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = behaviour.GetType().GetMethod(message, Members);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static void Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(coroutine);
            Resume(coroutine);
        }

        internal static void Stop(Predicate<Coroutine> match)
        {
            foreach (var coroutine in coroutines.Where(c => match(c)))
                coroutine.done = true;
        }

        static void Resume(Coroutine coroutine)
        {
            if (coroutine.routine.MoveNext())
                coroutine.resumeAt = now + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            else
                coroutine.done = true;
        }

        // OnTriggerEnter, OnTriggerStay and OnTriggerExit for enabled box colliders on active objects, one of each pair a trigger.
        static void Triggers()
        {
            var boxes = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();
            var overlapping = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && Overlap(boxes[i].transform, boxes[j].transform))
                        overlapping.Add((boxes[i], boxes[j]));
            foreach (var pair in touching.Where(p => !overlapping.Contains(p)))
                Send(pair, "OnTriggerExit");
            foreach (var pair in overlapping)
                Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            touching = overlapping;
        }

        static bool Overlap(Transform a, Transform b)
        {
            Vector3 distance = a.position - b.position, size = a.localScale + b.localScale;
            // Boxes are tested as axis-aligned, with localScale as their full size. Rotation, a
            // parent's scale and the collider's own size and center are ignored, unlike Unity's
            // BoxCollider.
            return Math.Abs(distance.x) * 2 < size.x && Math.Abs(distance.y) * 2 < size.y && Math.Abs(distance.z) * 2 < size.z;
        }

        static void Send((Collider, Collider) pair, string message)
        {
            foreach (var (to, other) in new[] { pair, (pair.Item2, pair.Item1) })
                foreach (var behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Send(behaviour, message, other);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)Engine.now;
    }

    public enum KeyCode { None, Space, UpArrow, Escape, Mouse0 }
    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
    }

    // Answers what the host pressed for one frame.
    public static class Input
    {
        public static KeyCode pressed;
        public static bool touched;

        public static bool GetKeyDown(KeyCode key) => key == pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed == KeyCode.Mouse0;
        /// <summary>
        /// Only the name Jump answers here, and only to Space. Unity reads buttons from its input
        /// settings and throws for a name that is not set up.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && pressed == KeyCode.Space;
        public static int touchCount => touched ? 1 : 0;
        /// <summary>
        /// The index is ignored and every touch is in the Began phase. Unity throws for an index
        /// past touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { phase = TouchPhase.Began };
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
