// Stand-in for part of the Unity engine, written for this project: position, rotation, scale and the hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Local position/rotation/scale under a parent; world values are composed up the chain.</summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = new Quaternion(0, 0, 0, 1);
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return _parent == null ? localScale : Scale(_parent.lossyScale, localScale, false); } }
        public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }

        /// <summary>Re-parenting keeps the world position, rotation and (roughly) scale.</summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                SetParentLocal(value);
                position = p;
                rotation = r;
                localScale = _parent == null ? s : Scale(s, _parent.lossyScale, true);
            }
        }
        internal void SetParentLocal(Transform value)
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = value;
            if (value != null) value.children.Add(this);
        }
        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Scale(localScale, p, false);
            return _parent == null ? v : _parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = _parent == null ? p : _parent.InverseTransformPoint(p);
            return Scale(Quaternion.Inverse(localRotation) * (v - localPosition), localScale, true);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            // The relativeTo argument is ignored, so every rotation composes on the local side;
            // Unity does that only for Space.Self and turns about world axes for Space.World.
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
        public void LookAt(Transform target) { LookAt(target.position); }
        /// <summary>Turns forward toward the point, keeping world up as up.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 f = worldPosition - position;
            if (f.x == 0 && f.y == 0 && f.z == 0) return;
            rotation = Quaternion.LookRotation(f);
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        static Vector3 Scale(Vector3 a, Vector3 b, bool divide)
        {
            return divide ? new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)) : new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }
    }
}
