/// <summary>
/// Shown when the local player has placed the whole queue: end the turn with what was bought, or
/// open the shop.
/// </summary>
public class EndTurnChoice : MenuPanel
{
    public void OnEndTurn()
    {
        GameBoard.Instance.EndTurn(GameBoard.ActivePlayerType, PlayerTimer.Instance.Augmentations);
    }

    public void OnShop()
    {
        InputManager.SetActiveListener(InputPanelLibrary.Augmentation);
    }

    public override void OnBack()
    {
    }
}
