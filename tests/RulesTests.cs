using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules of play: placements, merges, attacks, augmentations and the end of a game.</summary>
[Collection("Engine")]
public class RulesTests
{
    public RulesTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.GetTempFileName());
        Host.Log = text => { };
    }

    // A local two-player game started from the main menu ("Two Players"); Player1 moves first.
    static void StartLocalGame(int pads = 0)
    {
        TestScene.Reset();
        Input.JoystickNames = Enumerable.Repeat("OUYA Game Controller", pads).ToArray();
        SceneBuilder.BuildGame();
        Host.Run(0.5f);
        Program.Line("DownArrow");
        Program.Line("Return");
        Host.Run(1.5f);
    }

    static GameBoardTile Tile(int column, int row)
    {
        return GameBoard.Tiles.GetTile(column, row);
    }

    static GamePiece Put(int column, int row, GamePieceType type)
    {
        Tile(column, row).SetGamePiece(type);
        return Tile(column, row).GamePiece;
    }

    static int PieceCount()
    {
        return Enumerable.Range(0, GameBoard.Tiles.Count).Count(i => GameBoard.Tiles.GetTile(i).GamePiece);
    }

    static void EndTurn(PlayerSlotType player, params AugmentationType[] augmentations)
    {
        GameBoard.Instance.EndTurn(player, augmentations.ToList());
        Host.Run(12f);
    }

    [Fact]
    public void ALocalGamePlaysFromTheMenuToAWinnerAndBack()
    {
        StartLocalGame();
        PlayerSlot monarchy = GameBoard.Player1, rebels = GameBoard.Player2;
        Assert.Same(InputPanelLibrary.GameBoardInput, InputManager.ActiveListener);
        Assert.Equal(3, monarchy.GamePieceQueue.Count);

        // Two alike beside the cursor (E3): placing the third merges them into tier 2, paying two
        // tier-1 merges' acorns.
        GamePieceType first = monarchy.GamePieceQueue.Peek();
        int acorns = Put(3, 2, first).MergePoints + Put(3, 1, first).MergePoints;
        Program.Line("Return");
        Host.Run(1.5f);
        Assert.Equal(GamePiece.GetNextType(first), Tile(4, 2).GamePieceType);
        Assert.True(Tile(3, 2).Open && Tile(3, 1).Open);
        Assert.Equal(acorns, monarchy.PowerPoints.Points);

        // The rest of the queue goes up the column with the keys; an empty queue offers the end of the turn.
        GamePieceType[] rest = monarchy.GamePieceQueue.ToArray();
        Program.Line("W");
        Program.Line("Return");
        Host.Run(1.5f);
        Program.Line("UpArrow");
        Program.Line("Return");
        Host.Run(1.5f);
        Assert.Equal(rest, new[] { Tile(4, 3).GamePieceType, Tile(4, 4).GamePieceType });
        Assert.Same(InputPanelLibrary.EndTurn, InputManager.ActiveListener);

        // The turn's attacks: a squirrel on row 1 hits the rebels' wall, which holds; one on row 6 hits their base.
        Put(0, 0, GamePieceType.Offense2);
        GamePiece wall = Put(5, 0, GamePieceType.Defense2);
        Put(0, 5, GamePieceType.Offense1);
        // The rebels can't end the monarchy's turn.
        GameBoard.Instance.EndTurn(PlayerSlotType.Player2, new List<AugmentationType>());
        int seed = (int)(Time.time * 1000.0f);
        EndTurn(PlayerSlotType.Player1);
        Assert.InRange(wall.Health.HealthPoints, 40, 50);
        Assert.InRange(rebels.Health.HealthPoints, 0, 490);

        // The rebels' turn: five pieces dealt from the turn's seed, as every peer would deal them.
        var expected = new GamePieceQueue();
        expected.GenerateQueue(5, seed);
        Assert.Equal(PlayerSlotType.Player2, GameBoard.ActivePlayerType);
        Assert.Equal(expected.ToArray(), rebels.GamePieceQueue.ToArray());
        EndTurn(PlayerSlotType.Player2);

        // The rebels' base falls to the next shot: the game ends with the review, then the menu.
        rebels.Health.Damage(rebels.Health.HealthPoints - 5);
        EndTurn(PlayerSlotType.Player1);
        Assert.Equal(0, rebels.Health.HealthPoints);
        Assert.True(GameBoard.Instance.GameEnded);
        Host.Run(3f);
        Assert.Same(InputPanelLibrary.GameReview, InputManager.ActiveListener);
        Assert.Contains("Monarchy", InputPanelLibrary.GameReview.WinnerLabel.text);
        Program.Line("Return");
        Host.Run(1f);
        Assert.Same(InputPanelLibrary.MainMenu, InputManager.ActiveListener);
        Assert.Equal(0, GameBoard.Tiles.Count);
    }

    [Fact]
    public void TheBoardAnswersTheKeyboardAndThePadOfThePlayerToMove()
    {
        StartLocalGame(2);
        Put(0, 0, GamePieceType.Offense1);
        Put(9, 0, GamePieceType.Defense1);

        Program.Line("pad2 DPAD_UP");
        Assert.Equal(24, GameBoard.ActiveTile.ID);
        Program.Line("pad1 DPAD_UP");
        Program.Line("A");
        Assert.Equal(33, GameBoard.ActiveTile.ID);
        // The cursor stays on the monarchy's half.
        Program.Line("pad1 DPAD_RIGHT");
        Program.Line("RightArrow");
        Assert.Equal(34, GameBoard.ActiveTile.ID);

        int zoom = CameraController.ZoomLevel;
        Program.Line("Alpha1");
        Assert.Equal(zoom - 1, CameraController.ZoomLevel);

        // Holding a bumper shows the stats of both sides' pieces until it is let go.
        Func<int> shown = () => UnitStatisticsLibrary.UnitInformationCache.UnitStats.ToList().Count(i => i.State == PrefabCache<GamePieceStats>.CacheState.InAction);
        OuyaInputManager.SetButton(OuyaSDK.KeyEnum.BUTTON_LB, OuyaSDK.OuyaPlayer.player1, true);
        Host.Frame();
        Assert.Equal(2, shown());
        OuyaInputManager.SetButton(OuyaSDK.KeyEnum.BUTTON_LB, OuyaSDK.OuyaPlayer.player1, false);
        Host.Frame();
        Assert.Equal(0, shown());

        InputPanelLibrary.GameBoardInput.BlockInput = true;
        Program.Line("Return");
        Assert.Equal(3, GameBoard.Player1.GamePieceQueue.Count);
        InputPanelLibrary.GameBoardInput.BlockInput = false;
        Program.Line("pad1 SYSTEM");
        Assert.Same(InputPanelLibrary.Pause, InputManager.ActiveListener);
    }

    [Fact]
    public void AMergeCascadesUpTheTiersAndPaysEachMergedPieceOnce()
    {
        StartLocalGame();
        GamePiece[] merged = { Put(1, 2, GamePieceType.Offense1), Put(2, 1, GamePieceType.Offense1),
            Put(3, 2, GamePieceType.Offense2), Put(2, 3, GamePieceType.Offense2) };

        Put(2, 2, GamePieceType.Offense1);

        Assert.Equal(GamePieceType.Offense3, Tile(2, 2).GamePieceType);
        Assert.Equal(1, PieceCount());
        Assert.Equal(merged.Sum(p => p.MergePoints), GameBoard.Player1.PowerPoints.Points);

        Tile(2, 2).DowngradeGamePiece();
        Assert.Equal(GamePieceType.Offense2, Tile(2, 2).GamePieceType);
    }

    [Theory]
    // The rebels' piece across the middle is not the monarchy's to merge.
    [InlineData(5, GamePieceType.Offense1)]
    // Tier 4 is the top.
    [InlineData(3, GamePieceType.Defense4)]
    public void NoMerge(int column, GamePieceType type)
    {
        StartLocalGame();
        Put(4, 1, type);
        Put(column, 2, type);

        Put(4, 2, type);

        Assert.Equal(3, PieceCount());
        Assert.Equal(type, Tile(4, 2).GamePieceType);
        Assert.Equal(0, GameBoard.Player1.PowerPoints.Points);
    }

    [Theory]
    [InlineData(PlayerSlotType.Player2, 25, false, false)] // not the rebels' turn
    [InlineData(PlayerSlotType.Player1, 25, false, false)] // the rebels' half
    [InlineData(PlayerSlotType.Player1, 24, true, false)]  // occupied
    [InlineData(PlayerSlotType.Player1, 24, false, true)]  // nothing left to place
    public void APlacementIsRefused(PlayerSlotType player, int tileID, bool occupied, bool emptyQueue)
    {
        StartLocalGame();
        if (occupied) GameBoard.Tiles.GetTile(tileID).SetGamePiece(GamePieceType.Defense4);
        if (emptyQueue) GameBoard.Player1.GamePieceQueue.Clear();
        int queued = GameBoard.Player1.GamePieceQueue.Count, pieces = PieceCount();

        GameBoard.PlaceNextInQueue(player, tileID);
        Host.Run(2f);

        Assert.Equal(queued, GameBoard.Player1.GamePieceQueue.Count);
        Assert.Equal(pieces, PieceCount());
        Assert.Equal(occupied ? GamePieceType.Defense4 : GamePieceType.None, GameBoard.Tiles.GetTile(tileID).GamePieceType);
    }

    [Theory]
    // A 300 shot through 100 and 50 points leaves 150 for the base; attack +20% makes the shot 360.
    [InlineData(AugmentationType.Attack_2, AugmentationType.None, 290)]
    // Defense 20%: each piece stops 100/80 of its points (125, then 62).
    [InlineData(AugmentationType.None, AugmentationType.Defense_2, 387)]
    public void AShotCarriesThroughPiecesToTheBase(AugmentationType attack, AugmentationType defense, int baseHealth)
    {
        StartLocalGame();
        GamePiece squirrel = Put(0, 0, GamePieceType.Offense1);
        squirrel.AttackDamageLow = squirrel.AttackDamageHigh = 300;
        foreach (var (column, health) in new[] { (5, 100), (7, 50) })
        {
            GamePiece piece = Put(column, 0, GamePieceType.Defense1);
            piece.MaxHealth = health;
            piece.Clear();
        }
        GameBoard.Player2.SetAugmentations(new List<AugmentationType> { defense });

        EndTurn(PlayerSlotType.Player1, attack);

        Assert.Equal(1, PieceCount());
        Assert.Equal(baseHealth, GameBoard.Player2.Health.HealthPoints);
    }

    [Theory]
    // A percentage of the full 500, never above it.
    [InlineData(AugmentationType.Health_4, 100, 500)]
    public void AHealthAugmentationHealsTheBase(AugmentationType heal, int damage, int health)
    {
        StartLocalGame();
        GameBoard.Player1.Health.Damage(damage);

        EndTurn(PlayerSlotType.Player1, heal);

        Assert.Equal(health, GameBoard.Player1.Health.HealthPoints);
    }

    [Fact]
    public void AnEndedTurnFromTheNetworkDropsUnknownAugmentations()
    {
        StartLocalGame();
        var warnings = new List<string>();
        Host.Log = text => warnings.Add(text);

        GameBoard.Instance.RPC_EndPlayerTurn(0, "1,99,x,,12", 1234);
        Host.Run(1f);

        Assert.Equal(new[] { AugmentationType.Attack_1, AugmentationType.Health_4 },
            GameBoard.Player1.Augmentations.Select(a => a.Type));
        Assert.Equal(3, warnings.Count(w => w.Contains("Ignoring unknown augmentation")));
        Host.Run(8f);
        Assert.Equal(PlayerSlotType.Player2, GameBoard.ActivePlayerType);
    }
}
