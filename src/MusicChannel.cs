/*
 * Plays music through two hidden child AudioSources, a primary holding the current track and a
 * secondary used only during transitions. Immediate play, fade in, crossfade and shift all start
 * sources through PlayOnAudioSource, and the timed ones run as coroutines that set volumes once
 * per frame. A crossfade or shift starts the new track on the secondary, raises it while lowering
 * the primary, stops the primary and then swaps the two roles. Source volume is the channel Volume
 * times the track Volume, scaled by a fade factor during ramps, and the mute preference makes the
 * calls that take a track return at once.
 */
using UnityEngine;
using System.Collections;
using SELREVEX;

public class MusicChannel : MonoBehaviour
{
    #region Public Methods
    /// <summary>
    /// With the primary silent there is nothing to fade against, so this falls back to a plain fade
    /// in.
    /// </summary>
    public void CrossfadeIn(MusicTrack track, float duration = 1f)
    {
        if(ProAudioPrefs.MuteMusicChannel)
        {
            return;
        }

        if(PrimaryAudioSource.isPlaying)
        {
            StartCoroutine(CR_PlayCrossFade(duration, track));
        }
        else
        {
            FadeIn(track, duration);
        }
        
        
    }

    /// <summary>
    /// Looks the name up through ProAudio and does nothing if no track comes back; the other string
    /// overloads work the same way.
    /// </summary>
    public void CrossfadeIn(string trackName, float duration = 1f)
    {
        MusicTrack trackToPlay = ProAudio.GetMusicTrack(trackName);
        if(trackToPlay)
        {
            CrossfadeIn(trackToPlay, duration);
        }
    }

    public void FadeIn(MusicTrack track, float duration = 1f)
    {
        if (ProAudioPrefs.MuteMusicChannel)
        {
            return;
        }

        StartCoroutine(CR_PlayFadeIn(duration, track));
    }

    public void FadeIn(string trackName, float duration = 1f)
    {
        MusicTrack trackToPlay = ProAudio.GetMusicTrack(trackName);
        if (trackToPlay)
        {
            FadeIn(trackToPlay, duration);
        }
    }

    /// <summary>
    /// Started by name because only StopCoroutine with the same string can stop a coroutine started
    /// this way, which PlayOnAudioSource relies on. The mute preference does not block it.
    /// </summary>
    public void FadeOut(float duration = 1f)
    {
        StartCoroutine("CR_FadeOut", duration);
    }

    /// <summary>
    /// Uses the field, not the property, so pausing or resuming never builds a source; Play() below
    /// has no mute check.
    /// </summary>
    public void Pause()
    {
        if(m_primaryAudioSource && m_primaryAudioSource.isPlaying)
        {
            m_primaryAudioSource.Pause();
        }
    }

    public void Play()
    {
        if (m_primaryAudioSource && !m_primaryAudioSource.isPlaying)
        {
            m_primaryAudioSource.Play();
        }
    }

    /// <summary>
    /// Immediately playback the Music Track
    /// </summary>
    public void Play(MusicTrack track)
    {
        if (ProAudioPrefs.MuteMusicChannel)
        {
            return;
        }

        Stop();
        m_primaryTrack = track;
        m_secondaryTrack = null;
        PlayOnAudioSource(m_primaryTrack, PrimaryAudioSource);
    }

    public void Play(string trackName)
    {
        MusicTrack trackToPlay = ProAudio.GetMusicTrack(trackName);
        if(trackToPlay)
        {
            Play(trackToPlay);
        }
    }

    private void PlayOnAudioSource(MusicTrack track, AudioSource source)
    {
        // A fade-out still running would lower and then stop the new track.
        StopCoroutine("CR_FadeOut");
        source.clip = track.Track.Clip;
        source.bypassEffects = true;
        source.bypassListenerEffects = true;
        source.bypassReverbZones = true;
        source.loop = track.Loopable;
        // Starts at the full level, e.g. track 0.8 times channel 0.5 gives 0.4; the fade
        // coroutines overwrite it before their first yield.
        source.volume = track.Volume * Volume;
        source.Play();
    }

    /// <summary>
    /// Plays Active Track on Different Layer at Equally Progressed Time
    /// </summary>
    public void ShiftTrack(MusicTrack track, float duration = 1f)
    {
        if (ProAudioPrefs.MuteMusicChannel)
        {
            return;
        }

        // A shift needs a playing primary to take the time from. Otherwise the track just fades in
        // from silence.
        if (PrimaryAudioSource.isPlaying)
        {
            StartCoroutine(CR_ShiftTracks(duration, track));
        }
        else
        {
            FadeIn(track, duration);
        }
    }

