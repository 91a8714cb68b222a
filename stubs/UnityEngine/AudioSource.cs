// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>
    /// Plays a clip. Nothing is heard: it plays from Play until Stop or Pause, or until the clip's
    /// length of game time has passed when it does not loop (a clip of length 0 plays until stopped).
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, playOnAwake = true;
        public bool bypassEffects, bypassListenerEffects, bypassReverbZones;
        public int priority = 128;
        bool playing;
        float started, offset;

        public bool isPlaying
        {
            get { return playing && clip && (loop || clip.length <= 0f || Time.time - started < clip.length); }
        }

        /// <summary>The play position in seconds.</summary>
        public float time
        {
            get
            {
                float t = playing ? Time.time - started : offset;
                return clip && loop && clip.length > 0f ? t % clip.length : t;
            }
            set { if (playing) started = Time.time - value; else offset = value; }
        }

        /// <summary>Starts from the start, or from where Pause left off.</summary>
        public void Play() { started = Time.time - offset; offset = 0f; playing = true; }
        public void Pause() { offset = time; playing = false; }
        public void Stop() { offset = 0f; playing = false; }

        /// <summary>A one-shot sound at a place: written to the log as "[sound] name volume%".</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            Debug.Log("[sound] " + clip.name + " " + System.Math.Round(volume * 100f) + "%");
        }
    }
}
