// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>Draws an object; enabled hides or shows it.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;

        /// <summary>This renderer's material, made on first use.</summary>
        public Material material { get { return mat ?? (mat = new Material("Default-Material")); } set { mat = value; } }
    }
}
