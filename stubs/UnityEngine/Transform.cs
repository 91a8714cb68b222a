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
            get { return _parent == null ? localRotation : Mul(_parent.rotation, localRotation); }
            set { localRotation = _parent == null ? value : Mul(Inv(_parent.rotation), value); }
        }
        public Vector3 eulerAngles { get { return Euler(rotation); } set { rotation = Rot(value); } }
        public Vector3 localEulerAngles { get { return Euler(localRotation); } set { localRotation = Rot(value); } }
        public Vector3 lossyScale { get { return _parent == null ? localScale : Scale(_parent.lossyScale, localScale, false); } }
        public Vector3 up { get { return Apply(rotation, new Vector3(0, 1, 0)); } }
        public Vector3 forward { get { return Apply(rotation, new Vector3(0, 0, 1)); } }
        public Vector3 right { get { return Apply(rotation, new Vector3(1, 0, 0)); } }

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
            Vector3 v = localPosition + Apply(localRotation, Scale(localScale, p, false));
            return _parent == null ? v : _parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = _parent == null ? p : _parent.InverseTransformPoint(p);
            return Scale(Apply(Inv(localRotation), v - localPosition), localScale, true);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Quaternion q = Rot(new Vector3(xAngle, yAngle, zAngle));
            if (relativeTo == Space.Self) localRotation = Mul(localRotation, q);
            else rotation = Mul(q, rotation);
        }
        public void LookAt(Transform target) { LookAt(target.position); }
        /// <summary>Turns forward toward the point, keeping world up as up.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 f = worldPosition - position;
            if (f.x == 0 && f.y == 0 && f.z == 0) return;
            f = Norm(f);
            Vector3 r = Cross(new Vector3(0, 1, 0), f);
            if (r.x == 0 && r.y == 0 && r.z == 0) r = new Vector3(1, 0, 0);
            r = Norm(r);
            Vector3 u = Cross(f, r);
            // Rotation matrix with columns r, u, f to a quaternion.
            float m00 = r.x, m11 = u.y, m22 = f.z, tr = m00 + m11 + m22, x, y, z, w;
            if (tr > 0) { float s = (float)Math.Sqrt(tr + 1) * 2; w = s / 4; x = (u.z - f.y) / s; y = (f.x - r.z) / s; z = (r.y - u.x) / s; }
            else if (m00 > m11 && m00 > m22) { float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2; w = (u.z - f.y) / s; x = s / 4; y = (u.x + r.y) / s; z = (f.x + r.z) / s; }
            else if (m11 > m22) { float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2; w = (f.x - r.z) / s; x = (u.x + r.y) / s; y = s / 4; z = (f.y + u.z) / s; }
            else { float s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2; w = (r.y - u.x) / s; x = (f.x + r.z) / s; y = (f.y + u.z) / s; z = s / 4; }
            rotation = new Quaternion(x, y, z, w);
        }

        // Quaternion and vector math kept here so the transform needs only the value types' fields.
        static Quaternion Mul(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        static Quaternion Inv(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
        static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        static Vector3 Norm(Vector3 v) { float l = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z); return new Vector3(v.x / l, v.y / l, v.z / l); }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        static Vector3 Scale(Vector3 a, Vector3 b, bool divide)
        {
            return divide ? new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)) : new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }
        static Vector3 Apply(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z), t = Cross(u, v);
            t = new Vector3(t.x * 2, t.y * 2, t.z * 2);
            Vector3 c = Cross(u, t);
            return new Vector3(v.x + q.w * t.x + c.x, v.y + q.w * t.y + c.y, v.z + q.w * t.z + c.z);
        }
        // Unity's order: z, then x, then y (degrees).
        static Quaternion Rot(Vector3 e)
        {
            Func<float, int, Quaternion> axis = (deg, i) =>
            {
                double h = deg * Math.PI / 360;
                float s = (float)Math.Sin(h), c = (float)Math.Cos(h);
                return new Quaternion(i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0, c);
            };
            return Mul(Mul(axis(e.y, 1), axis(e.x, 0)), axis(e.z, 2));
        }
        static Vector3 Euler(Quaternion q)
        {
            double sx = 2 * (q.w * q.x - q.y * q.z);
            double x = Math.Asin(Math.Max(-1, Math.Min(1, sx)));
            double y = Math.Atan2(2 * (q.w * q.y + q.x * q.z), 1 - 2 * (q.x * q.x + q.y * q.y));
            double z = Math.Atan2(2 * (q.w * q.z + q.x * q.y), 1 - 2 * (q.x * q.x + q.z * q.z));
            Func<double, float> deg = a => (float)((a * 180 / Math.PI % 360 + 360) % 360);
            return new Vector3(deg(x), deg(y), deg(z));
        }
    }
}
