// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>One finger on the screen, as the host hands it to Input.Touches.</summary>
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }
}
