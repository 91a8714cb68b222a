// Stand-in for part of the Unity engine, written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Editor drawing: each call is written into Drawn instead.</summary>
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static List<string> Drawn = new List<string>();

        public static void DrawLine(Vector3 from, Vector3 to) { Drawn.Add("line " + from + " " + to + " " + color); }
    }
}
