using UnityEngine;

/// <summary>
/// A player's acorns: earned by merging pieces, spent on augmentations.
/// </summary>
public class PowerPoints
{
    public int Points { get; private set; }

    public event PointsAddedEventHandler AfterAddingPoints;

    // location is where the points were earned (the popup label rises from there).
    public void Add(PlayerSlotType player, int amount, Vector3 location)
    {
        Points += amount;
        if (AfterAddingPoints != null) AfterAddingPoints(player, amount, location);
    }

    // Spends nothing and returns false when the player cannot pay.
    public bool Spend(int amount)
    {
        if (amount > Points) return false;
        Points -= amount;
        return true;
    }
}
