// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>The game window: a fixed 1280x720 unless SetResolution changes it.</summary>
    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static bool showCursor = true;

        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
    }
}
