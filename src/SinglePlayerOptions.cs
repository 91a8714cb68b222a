/// <summary>
/// Picks the computer opponent of a single player game.
/// </summary>
public class SinglePlayerOptions : MenuPanel
{
    public void OnEasy()
    {
        MainMenu.StartGame(() => GameBoard.StartSinglePlayerGame(new EasyAI()), InputPanelLibrary.GameBoardInput);
    }

    public void OnHard()
    {
        MainMenu.StartGame(() => GameBoard.StartSinglePlayerGame(new Hal9000AI()), InputPanelLibrary.GameBoardInput);
    }
}
