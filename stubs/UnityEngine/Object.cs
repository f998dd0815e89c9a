// A stand-in for the Unity engine: the object model (Object, GameObject, Component, Transform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Copies the whole hierarchy of original; the copy has no parent.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.CopyTree(map, true);
            foreach (var pair in map)
            {
                if (pair.Key is Component source && !(source is Transform)) Engine.CopyFields(source, (Component)pair.Value, map);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.AwakeTree();
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (obj) Engine.destroys.Add((obj, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public string tag { get; set; } = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component, new()
        {
            Component component = AddOfType(typeof(T));
            if (activeInHierarchy) Engine.Awake(component);
            return (T)component;
        }

        internal Component AddOfType(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            if (component is Transform t)
            {
                // A RectTransform takes the place of the plain Transform.
                t.CopyPlace(transform);
                transform.destroyed = true;
                components.Remove(transform);
                transform = t;
            }
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed) return found;
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) AwakeTree();
            else Engine.StopCoroutines();
        }

        /// <summary>
        /// Unlike Unity, where a name containing '/' is followed as a path through the hierarchy,
        /// this stub only compares the whole name of each live, active object.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => !o.destroyed && o.name == name && o.activeInHierarchy);
        }

        internal void AwakeTree()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray()) Engine.Awake(c);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.AwakeTree();
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map, bool root)
        {
            var copy = new GameObject(root ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
            map[this] = copy;
            foreach (Component c in components)
            {
                map[c] = c.GetType() == typeof(Transform) ? copy.transform : copy.AddOfType(c.GetType());
            }
            copy.transform.localScale = transform.localScale;
            copy.transform.rotation = transform.rotation;
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.CopyTree(map, false);
                childCopy.transform.SetParent(copy.transform);
                childCopy.transform.localPosition = child.localPosition;
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        internal int serial = ++Engine.created;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } }
        public bool CompareTag(string t) { return gameObject.tag == t; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>()
        {
            if (!gameObject.activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (routine == null) return coroutine;
            Engine.Step(coroutine);
            if (coroutine.running) Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines)
            {
                if (co.owner == this) co.running = false;
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float resumeTime;
        internal bool running;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition { get; set; }
        /// <summary>
        /// This stub keeps a single rotation per transform and has no local rotation, so a child
        /// does not turn with its parent; in Unity a child's world rotation follows its parent's.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// World position here is the parent's world position plus localPosition, ignoring the
        /// parent's rotation and scale, whereas Unity transforms localPosition through both; for a
        /// parent at (2, 0) turned 90° about z, a child with local (1, 0) sits at (3, 0) here but
        /// at (2, 1) in Unity.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                SetParent(value);
                position = world;
                gameObject.AwakeTree();
            }
        }

        internal void SetParent(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
        public void Rotate(float x, float y, float z) { rotation = rotation * Quaternion.Euler(x, y, z); }

        internal void CopyPlace(Transform from)
        {
            parentTransform = from.parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(from)] = this;
            children.AddRange(from.children);
            localPosition = from.localPosition;
            rotation = from.rotation;
            localScale = from.localScale;
        }
    }

    public class RectTransform : Transform { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public abstract class PropertyAttribute : Attribute { }
}

namespace UnityEngine.Rendering
{
    // Nothing in this namespace is called; the type keeps the namespace in being.
    internal static class RenderingNamespace { }
}
