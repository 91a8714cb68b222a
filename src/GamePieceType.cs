/// <summary>
/// The piece types, in tiers 1 to 4 for offense and defense.
/// </summary>
public enum GamePieceType
{
    None,
    Offense1,
    Offense2,
    Offense3,
    Offense4,
    Defense1,
    Defense2,
    Defense3,
    Defense4
}
