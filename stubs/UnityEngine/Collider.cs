// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>A physics shape; Physics.OverlapSphere finds it by its object's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
    }
}
