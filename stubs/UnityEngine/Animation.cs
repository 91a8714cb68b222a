// Stand-in for part of the Unity engine, written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Plays named clips. Nothing moves: it remembers which clip plays (Playing) and since when; a
    /// clip with a length stops after it, and then the next queued clip starts.
    /// </summary>
    public class Animation : Behaviour
    {
        /// <summary>The default clip, which Play() starts.</summary>
        public AnimationClip clip;
        Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        List<string> queue = new List<string>();
        string playing;
        float started;

        public void AddClip(AnimationClip c, string newName) { clips[newName] = c; }

        /// <summary>The clip now playing, or null.</summary>
        public string Playing
        {
            get
            {
                while (playing != null && Ended())
                {
                    float end = started + Length(playing);
                    playing = null;
                    if (queue.Count > 0) { Start(queue[0]); queue.RemoveAt(0); started = end; }
                }
                return playing;
            }
        }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation) { queue.Clear(); Start(animation); return true; }

        public void PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers)
        {
            if (queue == QueueMode.PlayNow || Playing == null) Play(animation);
            else this.queue.Add(animation);
        }

        public void Stop() { playing = null; queue.Clear(); }

        void Start(string name) { playing = name; started = Time.time; }

        AnimationClip Clip(string name)
        {
            AnimationClip c;
            return clips.TryGetValue(name, out c) ? c : clip != null && clip.name == name ? clip : null;
        }

        float Length(string name) { AnimationClip c = Clip(name); return c != null ? c.length : 0f; }

        bool Ended()
        {
            AnimationClip c = Clip(playing);
            return c != null && c.length > 0f && Time.time - started >= c.length;
        }
    }
}
