// Stand-in for part of the Unity engine, written for this project: what coroutines yield.
using System.Collections;

namespace UnityEngine
{
    /// <summary>Base of the objects a coroutine may yield.</summary>
    public class YieldInstruction { }

    /// <summary>A running routine; another coroutine may yield it to wait for its end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal Coroutine wait;
        internal int frame;
        internal double until;
        internal bool Ready { get { return wait != null ? wait.done : Time.frameCount >= frame && Time.now >= until; } }
    }

    /// <summary>Resumes the coroutine once that much game time has passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Resumes the coroutine in the next frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