    /// <summary>
    /// Plays Active Track on Different Layer at Equally Progressed Time
    /// </summary>
    public void ShiftTrack(string trackName, float duration = 1f)
    {
        MusicTrack trackToPlay = ProAudio.GetMusicTrack(trackName);
        if (trackToPlay)
        {
            ShiftTrack(trackToPlay, duration);
        }
    }

    /// <summary>
    /// Stops Playback of Both Audio Sources on Channel
    /// No Fadeout
    /// </summary>
    public void Stop()
    {
        // Reads through the properties, so calling it before any playback builds both hidden
        // sources.
        if(PrimaryAudioSource.isPlaying)
        {
            PrimaryAudioSource.Stop();
        }
        if(SecondaryAudioSource.isPlaying)
        {
            SecondaryAudioSource.Stop();
        }
    }

    #endregion

    /// <summary>
    /// The source sits on a child placed at the channel and hidden from Hierarchy and Inspector, so
    /// it follows and is destroyed with the channel. Priority 0 is Unity's highest, and playOnAwake
    /// is off so nothing sounds until a clip is played.
    /// </summary>
    private AudioSource BuildSecretAudioSource(string Name)
    {
        GameObject audioSourceHolder = new GameObject(Name);
        audioSourceHolder.transform.parent = this.transform;
        audioSourceHolder.transform.position = this.transform.position;
        audioSourceHolder.hideFlags = HideFlags.HideInInspector | HideFlags.HideInHierarchy;
        AudioSource source = audioSourceHolder.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.priority = 0;
        return source;
    }

    /// <summary>
    /// Built on first read. Unity's bool test on the field also fails after the component is
    /// destroyed, which builds a fresh one at the channel Volume. The setter only swaps references
    /// for SwapTracks.
    /// </summary>
    private AudioSource PrimaryAudioSource
    {
        get
        {
            if (m_primaryAudioSource)
            {
                return m_primaryAudioSource;
            }
            else
            {
                m_primaryAudioSource = BuildSecretAudioSource(PRIMARY_AUDIO_SOURCE_NAME);
                m_primaryAudioSource.volume = m_volume;
                return m_primaryAudioSource;
            }
        }
        set
        {
            m_primaryAudioSource = value;
        }
    }

    private AudioSource SecondaryAudioSource
    {
        get
        {
            if (m_secondaryAudioSource)
            {
                return m_secondaryAudioSource;
            }
            else
            {
                m_secondaryAudioSource = BuildSecretAudioSource(SECONDARY_AUDIO_SOURCE_NAME);
                m_secondaryAudioSource.volume = m_volume;
                return m_secondaryAudioSource;
            }
        }
        set
        {
            m_secondaryAudioSource = value;
        }
    }

    /// <summary>
    /// Cuts the secondary at once and fades only the primary. fadeValue falls linearly from 1 to 0:
    /// with duration 2, after 0.5 s it is 0.75, which the next pass applies as Volume times track
    /// Volume times 0.75. The primary is stopped at the end even if it was silent.
    /// </summary>
    private IEnumerator CR_FadeOut(float duration)
    {
        if(SecondaryAudioSource.isPlaying)
        {
            SecondaryAudioSource.Stop();
        }

        if(PrimaryAudioSource.isPlaying)
        {
            float startTime = Time.time;
            float fadeValue = 1;
            while(fadeValue > 0)
            {
                // With no primary track the volume is left alone while the loop still waits out
                // the duration.
                if(m_primaryTrack)
                {
                    PrimaryAudioSource.volume = Volume * m_primaryTrack.Volume * fadeValue;
                }
                fadeValue = 1 - ((Time.time - startTime) / duration);
                yield return new WaitForEndOfFrame();
            }
        }
        PrimaryAudioSource.Stop();
    }

    /// <summary>
    /// Reads m_primaryTrack's Volume every frame; callers start it only while the primary is
    /// playing. With duration 1, at 0.25 s fadeValue is 0.25, so the next pass puts the primary at
    /// 0.75 and the secondary at 0.25 of their full levels.
    /// </summary>
    private IEnumerator CR_PlayCrossFade(float duration, MusicTrack track)
    {
        m_secondaryTrack = track;
        PlayOnAudioSource(track, SecondaryAudioSource);

        float startTime = Time.time;

        float fadeValue = 0;
        while(fadeValue < 1)
        {
            PrimaryAudioSource.volume = Volume * m_primaryTrack.Volume * (1 - fadeValue);
            SecondaryAudioSource.volume = Volume * m_secondaryTrack.Volume * fadeValue;
            fadeValue = (Time.time - startTime) / duration;
            yield return new WaitForEndOfFrame();
        }
        // fadeValue is computed after the volumes are set, so the last pass leaves them short of
        // full; this sets the final level exactly.
        SecondaryAudioSource.volume = Volume * m_secondaryTrack.Volume;

        // SwapTracks then makes the faded-in source the primary, so later fades, shifts and Volume
        // changes act on the track now playing.
        PrimaryAudioSource.Stop();
        SwapTracks();
    }

