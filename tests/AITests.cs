/*
 * Checks the computer players on a built scene, each test starting from a fresh reset and build
 * with its own saved-settings file. A test starts a game, then lets Host run simulated time until
 * a condition holds, with each wait passed to Assert.True and given a limit in simulated seconds
 * so a stuck turn fails the test. Board state is read through GameBoard.Tiles, counting only the
 * occupied tiles of one player's half.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.AI.AIGameObjects;
using UnityEngine;
using Xunit;

/// <summary>The computer players: their turns, their choice of drops and a whole AI battle.</summary>
[Collection("Engine")]
public class AITests
{
    public AITests()
    {
        // Set before the reset and build, so the scene they create gets a new empty temporary file
        // for PLAYERPREFS_PATH.
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.GetTempFileName());
        TestScene.Reset();
        SceneBuilder.BuildGame();
        // Half a simulated second of frames lets the built scene start up before a test begins its
        // game.
        Host.Run(0.5f);
    }

    static List<GameBoardTile> Pieces(PlayerSlotType slot)
    {
        // Open tiles are left out, so the count is of pieces on that half only.
        return GameBoard.Tiles.GetPlayerTiles(slot, GameBoardTileType.OCCUPIED);
    }

    // Player1 (a person here) ends its turn; the computer's turn follows.
    static void StartComputerTurn()
    {
        // An empty augmentation list ends Player1's turn with nothing bought; the wait allows up
        // to 20 simulated seconds for Player2 to become active.
        GameBoard.Instance.EndTurn(PlayerSlotType.Player1, new List<AugmentationType>());
        Assert.True(Host.RunUntil(() => GameBoard.ActivePlayerType == PlayerSlotType.Player2, 20f));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ComputerDropsItsWholeQueueAndEndsItsTurn(bool hal)
    {
        // Both computer players go through the same checks; only the easy one is also held to
        // column 5 below.
        GameBoard.StartSinglePlayerGame(hal ? new Hal9000AI() : new EasyAI());
        Host.Run(1f);
        StartComputerTurn();
        // The computer holds five pieces to drop at the start of its turn.
        Assert.Equal(5, GameBoard.Player2.GamePieceQueue.Count);

        // Five drops on an empty half leave at least three pieces, even with merges.
        Assert.True(Host.RunUntil(() => GameBoard.ActivePlayerType == PlayerSlotType.Player1, 40f));
        Assert.InRange(Pieces(PlayerSlotType.Player2).Count, 3, 5);
        // Player1's half stays empty, since only the computer dropped pieces.
        Assert.Empty(Pieces(PlayerSlotType.Player1));
        // Hal9000AI may choose other columns, so only EasyAI is required to leave every piece in
        // column 5.
        if (!hal)
            Assert.All(Pieces(PlayerSlotType.Player2), t => Assert.Equal(5, t.ColumnID));
    }

    [Fact]
    public void ComputerWithAFullHalfStillEndsItsTurn()
    {
        GameBoard.StartSinglePlayerGame(new EasyAI());
        Host.Run(1f);
        // A checkerboard of two types: no open tile and nothing to merge.
        foreach (GameBoardTile tile in GameBoard.Tiles.GetPlayerTiles(PlayerSlotType.Player2))
            tile.SetGamePiece((tile.ColumnID + tile.RowID) % 2 == 0 ? GamePieceType.Defense1 : GamePieceType.Offense1);
        // With the half full the computer has nowhere to drop, yet its turn must still pass back
        // to Player1 within 40 seconds.
        StartComputerTurn();
        Assert.True(Host.RunUntil(() => GameBoard.ActivePlayerType == PlayerSlotType.Player1, 40f));
        // All 30 tiles of the half stay occupied: no piece was added or merged away.
        Assert.Equal(30, Pieces(PlayerSlotType.Player2).Count);
    }

    [Fact]
    public void Hal9000PrefersTheDropThatMerges()
    {
        // A local game gives Player1 to a person, so the Hal9000AI below is started by hand as a
        // coroutine on the board and plays Player1's queue.
        GameBoard.StartLocalMultiplayerGame();
        Host.Run(1f);
        PlayerSlot me = GameBoard.Player1;
        // The pair set below is of the first queued type, so dropping that piece beside them can
        // merge.
        GamePieceType first = me.GamePieceQueue.ToArray()[0];
        // A pair at the back, where the easy player would not drop.
        GameBoard.Tiles.GetTile(0, 4).SetGamePiece(first);
        GameBoard.Tiles.GetTile(0, 5).SetGamePiece(first);

        GameBoard.Instance.StartCoroutine(new Hal9000AI().RunAsync());
        // Done once Player1's queue is empty and the board accepts a drop again, so the last drop
        // has settled.
        Assert.True(Host.RunUntil(() => me.GamePieceQueue.Count == 0 && GameBoard.Instance.CanDropPiece, 10f));
        Assert.True(GameBoard.Tiles.GetTile(0, 4).Open && GameBoard.Tiles.GetTile(0, 5).Open);
        // Both tiles of the pair are open again and a piece one tier up stands on Player1's half,
        // so the merge happened, and it earned power points.
        Assert.Contains(Pieces(PlayerSlotType.Player1), t => t.GamePieceType == GamePiece.GetNextType(first));
        Assert.True(me.PowerPoints.Points > 0);
    }

    [Fact]
    public void AIStrategyDropsOptionsThatCannotPlaceTheWholeQueue()
    {
        GameBoard.StartLocalMultiplayerGame();
        Host.Run(1f);
        GameBoard.Tiles.GetTile(2, 2).SetGamePiece(GamePieceType.Defense1);
        var options = new List<int[]>
        {
            new[] { 22, 13, 14 },   // tile 22 is taken
            new[] { 0, 1, 2 },      // tile 0 is skipped
            new[] { 5, 6, 7 },      // Player2's half
            new[] { 3, 4 },         // too short
            new[] { 11, 12, 13 },
        };
        // Exactly one AIStats record comes back, for the only option not ruled out by the reasons
        // noted beside the others.
        AIStats stats = Assert.Single(AIStrategy.GetAIStats(PlayerSlotType.Player1, options, 0));
        Assert.Equal(new[] { 11, 12, 13 }, stats.PossibleDrops);
    }

    [Fact]
    public void AIBattlePlaysToTheReviewPanel()
    {
        InputPanelLibrary.MainMenu.OnAIBattle();
        // The two computers play the whole battle from the main menu; up to 1500 simulated seconds
        // for the game review to take focus, by which point one side has no health left.
        Assert.True(Host.RunUntil(() => InputManager.ActiveListener == InputPanelLibrary.GameReview, 1500f));
        Assert.Contains(0, new[] { GameBoard.Player1.Health.HealthPoints, GameBoard.Player2.Health.HealthPoints });
    }
}
