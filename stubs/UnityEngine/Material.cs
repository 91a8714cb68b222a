// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>A surface look: here only a name and a colour.</summary>
    public class Material : Object
    {
        public Color color = Color.white;

        public Material(string name) { this.name = name; }
    }
}
