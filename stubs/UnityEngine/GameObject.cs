// Stand-in for part of the Unity engine, written for this project: the scene object that holds components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A scene object: a Transform, other components, children, an active flag.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, asset;
        public bool activeSelf { get; internal set; } = true;
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (register) Host.Register(this);
        }

        public bool activeInHierarchy { get { return activeSelf && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>Activating runs Awake/OnEnable of the newly active components; deactivating stops their coroutines.</summary>
        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Activate();
            else if (was && !activeInHierarchy) Deactivate();
        }

        // Calls Awake (once) and OnEnable on the active part of this tree.
        internal void Activate()
        {
            if (destroyed || !activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) mb.Wake();
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    Host.StopCoroutines(mb, null);
                    if (mb.enabled) mb.Call("OnDisable");
                }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Deactivate();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Wake();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }
        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            foreach (Transform child in transform.children)
                child.gameObject.Collect(found, includeInactive);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        /// <summary>Calls the method of that name (public or private) on every component of an active object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // The options argument goes unused, so a message that no component answers passes
            // silently even with RequireReceiver, which in Unity prints an error.
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) Host.Call(mb, methodName, value, true);
        }
    }
}
