using UnityEngine;

/// <summary>
/// The main menu, the first screen after start and after every game. Its buttons start each kind
/// of game (single player through SinglePlayerOptions, two players on one machine, online, an AI
/// battle) and open the other screens. While the free plays are used up, a game start shows the
/// purchase screen instead.
/// </summary>
public class MainMenu : MenuPanel
{
    /// <summary>
    /// Slide duration of the panels in seconds.
    /// </summary>
    public static float MoveSpeed = 0.5f;

    void Start()
    {
        InputManager.SetActiveListener(this);
    }

    /// <summary>
    /// A locked game goes to the purchase screen, otherwise to the main menu.
    /// </summary>
    public static void CheckGameLock()
    {
        if (LockingMechanic.IsGameLocked())
            InputManager.SetActiveListener(InputPanelLibrary.PurchaseGame);
        else
            InputManager.SetActiveListener(InputPanelLibrary.MainMenu);
    }

    /// <summary>
    /// Hands input to next and starts a game, unless the game is locked.
    /// </summary>
    public static void StartGame(System.Action start, IControllableObject next)
    {
        if (LockingMechanic.IsGameLocked())
        {
            CheckGameLock();
            return;
        }
        InputManager.SetActiveListener(next);
        start();
    }

    public override void OnFocus()
    {
        base.OnFocus();
        HUD.HideElements();
    }

    public override void OnBack()
    {
    }

    public void OnSinglePlayer()
    {
        InputManager.SetActiveListener(InputPanelLibrary.SinglePlayerOptionsMenu);
    }

    public void OnLocalMultiplayer()
    {
        StartGame(GameBoard.StartLocalMultiplayerGame, InputPanelLibrary.GameBoardInput);
    }

    /// <summary>
    /// Joins an open online room or hosts one, then waits for the other player.
    /// </summary>
    public void OnOnline()
    {
        StartGame(GameBoard.Multiplayer.StartWaitForMultiPlayerGame, InputPanelLibrary.WaitingForPlayers);
    }

    public void OnMultiplayer()
    {
        InputManager.SetActiveListener(InputPanelLibrary.MultiPlayer);
    }

    public void OnAIBattle()
    {
        StartGame(GameBoard.StartSimulatedBattle, InputPanelLibrary.GameBoardInput);
    }

    public void OnOptions()
    {
        InputManager.SetActiveListener(InputPanelLibrary.Options);
    }

    public void OnHelp()
    {
        InputManager.SetActiveListener(InputPanelLibrary.Help);
    }

    public void OnCredits()
    {
        InputManager.SetActiveListener(InputPanelLibrary.Credits);
    }

    public void OnPurchase()
    {
        InputManager.SetActiveListener(InputPanelLibrary.PurchaseGame);
    }
}
