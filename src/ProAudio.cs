using UnityEngine;
using SELREVEX;

/// <summary>
/// The scene's audio: named sound effects played at a place with the SFX volume, and the music
/// channel with its tracks. Reports each change of the leading music track to the log.
/// </summary>
public class ProAudio : MonoBehaviour
{
    public AudioClip[] SoundClips;
    public MusicChannel Channel;
    public MusicTrackGroup Tracks;

    private static ProAudio _instance;
    private string _leadingTrack;

    public static MusicChannel MusicChannel { get { return _instance.Channel; } }
    public static MusicTrackGroup MusicTrackContainer { get { return _instance.Tracks; } }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        Channel.Volume = SaveState.Options.MusicVolume;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void Update()
    {
        // The loudest playing source is what is heard; a cross-fade hands the lead over halfway.
        string leading = null;
        float loudest = -1f;
        foreach (AudioSource source in Channel.GetComponentsInChildren<AudioSource>())
        {
            if (source.isPlaying && source.volume > loudest)
            {
                loudest = source.volume;
                leading = source.clip.name;
            }
        }
        if (leading != _leadingTrack)
        {
            _leadingTrack = leading;
            Debug.Log("[music] " + (leading ?? "silence"));
        }
    }

    public static void PlaySoundClip(string name, Vector3 position)
    {
        AudioClip clip = System.Array.Find(_instance.SoundClips, c => c.name == name);
        if (clip == null)
        {
            Debug.LogWarning("No sound clip named " + name);
            return;
        }
        AudioSource.PlayClipAtPoint(clip, position, SaveState.Options.SfxVolume);
    }

    public static void FadeOutMusic(float duration)
    {
        MusicChannel.FadeOut(duration);
    }

    public static MusicTrack GetMusicTrack(string trackName)
    {
        return MusicTrackContainer.GetTrack(trackName);
    }

    /// <summary>
    /// True when the container already holds a track named after the clip.
    /// </summary>
    public static bool CheckIfMusicTrackExists(AudioClip clip)
    {
        return GetMusicTrack(clip.name) != null;
    }
}
