/// <summary>
/// Where a player's or a panel's input comes from.
/// </summary>
public enum InputType
{
    Controller1,
    Controller2,
    Keyboard,
    Mouse,
    Computer,
    Network
}
