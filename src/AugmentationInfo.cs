/// <summary>
/// What an augmentation does and costs. Attack, defense and health come in tiers 1 to 4; the
/// percentages are applied by GamePiece (attack, defense) and GameBoard.CR_EndTurn (health, a
/// percent of the base's DefaultHealth). The misc types have no effect yet.
/// </summary>
public class AugmentationInfo
{
    // Percent per tier for attack, defense and health, and the cost of each tier.
    private static readonly int[,] Percents = { { 10, 20, 35, 50 }, { 10, 20, 30, 40 }, { 10, 20, 35, 50 } };
    private static readonly int[] Costs = { 50, 100, 175, 250 };
    private static readonly string[] Formats = {
        "Your squirrels hit {0}% harder.",
        "Your pieces take {0}% less damage.",
        "Repairs your base by {0}% of its full health." };

    public AugmentationInfo(AugmentationType type)
    {
        Type = type;
        Name = type.ToString().Replace("Misc_", "").Replace('_', ' ');
        Description = string.Empty;
        if (type == AugmentationType.None)
        {
            Category = AugmentationCategory.NONE;
        }
        else if (type >= AugmentationType.Misc_SapAcorns)
        {
            Category = AugmentationCategory.MISC;
            Description = "Not available yet.";
        }
        else
        {
            int group = ((int)type - 1) / 4, tier = ((int)type - 1) % 4;
            int percent = Percents[group, tier];
            Category = AugmentationCategory.ATTACK + group;
            Cost = Costs[tier];
            Description = string.Format(Formats[group], percent);
            if (group == 0) AttackBonus = percent;
            if (group == 1) DefenseBonus = percent;
            if (group == 2) HealthBonus = percent;
        }
    }

    public AugmentationType Type { get; private set; }
    public AugmentationCategory Category { get; private set; }
    public string Name { get; private set; }
    public string Description { get; private set; }
    public int Cost { get; private set; }
    public int HealthBonus { get; private set; }
    public int AttackBonus { get; private set; }
    public int DefenseBonus { get; private set; }
}
