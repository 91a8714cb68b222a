/// <summary>
/// The two sides of the board.
/// </summary>
public enum PlayerSlotType
{
    Player1,
    Player2
}
