// Stand-in for part of the Unity engine, written for this project: the base of every engine object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of engine objects: name, clone, destroy, and the "fake null" of a destroyed object.</summary>
    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }
        public HideFlags hideFlags { get; set; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// The type is shown without its namespace, as in "Player (GameObject)"; Unity's text
        /// includes the namespace, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original) { return Clone(original, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

        /// <summary>Removes a component, or a GameObject with its children, at the end of the frame (or after delay seconds).</summary>
        public static void Destroy(Object obj, float t = 0f) { if (obj) Host.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // For an object that has a parent, the whole hierarchy it belongs to is kept across
            // level loads; Unity keeps only root objects and warns when given a child.
            go.transform.root.gameObject.keep = true;
        }

        static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, null, map);
            root.name = src.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c)
                    CopyFields(c, (Component)pair.Value, map);
            Transform t = root.transform, st = src.transform;
            t.localScale = st.localScale;
            t.position = place ? position : st.position;
            t.rotation = place ? rotation : st.rotation;
            Host.Register(root);
            root.Activate();
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            map[src] = go;
            map[src.transform] = go.transform;
            go.activeSelf = src.activeSelf;
            go.tag = src.tag;
            go.hideFlags = src.hideFlags;
            go.transform.SetParentLocal(parent);
            foreach (Component c in src.components)
                if (!(c is Transform))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.gameObject = go;
                    go.components.Add(copy);
                    map[c] = copy;
                }
            foreach (Transform child in src.transform)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform ft)
            {
                var tt = (Transform)to;
                tt.localPosition = ft.localPosition; tt.localRotation = ft.localRotation; tt.localScale = ft.localScale;
                return;
            }
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            bool builtIn = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type type = from.GetType(); type != typeof(Behaviour) && type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (builtIn || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        // Points references at the original's own parts to the clone's; arrays and lists are copied.
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)
                && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) nl.Add(Remap(e, map));
                return nl;
            }
            // Other values, such as lists of numbers or instances of serializable classes, stay
            // shared by reference between the original and the clone; Unity's serialization gives
            // the clone its own copies.
            return v;
        }
    }
}
