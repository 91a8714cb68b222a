// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>The frame a rotation or move is measured in.</summary>
    public enum Space { Self }
}
