// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>
    /// An effect that emits particles. Nothing is drawn: it plays from Play until Stop, or for
    /// duration seconds when it does not loop. Play and Stop reach the child systems too.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        bool playing;
        float started;

        public bool isPlaying { get { return playing && (loop || Time.time - started < duration); } }

        public void Play(bool withChildren = true) { Each(withChildren, p => { p.playing = true; p.started = Time.time; }); }
        public void Stop(bool withChildren = true) { Each(withChildren, p => p.playing = false); }
        public void Clear(bool withChildren = true) { }

        void Each(bool withChildren, System.Action<ParticleSystem> act)
        {
            if (withChildren && gameObject) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
            else act(this);
        }
    }
}
