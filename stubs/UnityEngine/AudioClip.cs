// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>A sound: a name and a length in seconds. There are no samples.</summary>
    public class AudioClip : Object
    {
        public float length;

        /// <summary>A blank placeholder clip.</summary>
        public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
    }
}
