// Stand-in for Unity's object model (UnityEngine): objects, game objects, components, transforms
// and MonoBehaviour. The engine's loop that drives them is in Engine.cs; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// No == operator is overloaded here, unlike Unity's Object, so a reference to a destroyed
    /// object still compares unequal to null.
    /// </summary>
    public class Object
    {
        static int nextId;
        [NonSerialized] internal readonly int id = ++nextId;
        string ownName;

        public virtual string name { get => ownName; set => ownName = value; }

        /// <summary>Copies a game object, or a component's object, into the scene (see Engine).</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Engine.Instantiate(original, position, rotation);

        /// <summary>Takes effect at the end of the frame; messages stop at once.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        /// <summary>The components of that type on active scene objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
            => Engine.objects.Where(o => o.inScene && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool prefab, destroyed;
        internal bool active = true;

        /// <summary>
        /// This stub accepts any string as a tag; Unity rejects a tag that is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>An active scene object; typeof(RectTransform) gives it a UI transform.</summary>
        public GameObject(string name = "GameObject", params Type[] componentTypes)
        {
            this.name = name;
            // Of the listed component types, only RectTransform is honoured here. Unity's
            // constructor adds every listed component, but this one ignores the others.
            Attach(componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>In the scene: not destroyed and not part of a prefab.</summary>
        internal bool inScene
        {
            get
            {
                Transform root = transform;
                while (root.parent != null) root = root.parent;
                return !destroyed && !root.gameObject.prefab;
            }
        }

        /// <summary>
        /// Here activating runs OnEnable only the first time, through Awaken, and deactivating
        /// sends no OnDisable. Unity sends OnEnable on each activation and OnDisable on each
        /// deactivation.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Engine.Activate(this);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            if (inScene && activeInHierarchy)
            {
                Engine.Awaken(component);
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        /// <summary>Finds an active scene object by name.</summary>
        public static GameObject Find(string name)
            => Engine.objects.FirstOrDefault(o => o.name == name && o.inScene && o.activeInHierarchy);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name => owner?.name;
        public string tag { get => owner.tag; set => owner.tag = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();

        /// <summary>Looks at this object first, then up its parents.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled sends no OnEnable or OnDisable here, unlike Unity, which sends them.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        /// <summary>Setting it keeps the world position and rotation, as Unity does.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 localEulerAngles => localRotation.eulerAngles;

        /// <summary>Moves in local space: a y-rotation of 180 turns left into world right.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
