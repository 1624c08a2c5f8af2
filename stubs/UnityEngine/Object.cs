// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): components, activation, messages and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static void Destroy(Object obj) { Engine.DestroyLater(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? ((Component)obj).gameObject;
            go.transform.Root.gameObject.persistent = true;
        }

        public static Object Instantiate(Object original) { return Engine.Clone(original); }

        internal object CloneFields() { return MemberwiseClone(); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        internal bool active = true;
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform { owner = this };
            Engine.objects.Add(this);
            foreach (var type in components)
                AddComponent(type);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            Engine.ActivationChanged(this, was);
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            if (activeInHierarchy)
                Engine.Activate(component);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>This object's and its children's components, inactive ones included.</summary>
        public T[] GetComponentsInChildren<T>() { return transform.Tree.SelectMany(t => t.gameObject.components.OfType<T>()).ToArray(); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy)
                return;
            bool received = false;
            foreach (var component in components.ToArray())
                received |= Engine.Call(component, methodName, value);
            // A missing receiver throws here, where Unity only logs an error and goes on.
            if (!received && options == SendMessageOptions.RequireReceiver)
                throw new MissingMethodException(name + " has no receiver for " + methodName);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;
        internal List<Routine> routines = new List<Routine>();

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        /// <summary>
        /// Components on inactive children are included, whereas Unity's GetComponentsInChildren
        /// with no argument leaves inactive objects out.
        /// </summary>
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy)
                    Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        /// <summary>Starts the coroutine method of that name with one argument; only such can be stopped by name.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)method.Invoke(this, new[] { value }), methodName);
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            var running = new Routine { iterator = routine, name = methodName };
            routines.Add(running);
            Engine.Resume(this, running);
            // The returned Coroutine is an empty object tied to no routine, and this stub has no
            // StopCoroutine overload taking one, which Unity has.
            return new Coroutine();
        }

        /// <summary>Stops the running coroutines started by the name of that method, as Unity does.</summary>
        public void StopCoroutine(string methodName)
        {
            routines.RemoveAll(r => r.name == methodName);
        }

        public void StopAllCoroutines() { routines.Clear(); }
    }

    public class Coroutine { }

    internal class Routine
    {
        internal IEnumerator iterator;
        internal string name;
        internal int frame;
        internal float time;
    }

    /// <summary>
    /// Transform is a plain class in this stub, not a Component as in Unity, so it is not in a
    /// GameObject's component list and GetComponent&lt;Transform&gt; finds nothing.
    /// </summary>
    public class Transform
    {
        internal GameObject owner;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return this; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        internal Transform Root { get { return parentTransform == null ? this : parentTransform.Root; } }
        internal IEnumerable<Transform> Tree { get { return new[] { this }.Concat(children.ToArray().SelectMany(c => c.Tree)); } }

        public Transform parent
        {
            get { return parentTransform; }
            // Setting the parent leaves localPosition and localScale unchanged, where Unity keeps
            // the world position and adjusts the local values instead.
            set
            {
                bool was = owner.activeInHierarchy;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                Engine.ActivationChanged(owner, was);
            }
        }
    }
}
