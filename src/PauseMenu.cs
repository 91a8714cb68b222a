/// <summary>
/// The pause screen: back to the game, or quit it to the menu.
/// </summary>
public class PauseMenu : MenuPanel
{
    public void OnResume()
    {
        InputManager.SetActiveListener(InputPanelLibrary.GameBoardInput);
    }

    public override void OnBack()
    {
        OnResume();
    }

    /// <summary>
    /// The player who quits loses: the game-over sequence and review lead back to the menu.
    /// Online, the other side is told first.
    /// </summary>
    public void OnQuit()
    {
        if (GameBoard.Multiplayer.State == NetworkState.Connected)
        {
            GameBoard.Instance.photonView.RPC("RPC_MultiplayerGameOver", PhotonTargets.Others);
        }
        PlayerTimer.Instance.StopTimer();
        InputManager.SetActiveListener(InputPanelLibrary.GameBoardInput);
        GameBoard.Instance.SetGameOver(GameBoard.ActivePlayerType);
    }
}
