// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>A screen rectangle (GUI coordinates: y grows downward).</summary>
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}