    private IEnumerator CR_PlayFadeIn(float duration, MusicTrack track)
    {
        Stop();
        m_primaryTrack = track;
        m_secondaryTrack = null;
        PlayOnAudioSource(track, PrimaryAudioSource);

        // Zeroed on the same frame PlayOnAudioSource set the full level, so no full-volume start
        // is heard.
        PrimaryAudioSource.volume = 0;

        float startTime = Time.time;

        float fadeValue = 0;
        while (fadeValue < 1)
        {
            PrimaryAudioSource.volume = Volume * m_primaryTrack.Volume * fadeValue;
            fadeValue = (Time.time - startTime) / duration;
            yield return new WaitForEndOfFrame();
        }
        PrimaryAudioSource.volume = Volume * m_primaryTrack.Volume;
    }

    /// <summary>
    /// Same ramp and swap as a crossfade; only the start position of the new clip differs.
    /// </summary>
    private IEnumerator CR_ShiftTracks(float duration, MusicTrack track)
    {
        m_secondaryTrack = track;
        
        PlayOnAudioSource(track, SecondaryAudioSource);
        // Starts the new clip at the same fraction of its length as the primary: a 60 s primary at
        // 30 s puts a 120 s secondary at 60 s.
        SecondaryAudioSource.time = SecondaryAudioSource.clip.length * (PrimaryAudioSource.time / PrimaryAudioSource.clip.length);
        
        float startTime = Time.time;
        
        float fadeValue = 0;
        while (fadeValue < 1)
        {
            PrimaryAudioSource.volume = Volume * m_primaryTrack.Volume * (1 - fadeValue);
            SecondaryAudioSource.volume = Volume * m_secondaryTrack.Volume * fadeValue;
            fadeValue = (Time.time - startTime) / duration;
            yield return new WaitForEndOfFrame();
        }
        SecondaryAudioSource.volume = Volume * m_secondaryTrack.Volume;
        
        PrimaryAudioSource.Stop();
        SwapTracks();
    }

    private void SwapTracks()
    {
        // Exchanges the AudioSource references through the property setters, and the track fields
        // with them, so each source keeps the volume of the track it plays.
        AudioSource oldPrimaryAudioSource = PrimaryAudioSource;
        MusicTrack oldPrimaryTrack = m_primaryTrack;

        PrimaryAudioSource = SecondaryAudioSource;
        SecondaryAudioSource = oldPrimaryAudioSource;
        m_primaryTrack = m_secondaryTrack;
        m_secondaryTrack = oldPrimaryTrack;
    }

    private AudioSource m_primaryAudioSource;
    private AudioSource m_secondaryAudioSource;

    /// <summary>
    /// Primary Playback Track on Channel in Case of Cross Fade
    /// </summary>
    private MusicTrack m_primaryTrack;
    
    /// <summary>
    /// Secondary Playback Track on Channel in Case of Cross Fade
    /// </summary>
    private MusicTrack m_secondaryTrack;

    private static float MIN_VOLUME = 0f;
    private static float MAX_VOLUME = 1f;
    private float m_volume = 1f;

    public float Volume
    {
        get
        {
            return m_volume;
        }
        // Clamps to 0..1, e.g. 1.3 becomes 1, then pushes the level to whichever sources exist,
        // times their track Volume or 1 if none. It reads the fields so it never builds sources,
        // and a running fade replaces this level on its next frame.
        set
        {
            //Clamp Volume to Bounds
            if(value < MIN_VOLUME)
            {
                m_volume = MIN_VOLUME;
            }
            else if(value > MAX_VOLUME)
            {
                m_volume = MAX_VOLUME;
            }
            else
            {
                m_volume = value;
            }

            if(m_primaryAudioSource)
            {
                m_primaryAudioSource.volume = Volume * (m_primaryTrack != null ? m_primaryTrack.Volume : 1f);
            }
            if (m_secondaryAudioSource)
            {
                m_secondaryAudioSource.volume = Volume * (m_secondaryTrack != null ? m_secondaryTrack.Volume : 1f);
            }
        }
    }

    private static string PRIMARY_AUDIO_SOURCE_NAME = "Primary Audio Source";
    private static string SECONDARY_AUDIO_SOURCE_NAME = "Secondary Audio Source";
}
