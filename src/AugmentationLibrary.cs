/// <summary>
/// Holds one shared AugmentationInfo per augmentation type and answers lookups by type, by a level
/// step or by category. Every public method first calls ForceInit, which builds all seventeen infos
/// on first use, so callers never see the fields unset. The attack, defense and health lines each
/// have four levels. Stepping up from level 4 returns level 4 again. Any type a switch does not
/// list falls back to the shared None info. The same instances come back on every call, so all
/// callers share them.
/// </summary>
public class AugmentationLibrary
{
    private static AugmentationInfo Attack1 = null;
    private static AugmentationInfo Attack2;
    private static AugmentationInfo Attack3;
    private static AugmentationInfo Attack4;
    private static AugmentationInfo Defense1;
    private static AugmentationInfo Defense2;
    private static AugmentationInfo Defense3;
    private static AugmentationInfo Defense4;
    private static AugmentationInfo Health1;
    private static AugmentationInfo Health2;
    private static AugmentationInfo Health3;
    private static AugmentationInfo Health4;
    private static AugmentationInfo MiscSapAcorns;
    private static AugmentationInfo MiscStealPiece;
    private static AugmentationInfo MiscBaseDamage;
    private static AugmentationInfo MiscFlipPieces;
    private static AugmentationInfo None;

    /// <summary>
    /// ForceInit sets this before it builds the infos, and nothing here resets it, so the infos are
    /// built only once.
    /// </summary>
    private static bool isLoaded;

    /// <summary>
    /// Returns the info one level above the given type. A level 4 type returns its own level 4
    /// info, so repeated upgrades stop at the top. Misc types and None are not listed, so they
    /// return the shared None info.
    /// </summary>
    public static AugmentationInfo GetNextLevelAugmentation(AugmentationType type)
    {
        ForceInit();

        AugmentationInfo info = None;
        switch (type)
        {
            case AugmentationType.Attack_1: info = Attack2; break;
            case AugmentationType.Attack_2: info = Attack3; break;
            case AugmentationType.Attack_3: info = Attack4; break;
            case AugmentationType.Attack_4: info = Attack4; break;
            case AugmentationType.Defense_1: info = Defense2; break;
            case AugmentationType.Defense_2: info = Defense3; break;
            case AugmentationType.Defense_3: info = Defense4; break;
            case AugmentationType.Defense_4: info = Defense4; break;
            case AugmentationType.Health_1: info = Health2; break;
            case AugmentationType.Health_2: info = Health3; break;
            case AugmentationType.Health_3: info = Health4; break;
            case AugmentationType.Health_4: info = Health4; break;
        }

        return info;
    }

    /// <summary>
    /// Level 1 maps to None. The misc types are not listed, so they also fall through to the
    /// default None.
    /// </summary>
    public static AugmentationInfo GetPreviousLevelAugmentation(AugmentationType type)
    {
        ForceInit();

        AugmentationInfo info = None;
        switch (type)
        {
            case AugmentationType.Attack_1: info = None; break;
            case AugmentationType.Attack_2: info = Attack1; break;
            case AugmentationType.Attack_3: info = Attack2; break;
            case AugmentationType.Attack_4: info = Attack3; break;
            case AugmentationType.Defense_1: info = None; break;
            case AugmentationType.Defense_2: info = Defense1; break;
            case AugmentationType.Defense_3: info = Defense2; break;
            case AugmentationType.Defense_4: info = Defense3; break;
            case AugmentationType.Health_1: info = None; break;
            case AugmentationType.Health_2: info = Health1; break;
            case AugmentationType.Health_3: info = Health2; break;
            case AugmentationType.Health_4: info = Health3; break;
        }

        return info;
    }

    /// <summary>
    /// Returns the stored info for the type itself. Types not listed in the switch, such as None,
    /// resolve to the shared None info.
    /// </summary>
    public static AugmentationInfo GetAugmentation(AugmentationType type)
    {
        ForceInit();

        AugmentationInfo info = None;
        switch (type)
        {
            case AugmentationType.Attack_1: info = Attack1; break;
            case AugmentationType.Attack_2: info = Attack2; break;
            case AugmentationType.Attack_3: info = Attack3; break;
            case AugmentationType.Attack_4: info = Attack4; break;
            case AugmentationType.Defense_1: info = Defense1; break;
            case AugmentationType.Defense_2: info = Defense2; break;
            case AugmentationType.Defense_3: info = Defense3; break;
            case AugmentationType.Defense_4: info = Defense4; break;
            case AugmentationType.Health_1: info = Health1; break;
            case AugmentationType.Health_2: info = Health2; break;
            case AugmentationType.Health_3: info = Health3; break;
            case AugmentationType.Health_4: info = Health4; break;
            case AugmentationType.Misc_SapAcorns: info = MiscSapAcorns; break;
            case AugmentationType.Misc_BaseDamage: info = MiscBaseDamage; break;
            case AugmentationType.Misc_FlipPieces: info = MiscFlipPieces; break;
            case AugmentationType.Misc_StealPiece: info = MiscStealPiece; break;
        }

        return info;
    }

    /// <summary>
    /// Builds a new four-element array on each call, lowest level first. The elements are still the
    /// shared infos.
    /// </summary>
    public static AugmentationInfo[] GetAugmentationInfos(AugmentationCategory category)
    {
        ForceInit();

        switch (category)
        {
            // Because default and NONE share the ATTACK case, an unknown category or NONE gets the
            // attack list.
            default:
            case AugmentationCategory.NONE:
            case AugmentationCategory.ATTACK: return new AugmentationInfo[] { Attack1, Attack2, Attack3, Attack4 };
            case AugmentationCategory.DEFENSE: return new AugmentationInfo[] { Defense1, Defense2, Defense3, Defense4 };
            case AugmentationCategory.HEALTH: return new AugmentationInfo[] { Health1, Health2, Health3, Health4 };
        }
    }

    /// <summary>
    /// Example: the first call, GetAugmentation(Health_2), finds isLoaded false, creates all the
    /// infos and then returns Health2. Later calls skip straight to their switch.
    /// </summary>
    private static void ForceInit()
    {
        if (!isLoaded)
        {
            isLoaded = true;
            Attack1 = new AugmentationInfo(AugmentationType.Attack_1);
            Attack2 = new AugmentationInfo(AugmentationType.Attack_2);
            Attack3 = new AugmentationInfo(AugmentationType.Attack_3);
            Attack4 = new AugmentationInfo(AugmentationType.Attack_4);
            Defense1 = new AugmentationInfo(AugmentationType.Defense_1);
            Defense2 = new AugmentationInfo(AugmentationType.Defense_2);
            Defense3 = new AugmentationInfo(AugmentationType.Defense_3);
            Defense4 = new AugmentationInfo(AugmentationType.Defense_4);
            Health1 = new AugmentationInfo(AugmentationType.Health_1);
            Health2 = new AugmentationInfo(AugmentationType.Health_2);
            Health3 = new AugmentationInfo(AugmentationType.Health_3);
            Health4 = new AugmentationInfo(AugmentationType.Health_4);
            MiscSapAcorns = new AugmentationInfo(AugmentationType.Misc_SapAcorns);
            MiscStealPiece = new AugmentationInfo(AugmentationType.Misc_StealPiece);
            MiscBaseDamage = new AugmentationInfo(AugmentationType.Misc_BaseDamage);
            MiscFlipPieces = new AugmentationInfo(AugmentationType.Misc_FlipPieces);
            None = new AugmentationInfo(AugmentationType.None);
        }
    }
}
