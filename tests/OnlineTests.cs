/*
 * Plays an online game hosted on this side. The constructor builds the scene and picks the online
 * entry on the main menu; the tests then act as the other peer through PhotonNetwork's test calls,
 * joining a second player, feeding in RPCs with Receive and reading what this side sent from
 * Outbox. Keys types key names through Program.Line and then runs two simulated seconds so the
 * scene reacts before the next step.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>An online game hosted here; the test plays the other peer through the Photon stand-in.</summary>
[Collection("Engine")]
public class OnlineTests
{
    public OnlineTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.GetTempFileName());
        Host.Log = text => { };
        TestScene.Reset();
        SceneBuilder.BuildGame();
        Host.Run(1f);
        // Two downs and Return on the main menu host the online game, which then waits for a
        // second player.
        Keys("DownArrow", "DownArrow", "Return");
    }

    static void Keys(params string[] keys)
    {
        foreach (string key in keys)
        {
            Program.Line(key);
        }
        Host.Run(2f);
    }

    static PhotonNetwork.SentRpc Sent(string method)
    {
        // The newest call of that method sent so far, or null when none was sent.
        return PhotonNetwork.Outbox.LastOrDefault(rpc => rpc.Method == method);
    }

    static void Join()
    {
        // Joining a second player starts the game; two seconds let the start settle.
        PhotonNetwork.JoinSecondPlayer("Bob");
        Host.Run(2f);
    }

    // Player1's three pieces up column 4; each next one waits for the other peer's word that it landed.
    static void PlaceLocalTurn()
    {
        Keys("Return");
        Keys("UpArrow", "Return");
        // Only one placement goes out before the peer confirms a landing.
        Assert.Equal(1, PhotonNetwork.Outbox.Count(rpc => rpc.Method == "RPC_PlaceGamePiece"));
        PhotonNetwork.Receive("RPC_RecievedDropPieceEvent");
        Keys("Return");
        PhotonNetwork.Receive("RPC_RecievedDropPieceEvent");
        Keys("UpArrow", "Return");
        PhotonNetwork.Receive("RPC_RecievedDropPieceEvent");
        Host.Run(1f);
    }

    [Fact]
    public void TheGameStartsWhenASecondPlayerJoinsAndLocalMovesGoOutAsRpcs()
    {
        Host.Run(3f);
        // With no second player the waiting panel keeps focus and the game does not start.
        Assert.Same(InputPanelLibrary.WaitingForPlayers, InputManager.ActiveListener);
        Assert.False(GameBoard.Instance.GameStarted);

        Join();
        Assert.True(GameBoard.Instance.GameStarted);
        // The host is Player1 on the first controller and the peer is Player2 over the network;
        // the start RPC goes to all, this side included.
        Assert.Equal(InputType.Controller1, GameBoard.Player1.Controller);
        Assert.Equal(InputType.Network, GameBoard.Player2.Controller);
        Assert.Equal(PlayerSlotType.Player1, GameBoard.Instance.MyPlayerSlotType);
        Assert.Equal(PhotonTargets.All, Sent("RPC_StartGame").Target);

        PlaceLocalTurn();
        // Exactly three placements went out, each with its tile number as the first argument, in
        // this order.
        Assert.Equal(new object[] { 24, 34, 44 }, PhotonNetwork.Outbox.Where(rpc => rpc.Method == "RPC_PlaceGamePiece").Select(rpc => rpc.Args[0]));
        // The waiting panel goes only to the other peer while this side picks its turn's end.
        Assert.Equal(PhotonTargets.Others, Sent("RPC_ShowEndTurnWaitingPanel").Target);
        Assert.Same(InputPanelLibrary.EndTurn, InputManager.ActiveListener);

        // Attack 1 and Health 1 from the shop go with the turn's end as "1,9".
        GameBoard.Player1.PowerPoints.Add(PlayerSlotType.Player1, 500, Vector3.zero);
        Keys("DownArrow", "Return");
        // Return buys Attack_1 at the cursor, two downs and Return buy Health_1, and A goes back
        // to the turn's end panel.
        Keys("Return", "DownArrow", "DownArrow", "Return", "A");
        Keys("Return");
        // The first two arguments are 0 and the bought augmentations as a comma-separated list;
        // the 500 points added above paid for both.
        Assert.Equal(new object[] { 0, "1,9" }, Sent("RPC_EndPlayerTurn").Args.Take(2));
        Host.Run(10f);
        Assert.Equal(PlayerSlotType.Player2, GameBoard.ActivePlayerType);
    }

    [Fact]
    public void TheOtherPlayersPlacementsAndTurnEndApplyAndBadOnesAreRefused()
    {
        Join();
        PlaceLocalTurn();
        Keys("Return");
        Host.Run(10f);
        // Once Player1's turn has ended, the turn is the peer's.
        Assert.Equal(PlayerSlotType.Player2, GameBoard.ActivePlayerType);

        // A valid placement from the peer puts its Offense2 on tile 25.
        PhotonNetwork.Receive("RPC_PlaceGamePiece", 25, (int)GamePieceType.Offense2);
        Host.Run(2f);
        Assert.Equal(GamePieceType.Offense2, GameBoard.Tiles.GetTile(25).GamePieceType);

        // A tile off the board, a tile of Player1's half, a piece that does not exist.
        PhotonNetwork.Receive("RPC_PlaceGamePiece", 99, 1);
        PhotonNetwork.Receive("RPC_PlaceGamePiece", 23, 1);
        PhotonNetwork.Receive("RPC_PlaceGamePiece", 35, 42);
        Host.Run(2f);
        // Four occupied tiles, Player1's three and the peer's one, so all three bad placements
        // were ignored.
        Assert.Equal(4, Enumerable.Range(0, GameBoard.Tiles.Count).Count(i => GameBoard.Tiles.GetTile(i).GamePieceType != GamePieceType.None));

        PhotonNetwork.Receive("RPC_ShowEndTurnWaitingPanel");
        Host.Run(1f);
        Assert.Same(InputPanelLibrary.WaitingForEndTurnPanel, InputManager.ActiveListener);
        // The peer's turn end, with no augmentations, hands the turn back, and Player1 gets a
        // fresh queue of five.
        PhotonNetwork.Receive("RPC_EndPlayerTurn", 1, "", 1234);
        Host.Run(10f);
        Assert.Equal(PlayerSlotType.Player1, GameBoard.ActivePlayerType);
        Assert.Same(InputPanelLibrary.GameBoardInput, InputManager.ActiveListener);
        Assert.Equal(5, GameBoard.Player1.GamePieceQueue.Count);
        Keys("DownArrow", "Return");
        // The new turn's first drop goes out as an RPC as well.
        Assert.Equal(14, Sent("RPC_PlaceGamePiece").Args[0]);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheOtherPlayerLeavingOrTheConnectionDroppingEndsTheGame(bool leaves)
    {
        Join();
        if (leaves)
        {
            PhotonNetwork.LeaveSecondPlayer();
        }
        else
        {
            PhotonNetwork.Disconnect();
        }
        // Either way the game ends, the room is left, the board is emptied and the main menu takes
        // focus.
        Host.Run(1f);
        // A dropped connection may show any one of three network messages, so the test accepts
        // each.
        string[] messages = leaves ? new[] { "Bob has left the game" } : new[] { "Network issue: The king may be taxing it!", "The king has decreed that your network stinks", "The revolution has been thwared by a newtork issue!" };
        Assert.Contains(InformationWindow.Instance.tipText.text, messages);
        Assert.True(GameBoard.Instance.GameEnded);
        Assert.Null(PhotonNetwork.room);
        Assert.Equal(0, GameBoard.Tiles.Count);
        Assert.Same(InputPanelLibrary.MainMenu, InputManager.ActiveListener);

        if (!leaves) return;
        // The next game ends at once, while the first message shows: the new one stays its full 5 s.
        Keys("DownArrow", "DownArrow", "Return");
        Join();
        PhotonNetwork.LeaveSecondPlayer();
        Host.Run(2.5f);
        // Two and a half seconds after the second leave, the window still shows its message at the
        // on-screen pivot, so the first game's timer did not cut the second showing short.
        Assert.Equal("Bob has left the game", InformationWindow.Instance.tipText.text);
        Assert.Equal(InformationWindow.Instance.onScreenPivot.localPosition, InformationWindow.Instance.transform.localPosition);
    }
}
