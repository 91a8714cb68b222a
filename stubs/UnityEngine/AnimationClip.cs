// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>A named animation; a length above 0 makes it end by itself.</summary>
    public class AnimationClip : Object
    {
        public float length;

        public AnimationClip(string name, float length = 0f) { this.name = name; this.length = length; }
    }
}
