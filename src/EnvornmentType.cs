/// <summary>
/// The sky settings the camera controller switches between.
/// </summary>
public enum EnvornmentType
{
    CLEAR_SKIES,
    CLOUDY,
    NIGHT
}
