// Stand-in for Unity's player loop (UnityEngine): frames, fixed steps, messages found by name,
// Invoke, coroutines, Instantiate/Destroy and scene loads, plus Time, Input, Application and Debug.
// There is no Unity here: the example and the tests build a scene's objects in code and run frames.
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
        internal const float FixedStep = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double time, fixedTime;
        static int frameCount;
        internal static string pendingScene;

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double wakeAt;
            public int frame;
        }

        /// <summary>Starts over: no objects, no pending calls, time 0, no input, no scene.</summary>
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            time = fixedTime = 0;
            frameCount = 0;
            pendingScene = null;
            Time.time = Time.deltaTime = 0;
            Input.Reset();
            Application.platform = RuntimePlatform.LinuxPlayer;
            SceneManager.Reset();
            Physics2D.Reset();
        }

        /// <summary>A game object kept out of the scene, to be copied by Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { prefab = true };
        }

        /// <summary>Runs frames of 1/60 s for the given game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60);
            for (int i = 0; i < frames; i++)
            {
                Frame(1f / 60);
            }
        }

        /// <summary>One frame: fixed steps with physics, Start, Update, Invokes and coroutines, then
        /// destroys and scene loads.</summary>
        public static void Frame(float seconds)
        {
            frameCount++;
            time += seconds;
            // Every missed fixed step is run here, whereas Unity caps the catch-up per frame by
            // Time.maximumDeltaTime.
            while (fixedTime + FixedStep <= time + 1e-6)
            {
                fixedTime += FixedStep;
                Time.time = (float)fixedTime;
                Time.deltaTime = FixedStep;
                Broadcast("FixedUpdate");
                Physics2D.Step(FixedStep);
            }
            Time.time = (float)time;
            Time.deltaTime = seconds;
            // No LateUpdate is sent in the frame, whereas Unity calls it after Update.
            Broadcast("Update");
            RunInvokes();
            RunRoutines();
            EndFrame();
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                if (Alive(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (Alive(behaviour) && behaviour.started)
                {
                    Send(behaviour, message);
                }
            }
        }

        static MonoBehaviour[] Behaviours()
            => objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray()).ToArray();

        /// <summary>Enabled, awake and on an active scene object.</summary>
        internal static bool Alive(MonoBehaviour behaviour)
            => behaviour.awoken && behaviour.enabled && behaviour.owner.inScene && behaviour.owner.activeInHierarchy;

        /// <summary>Sends a message to each live behaviour of the object.</summary>
        internal static void SendToObject(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray())
            {
                if (Alive(behaviour))
                {
                    Send(behaviour, message, argument);
                }
            }
        }

        /// <summary>Calls the nearest method of that name up the class chain, private ones included.</summary>
        static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }
                methods[(type, message)] = method;
            }
            if (method == null) return;
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
            method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        /// <summary>Awake, then OnEnable if enabled: once, when the object is first active in the scene.</summary>
        internal static void Awaken(Component component)
        {
            if (component is MonoBehaviour behaviour && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
                if (Alive(behaviour)) Send(behaviour, "OnEnable");
            }
        }

        /// <summary>An object became active in the scene: its behaviours and its children's wake.</summary>
        internal static void Activate(GameObject target)
        {
            if (!target.inScene || !target.activeInHierarchy) return;
            foreach (Component component in target.components.ToArray())
            {
                Awaken(component);
            }
            foreach (Transform child in target.transform)
            {
                Activate(child.gameObject);
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
            => invokes.Any(i => i.target == target && i.method == method);

        static void RunInvokes()
        {
            foreach (Invocation call in invokes.Where(i => i.due <= time + 1e-6).OrderBy(i => i.due).ToList())
            {
                if (invokes.Remove(call) && !call.target.owner.destroyed)
                {
                    Send(call.target, call.method);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            if (Step(routine))
            {
                routines.Add(routine);
            }
            return new Coroutine();
        }

        /// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
        static bool Step(Routine routine)
        {
            if (!routine.steps.MoveNext()) return false;
            routine.frame = frameCount;
            // Only WaitForSeconds delays the routine here. Any other yielded value, including a
            // nested IEnumerator or Coroutine, resumes it in the next frame, whereas Unity waits
            // for a nested routine to end.
            routine.wakeAt = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : Time.time;
            return true;
        }

        static void RunRoutines()
        {
            foreach (Routine routine in routines.ToArray())
            {
                // Here routines end only when their object is destroyed; Unity also stops them
                // when the object is deactivated.
                if (routine.owner.owner.destroyed)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frameCount && routine.wakeAt <= time + 1e-6 && !Step(routine))
                {
                    routines.Remove(routine);
                }
            }
        }

        internal static void Destroy(Object target)
        {
            if (!(target is GameObject gameObject))
            {
                // Unity also destroys components and assets; here any Object other than a game
                // object throws.
                throw new NotSupportedException("The stand-in destroys game objects only.");
            }
            gameObject.destroyed = true;
            foreach (Transform child in gameObject.transform)
            {
                Destroy(child.gameObject);
            }
        }

        static void EndFrame()
        {
            Input.EndFrame();
            string scene = pendingScene;
            pendingScene = null;
            if (scene != null)
            {
                foreach (GameObject o in objects.Where(o => o.inScene))
                {
                    o.destroyed = true;
                }
            }
            foreach (GameObject gone in objects.Where(o => o.destroyed).ToList())
            {
                foreach (MonoBehaviour behaviour in gone.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                {
                    Send(behaviour, "OnDestroy");
                }
                objects.Remove(gone);
                if (gone.transform.parent != null && !gone.transform.parent.gameObject.destroyed)
                {
                    gone.transform.parent.children.Remove(gone.transform);
                }
            }
            invokes.RemoveAll(i => i.target.owner.destroyed);
            routines.RemoveAll(r => r.owner.owner.destroyed);
            if (scene != null)
            {
                SceneManager.Loaded(scene);
            }
        }

        /// <summary>Copies the object with its children, components and field values; a field that
        /// points inside the copied object points to the copy. Awake and OnEnable run on the copy.</summary>
        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, copies);
            foreach (KeyValuePair<object, object> pair in copies.Where(p => p.Key is Component).ToList())
            {
                CopyFields(pair.Key, pair.Value, copies);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            Activate(copy);
            return (T)copies[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                tag = source.tag,
                active = source.active
            };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.parent = parent;
            }
            foreach (Component component in source.components.Skip(1))
            {
                Component added = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(added);
                copies[component] = added;
            }
            foreach (Transform child in source.transform)
            {
                CopyTree(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        static void CopyFields(object source, object copy, Dictionary<object, object> copies)
        {
            for (Type type = source.GetType(); type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields are copied too. Unity copies only public fields and those
                    // marked SerializeField, and leaves other private fields as a new instance
                    // starts them.
                    if (!field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        field.SetValue(copy, CopyValue(field.GetValue(source), copies));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> copies)
        {
            if (value is Object && copies.TryGetValue(value, out object copy))
            {
                return copy;
            }
            if (value is Array array)
            {
                Array copied = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    copied.SetValue(CopyValue(array.GetValue(i), copies), i);
                }
                return copied;
            }
            // Lists and other references that are not Objects are shared with the original here,
            // whereas Unity deep-copies serializable lists and classes.
            return value;
        }
    }

    public sealed class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        /// <summary>The fixed step inside FixedUpdate, the frame's length elsewhere.</summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        K = 107
    }

    /// <summary>Reads a state that the example and the tests set: the keyboard's part.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        /// <summary>
        /// The axis returns the set value at once, whereas Unity smooths keyboard axes toward it
        /// over several frames.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString().ToLowerInvariant());

        /// <summary>Holds an axis, such as "Horizontal", at a value from -1 to 1.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>Presses a key or button ("j", "k", "Jump"): down in the next frame only.</summary>
        public static void Press(string name)
        {
            if (held.Add(name)) down.Add(name);
        }

        /// <summary>Lets it go: up in the next frame only.</summary>
        public static void Release(string name)
        {
            if (held.Remove(name)) up.Add(name);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            EndFrame();
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        /// <summary>A desktop player unless set otherwise.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }
}
