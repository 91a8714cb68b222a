// Stand-in for part of the Unity engine, written for this project: the base of the game's scripts.
using System.Collections;

namespace UnityEngine
{
    /// <summary>A script component: life-cycle messages, coroutines and delayed calls, run by Host.Frame.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Enabled, not destroyed, on an active object.
        internal bool Live { get { return enabled && !destroyed && go.activeInHierarchy; } }

        internal void Call(string method) { Host.Call(this, method, null, false); }

        // Awake once, then OnEnable; Start waits for the next frame.
        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
                if (!started) Host.pendingStart.Add(this);
            }
            if (Live) Call("OnEnable");
        }

        /// <summary>Runs the routine at once up to its first yield, then from Host.Frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            return Host.Start(this, (IEnumerator)Host.Call(this, methodName, value, value != null), methodName);
        }
        public void StopCoroutine(string methodName) { Host.StopCoroutines(this, methodName); }

        /// <summary>Calls the parameterless method after time seconds of game time.</summary>
        public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Time.time + time }); }
    }
}
