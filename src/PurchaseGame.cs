using UnityEngine;

/// <summary>
/// The purchase screen's label; LockingMechanic refreshes it with its own.
/// </summary>
public class PurchaseGame : MonoBehaviour
{
    public UILabel Label;

    public void UpdateLabel()
    {
        Label.text = LockingMechanic.IsGameOwned ? "Thank you for buying the full game!" : "Buy the full game for unlimited plays.";
    }
}
