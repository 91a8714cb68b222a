/*
 * A music track as a scene object: it holds a clip reference, a loop flag and a volume clamped to
 * 0..1, and its play methods hand the track to the shared ProAudio music channel. Create builds
 * the GameObject, named after the clip, under ProAudio's music track container.
 */
using UnityEngine;

public class MusicTrack : MonoBehaviour
{
    #region Public Methods

    public static MusicTrack Create (AudioClip clip)
    {
        // Returns null rather than a second track when ProAudio reports one for this clip already,
        // so callers must check the result.
        if (ProAudio.CheckIfMusicTrackExists(clip))
        {
            return null;
        }

        //Add Music Track
        GameObject musicTrackObj = new GameObject(clip.name);
        musicTrackObj.transform.parent = ProAudio.MusicTrackContainer.MyTransform;
        musicTrackObj.transform.position = ProAudio.MusicTrackContainer.MyTransform.position;

        MusicTrack track = musicTrackObj.AddComponent<MusicTrack>();
        track.Track = new AudioClipReference(clip);
        track.Loopable = true;
        track.Volume = 1f;

        return track;
    }

    public void CrossfadeIn(float duration = 1f)
    {
        ProAudio.MusicChannel.CrossfadeIn(this, duration);
    }

    public void FadeIn(float duration = 1f)
    {
        ProAudio.MusicChannel.FadeIn(this, duration);
    }

    public void Play()
    {
        ProAudio.MusicChannel.Play(this);
    }

    /// <summary>
    /// Plays Track on Different Layer at Equally Progressed Time
    /// </summary>
    public void ShiftTrack(float duration = 1f)
    {
        ProAudio.MusicChannel.ShiftTrack(this, duration);
    }

    #endregion

    public AudioClipReference Track;
    public bool Loopable = true; 
    
    /// <summary>
    /// Serialized, so Inspector edits write the field directly and skip the clamp in the setter.
    /// </summary>
    [SerializeField]
    private float m_volume = 1f;

    private static float MIN_VOLUME = 0f;
    private static float MAX_VOLUME = 1f;

    /// <summary>
    /// Changing it does not touch a source already playing; MusicChannel reads it the next time it
    /// sets a volume.
    /// </summary>
    public float Volume
    {
        get
        {
            return m_volume;
        }
        set
        {
            //Clamp Volume to Bounds
            if (value < MIN_VOLUME)
            {
                m_volume = MIN_VOLUME;
            }
            else if (value > MAX_VOLUME)
            {
                m_volume = MAX_VOLUME;
            }
            else
            {
                m_volume = value;
            }
        }
    }
}
