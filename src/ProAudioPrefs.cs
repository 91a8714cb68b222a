/// <summary>
/// Audio settings shared by the channels. A muted music channel ignores new playback requests.
/// </summary>
public static class ProAudioPrefs
{
    public static bool MuteMusicChannel { get; set; }
}
