// Stand-in for part of the Unity engine, written for this project: editor visibility flags (kept, not acted on).
namespace UnityEngine
{
    /// <summary>Editor visibility flags of an object.</summary>
    [System.Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2 }
}
