// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>The sky material a camera draws behind the scene.</summary>
    public class Skybox : Behaviour
    {
        public Material material;
    }
}
