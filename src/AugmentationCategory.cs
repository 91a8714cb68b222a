/// <summary>
/// The groups the augmentations fall into.
/// </summary>
public enum AugmentationCategory
{
    NONE,
    ATTACK,
    DEFENSE,
    HEALTH,
    MISC
}
