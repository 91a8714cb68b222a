// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>When Animation.PlayQueued starts its clip.</summary>
    public enum QueueMode { CompleteOthers, PlayNow }
}
