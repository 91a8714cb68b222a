/// <summary>
/// The online state of the game. The default value is Disconnected, so offline play is the default.
/// </summary>
public enum NetworkState
{
    Disconnected,
    Connected
}
