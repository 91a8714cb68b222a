/// <summary>
/// Told by GameBoard.GameObservers when a game starts, ends or changes turns.
/// </summary>
public interface IGameObserver
{
    void NewGame();
    void GameOver();
    void TurnChanged();
}
