/// <summary>
/// Maps a value from one range onto another.
/// </summary>
public static class Scaling
{
    /// <summary>
    /// For example, 30 in 0..60 becomes 0.5 in 0..1.
    /// </summary>
    public static float ConvertRange(float oldMin, float oldMax, float newMin, float newMax, float value)
    {
        return newMin + (value - oldMin) * (newMax - newMin) / (oldMax - oldMin);
    }
}
