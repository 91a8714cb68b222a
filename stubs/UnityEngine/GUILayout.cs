// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>Auto-layout GUI: the groups place nothing; Label and Button go through GUI.</summary>
    public static class GUILayout
    {
        public static void Label(string text) { GUI.Shown.Add(text); }
        public static bool Button(string text) { return GUI.Pressed(text); }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
    }
}
