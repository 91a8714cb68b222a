/// <summary>
/// The purchase screen, shown instead of a game once the free plays are used up. The store's
/// answer comes back to LockingMechanic.
/// </summary>
public class PurchaseGameMenu : MenuPanel
{
    public void OnPurchase()
    {
        LockingMechanic.PurchaseGame();
    }
}
