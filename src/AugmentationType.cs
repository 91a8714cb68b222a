/// <summary>
/// The augmentations a player can buy in the shop.
/// </summary>
public enum AugmentationType
{
    None,
    Attack_1,
    Attack_2,
    Attack_3,
    Attack_4,
    Defense_1,
    Defense_2,
    Defense_3,
    Defense_4,
    Health_1,
    Health_2,
    Health_3,
    Health_4,
    Misc_SapAcorns,
    Misc_StealPiece,
    Misc_BaseDamage,
    Misc_FlipPieces
}
