// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>A light source: colour and intensity.</summary>
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }
}
