// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>A state machine of animations; it remembers the last state played.</summary>
    public class Animator : Behaviour
    {
        /// <summary>The state last passed to Play, or null.</summary>
        public string State;

        public void Play(string stateName) { State = stateName; }
    }
}
