// Stand-in for part of the Unity engine, written for this project.
using System;

namespace UnityEngine
{
    /// <summary>A 2D point or direction (screen positions, stick axes).</summary>
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }


        public override string ToString() { return FormattableString.Invariant($"({x:F1}, {y:F1})"); }
    }
}
