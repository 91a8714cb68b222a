/// <summary>
/// Hosts an online room or joins one, then waits for the other player.
/// </summary>
public class MultiPlayerMenu : MenuPanel
{
    public void OnHost()
    {
        MainMenu.StartGame(GameBoard.StartNetworkMultiplayerGame, InputPanelLibrary.WaitingForPlayers);
    }

    public void OnJoin()
    {
        MainMenu.StartGame(GameBoard.JoinNetworkMultiplayerGame, InputPanelLibrary.WaitingForPlayers);
    }
}
