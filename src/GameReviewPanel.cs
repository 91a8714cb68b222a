/// <summary>
/// Shown when a game is over: names the winner, and its button goes back to the menu, or to the
/// purchase screen once the free plays are used up.
/// </summary>
public class GameReviewPanel : MenuPanel
{
    public UILabel WinnerLabel;

    public void Initialize(PlayerSlotType winner)
    {
        WinnerLabel.text = GameBoard.GetPlayer(winner).Name + " wins!";
    }

    public void OnContinue()
    {
        GameBoard.GameOver();
    }

    public override void OnBack()
    {
        OnContinue();
    }
}
