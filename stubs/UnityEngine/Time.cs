// Stand-in for part of the Unity engine, written for this project: game time, advanced by Host.Frame.
namespace UnityEngine
{
    /// <summary>Game time: each frame adds Host.Step scaled by timeScale.</summary>
    public static class Time
    {
        internal static double now;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            deltaTime = step * timeScale;
            now += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            now = 0; deltaTime = 0; timeScale = 1f; frameCount = 0;
        }
    }
}
