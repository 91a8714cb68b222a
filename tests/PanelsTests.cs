/*
 * Drives the built scene as a player would: keys go through Program.Line and clicks call a
 * button's SetButtonPressed, each followed by a short run of simulated time, and the asserts read
 * which panel has input focus, where panels sit, and labels, saved stats and the board. The
 * constructor does not build the scene; each test calls BuildScene, so one test can build twice to
 * see what lasts across a rebuild. Panels are found by object name among objects that carry a
 * behaviour taking controller input.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The menus, the shop, the turn timer and the free-play lock, through the built scene.</summary>
[Collection("Engine")]
public class PanelsTests
{
    public PanelsTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.GetTempFileName());
        Host.Log = text => { };
    }

    static void BuildScene()
    {
        TestScene.Reset();
        SceneBuilder.BuildGame();
        // A second of frames puts the scene in place before any key is sent.
        Host.Run(1f);
    }

    static void Keys(params string[] keys)
    {
        foreach (string key in keys)
        {
            Program.Line(key);
        }
        // 0.6 simulated seconds after the keys lets the panels they moved settle before the next
        // step.
        Host.Run(0.6f);
    }

    // The panel of that name (a music track is named "MainMenu" too).
    static GameObject Named(string name)
    {
        // First throws when no such panel exists, so a wrong name fails the test at once.
        return Host.Objects.First(o => o.name == name && Panel(o) != null);
    }

    static IControllableObject Panel(GameObject panel)
    {
        // The first behaviour on the object that takes controller input, or null; Named uses that
        // null to skip objects of the same name that are not panels.
        return panel.GetComponents<MonoBehaviour>().OfType<IControllableObject>().FirstOrDefault();
    }

    // A click on a panel's button, as the mouse or Return gives it.
    static void Click(string panel, string caption)
    {
        // Only the panel's direct children are searched, for one whose object name is the caption.
        Named(panel).transform.Cast<Transform>().First(t => t.gameObject.name == caption)
            .GetComponent<UIControllableButton>().SetButtonPressed();
        Host.Run(0.6f);
    }

    static bool OnScreen(string panel)
    {
        // A panel counts as on screen when it sits at the main menu's on-screen pivot.
        return Named(panel).transform.localPosition == InputPanelLibrary.MainMenu.onScreenPivot.localPosition;
    }

    static string Describe(PlayerSlot player)
    {
        // AI players show as their AI class name, others as their controller, as in "Controller1
        // EasyAI".
        return player.IsAI ? player.ArtificialIntelligence.GetType().Name : player.Controller.ToString();
    }

    // Player1's three pieces go up column 4 from the cursor; the empty queue offers the turn's end.
    static void PlaceQueue()
    {
        Keys("Return");
        Host.Run(1f);
        Keys("UpArrow", "Return");
        Host.Run(1f);
        Keys("UpArrow", "Return");
        // Each drop gets extra time to land before the next key.
        Host.Run(1.5f);
    }

    [Theory]
    [InlineData(0, "SinglePlayerOptions", 2)]
    [InlineData(7, "CreditsPanel", 0)]
    public void MenuKeysOpenEachScreenAndItsBackButtonReturns(int downs, string panel, int backDowns)
    {
        BuildScene();
        Assert.Same(InputPanelLibrary.MainMenu, InputManager.ActiveListener);
        Assert.True(OnScreen("MainMenu"));

        // The given number of down arrows, then Return.
        Keys(Enumerable.Repeat("DownArrow", downs).Append("Return").ToArray());
        Assert.Same(Panel(Named(panel)), InputManager.ActiveListener);
        Assert.True(OnScreen(panel));
        Assert.False(OnScreen("MainMenu"));

        Keys(Enumerable.Repeat("DownArrow", backDowns).Append("Return").ToArray());
        Assert.Same(InputPanelLibrary.MainMenu, InputManager.ActiveListener);
        Assert.True(OnScreen("MainMenu"));
        Assert.False(OnScreen(panel));
    }

    [Theory]
    [InlineData("SinglePlayerOptions", "Easy", "Controller1 EasyAI")]
    [InlineData("MainMenu", "Two Players", "Controller1 Controller2")]
    [InlineData("MainMenu", "AI Battle", "EasyAI Hal9000AI")]
    public void EachGameButtonStartsItsGameAndCountsAPlay(string panel, string caption, string players)
    {
        BuildScene();
        Click(panel, caption);

        Assert.Same(InputPanelLibrary.GameBoardInput, InputManager.ActiveListener);
        Assert.True(GameBoard.Instance.GameStarted);
        // Player1's description, a space, then Player2's, as each InlineData gives them.
        Assert.Equal(players, Describe(GameBoard.Player1) + " " + Describe(GameBoard.Player2));
        Assert.Equal(1, SaveState.Stats.GamesPlayed);
        // Each start counts one game played and takes the free plays from three to two.
        Assert.Equal("Free Mode - 2 Plays Remaining", LockingMechanic.instance.RemainingPlaysLabel.text);
    }

    [Fact]
    public void OnlineGamesWaitForTheOtherPlayerAndQuittingTellsThem()
    {
        BuildScene();
        Click("MainMenu", "Online");
        // Online hosts a room as master client and waits; Cancel below leaves the room and returns
        // to the main menu.
        Assert.Same(InputPanelLibrary.WaitingForPlayers, InputManager.ActiveListener);
        Assert.True(PhotonNetwork.isMasterClient);
        Click("WaitingForPlayersPanel", "Cancel");
        Assert.Null(PhotonNetwork.room);
        Assert.Same(InputPanelLibrary.MainMenu, InputManager.ActiveListener);

        // Join finds the offered room and waits as the second player for the host's start.
        PhotonNetwork.OfferRoom("offered", 1);
        Click("MultiPlayerMenu", "Join Game");
        Assert.True(PhotonNetwork.isNonMasterClientInRoom);
        // This side joins as Player2, before Cancel leaves that room too.
        Assert.Equal(PlayerSlotType.Player2, GameBoard.Instance.MyPlayerSlotType);
        Click("WaitingForPlayersPanel", "Cancel");

        Click("MultiPlayerMenu", "Host Game");
        Assert.True(PhotonNetwork.isMasterClient);
        PhotonNetwork.JoinSecondPlayer("Rebel");
        Host.Run(1.5f);
        // Hosting from the multiplayer menu, the game starts within 1.5 s of a second player
        // joining.
        Assert.Same(InputPanelLibrary.GameBoardInput, InputManager.ActiveListener);
        Assert.True(GameBoard.Instance.GameStarted);

        // Emptied so the assert below sees only what quitting sends.
        PhotonNetwork.Outbox.Clear();
        InputManager.SetActiveListener(InputPanelLibrary.Pause);
        Click("PauseMenu", "Quit Game");
        // Quitting tells the other peer the game is over.
        Assert.Contains(PhotonNetwork.Outbox, rpc => rpc.Method == "RPC_MultiplayerGameOver" && rpc.Target == PhotonTargets.Others);
        Host.Run(9f);
        // Nine seconds later the room is gone and the game review has focus.
        Assert.Null(PhotonNetwork.room);
        Assert.Same(InputPanelLibrary.GameReview, InputManager.ActiveListener);
    }

    [Fact]
    public void OptionsSetTheVolumesWhichLastAndApplyToTheMusic()
    {
        BuildScene();
        Click("MainMenu", "Options");
        OptionsMenu options = InputPanelLibrary.Options;

        Keys("RightArrow", "LeftArrow", "LeftArrow", "LeftArrow");
        Keys("DownArrow", "LeftArrow");
        // The keys net 0.7 for music and 0.9 for sound effects, which the saved options, the music
        // channel, the slider and both labels must all show.
        Assert.Equal(0.7f, SaveState.Options.MusicVolume, 3);
        Assert.Equal(0.9f, SaveState.Options.SfxVolume, 3);
        Assert.Equal(0.7f, ProAudio.MusicChannel.Volume, 3);
        Assert.Equal(0.7f, options.MusicSlider.sliderValue, 3);
        Assert.Equal("Music 70%", options.MusicLabel.text);
        Assert.Equal("Sound 90%", options.SfxLabel.text);

        BuildScene();
        // The rebuilt scene reads the saved 0.7 back into the music channel, so the setting
        // lasted.
        Assert.Equal(0.7f, ProAudio.MusicChannel.Volume, 3);
    }

    [Fact]
    public void ThreePlaysLockTheGameAndOnlyAPaidPurchaseUnlocksIt()
    {
        BuildScene();
        UILabel plays = LockingMechanic.instance.RemainingPlaysLabel;
        Assert.Equal("Free Mode - 3 Plays Remaining", plays.text);
        for (int game = 1; game <= 3; game++)
        {
            Click("MainMenu", "Two Players");
            InputManager.SetActiveListener(InputPanelLibrary.Pause);
            // Return on the pause menu resumes the game; Down and Return below quit it.
            Keys("Return");
            Assert.Same(InputPanelLibrary.GameBoardInput, InputManager.ActiveListener);
            InputManager.SetActiveListener(InputPanelLibrary.Pause);
            Keys("DownArrow", "Return");
            Assert.True(GameBoard.Instance.GameEnded);
            Host.Run(9f);
            Click("GameReviewPanel", "Continue");
            // After the review, Continue clears the board and the turn timer is stopped.
            Assert.Equal(0, GameBoard.Tiles.Count);
            Assert.False(PlayerTimer.Instance.IsTimerRunning());
        }

        // The third game over shows the purchase screen; a start does the same and starts nothing.
        Assert.Same(InputPanelLibrary.PurchaseGame, InputManager.ActiveListener);
        Assert.Equal("No more games. Purchase to continue.", plays.text);
        Click("PurchaseGameMenu", "Back");
        // Starting a fourth game opens the purchase screen instead, so the board stays empty and
        // games played stays at three.
        Click("MainMenu", "Two Players");
        Assert.Same(InputPanelLibrary.PurchaseGame, InputManager.ActiveListener);
        Assert.Equal(0, GameBoard.Tiles.Count);
        Assert.Equal(3, SaveState.Stats.GamesPlayed);

        // The store answers unpaid.
        Click("PurchaseGameMenu", "Buy");
        Host.Run(1f);
        Assert.True(LockingMechanic.IsGameLocked());
        // The game stays locked and the purchase label asks for the full game.
        Assert.Equal("Buy the full game for unlimited plays.", InputPanelLibrary.PurchaseGame.GetComponentInChildren<PurchaseGame>().Label.text);

        // A successful purchase of the game's purchasable identifier unlocks it and hides the
        // plays label.
        LockingMechanic.instance.OuyaPurchaseOnSuccess(new OuyaSDK.Product { identifier = LockingMechanic.instance.OUYA_PURCHASABLE });
        Host.Run(0.6f);
        Assert.False(LockingMechanic.IsGameLocked());
        Assert.False(plays.gameObject.activeSelf);
        Click("MainMenu", "Two Players");
        Assert.Same(InputPanelLibrary.GameBoardInput, InputManager.ActiveListener);
    }

    [Fact]
    public void TheShopSellsOnlyWhatThePlayerCanPayAndTheTurnsEndAppliesIt()
    {
        BuildScene();
        Click("MainMenu", "Two Players");
        PlaceQueue();
        // After a two-player start and three drops, the turn's end panel has focus.
        Assert.Same(InputPanelLibrary.EndTurn, InputManager.ActiveListener);

        PlayerSlot monarchy = GameBoard.Player1;
        // All points spent and 100 damage taken, so nothing is affordable yet and a heal has room
        // to show.
        monarchy.PowerPoints.Spend(monarchy.PowerPoints.Points);
        monarchy.Health.Damage(100);
        SpecialAbilityPanel shop = InputPanelLibrary.Augmentation;
        AugmentationInfo heal = new AugmentationInfo(AugmentationType.Health_1);

        Keys("DownArrow", "Return");
        Assert.Same(shop, InputManager.ActiveListener);
        // Down and Return open the shop with its cursor on Attack tier 1.
        Assert.Equal(new AugmentationInfo(AugmentationType.Attack_1).Name, shop.augmentationName.text);

        // Health tier 1 is the third row of the first column; with no acorns it is refused.
        Keys("DownArrow", "DownArrow");
        Assert.Equal(heal.Name, shop.augmentationName.text);
        Assert.Equal("Cost - " + heal.Cost, shop.itemCost.text);
        Keys("Return");
        // Refused: no augmentation is queued on the timer.
        Assert.Empty(PlayerTimer.Instance.Augmentations);

        monarchy.PowerPoints.Add(PlayerSlotType.Player1, heal.Cost + 5, Vector3.zero);
        Keys("Return");
        // With the cost plus 5, buying leaves exactly 5 and queues Health_1.
        Assert.Equal(5, monarchy.PowerPoints.Points);
        Assert.Equal(new[] { AugmentationType.Health_1 }, PlayerTimer.Instance.Augmentations);

        // The next column is the next tier, too dear now.
        Keys("RightArrow");
        Assert.Equal(new AugmentationInfo(AugmentationType.Health_2).Name, shop.augmentationName.text);
        Keys("Return");
        // Refused again: the points stay at 5.
        Assert.Equal(5, monarchy.PowerPoints.Points);

        // A leaves the shop for the turn's end panel.
        Keys("A");
        Assert.Same(InputPanelLibrary.EndTurn, InputManager.ActiveListener);
        Keys("Return");
        Host.Run(10f);
        // The damage left 400, and Health_1 applied at the turn's end adds HealthBonus percent of
        // 500 in integer maths; a bonus of 10 would give 450.
        Assert.Equal(400 + 500 * heal.HealthBonus / 100, monarchy.Health.HealthPoints);
        Assert.Equal(PlayerSlotType.Player2, GameBoard.ActivePlayerType);
    }

    [Fact]
    public void TheTimerEndsTheLocalPlayersTurnWithWhatWasBought()
    {
        TestScene.Reset();
        SceneBuilder.BuildGame();
        // A timer of two seconds in place of the scene's (its interval is fixed when it wakes).
        PlayerTimer scene = PlayerTimer.Instance;
        // Set on the scene's timer before the copy, so the clone wakes with two seconds.
        scene.Seconds = 2;
        UnityEngine.Object.Instantiate(scene.gameObject);
        Host.Run(0.5f);
        Click("MainMenu", "Two Players");
        PlayerTimer timer = PlayerTimer.Instance;
        // The game start made the clone the Instance.
        Assert.NotSame(scene, timer);
        Assert.Equal("00: 01", timer.TimerText.text);

        PlayerSlot monarchy = GameBoard.Player1;
        monarchy.Health.Damage(100);
        monarchy.PowerPoints.Add(PlayerSlotType.Player1, 500, Vector3.zero);
        InputManager.SetActiveListener(InputPanelLibrary.Augmentation);
        // Focus goes straight to the shop; two downs and Return buy Health_1 with the 500 points.
        Keys("DownArrow", "DownArrow", "Return");

        // The test waits 2.1 real seconds, past the timer's two, because the timer is expected to
        // count wall-clock time; one frame then lets it end the turn.
        Thread.Sleep(2100);
        Host.Frame();
        Assert.False(timer.IsTimerRunning());
        Host.Run(10f);
        Assert.Equal(PlayerSlotType.Player2, GameBoard.ActivePlayerType);
        // The turn passed to Player2 and the heal bought before the time ran out was applied,
        // lifting health above the 400 the damage left.
        Assert.True(monarchy.Health.HealthPoints > 400);
    }
}
