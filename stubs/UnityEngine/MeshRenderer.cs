// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>Draws a mesh.</summary>
    public class MeshRenderer : Renderer
    {
    }
}
