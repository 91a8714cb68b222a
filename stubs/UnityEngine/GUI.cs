// Stand-in for part of the Unity engine, written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Immediate-mode GUI. Nothing is drawn: labels and buttons are written into Shown (buttons as
    /// "[caption]"), and a button answers true when the host clicked its caption with Click.
    /// </summary>
    public static class GUI
    {
        /// <summary>What the last OnGUI pass showed.</summary>
        public static List<string> Shown = new List<string>();
        static List<string> queued = new List<string>(), clicks = new List<string>();

        /// <summary>The host clicks a caption: the matching button of the next OnGUI pass returns true once.</summary>
        public static void Click(string caption) { queued.Add(caption); }

        /// <summary>Called by the host before each OnGUI pass: clears Shown and arms the queued clicks.</summary>
        public static void BeginFrame()
        {
            Shown.Clear();
            clicks = queued;
            queued = new List<string>();
        }

        public static void Label(Rect position, string text) { Shown.Add(text); }

        internal static bool Pressed(string text)
        {
            Shown.Add("[" + text + "]");
            return clicks.Remove(text);
        }
    }
}
