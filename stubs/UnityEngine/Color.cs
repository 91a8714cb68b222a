// Stand-in for part of the Unity engine, written for this project.
using System;

namespace UnityEngine
{
    /// <summary>An RGBA colour with 0..1 channels.</summary>
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f); } }

        public override string ToString() { return FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})"); }
    }
}
