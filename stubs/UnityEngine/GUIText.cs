// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>A line of screen text.</summary>
    public class GUIText : Behaviour
    {
        public string text = "";
        public Material material = new Material("Font Material");
    }
}
