// Stand-in for part of the Unity engine, written for this project: keys, mouse and touches set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Input the host feeds between frames; a press or release shows as Down/Up during the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressing = new HashSet<KeyCode>(), releasing = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        public static string[] JoystickNames = new string[0];
        public static Touch[] Touches = new Touch[0];
        public static Vector3 mousePosition { get; set; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down == held.Contains(key)) return;
            if (down) { held.Add(key); pressing.Add(key); }
            else { held.Remove(key); releasing.Add(key); }
        }
        public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static string[] GetJoystickNames() { return JoystickNames; }
        public static Touch[] touches { get { return Touches; } }
        public static int touchCount { get { return Touches.Length; } }

        // Edges gathered since the last frame become this frame's Down/Up.
        internal static void BeginFrame()
        {
            pressed = new HashSet<KeyCode>(pressing);
            released = new HashSet<KeyCode>(releasing);
            pressing.Clear();
            releasing.Clear();
        }

        internal static void Reset()
        {
            held.Clear(); pressing.Clear(); releasing.Clear(); pressed.Clear(); released.Clear();
            JoystickNames = new string[0];
            Touches = new Touch[0];
            mousePosition = new Vector3(0, 0, 0);
        }
    }
}
