using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The start as a user sees it: the example's scenes driven through its typed lines.</summary>
[Collection("Engine")]
public class SceneTests
{
    public SceneTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.GetTempFileName());
        Host.Log = text => { };
        TestScene.Reset();
    }

    [Fact]
    public void StartShowsTheSplashThenTheMainMenuWithTheFreePlayLabel()
    {
        Program.Start(0);
        Program.Line("wait 1");
        string splash = Program.Line("show");
        Assert.Contains("Splash scene", splash);
        Assert.DoesNotContain("Focus:", splash);

        Program.Line("wait 3");
        string menu = Program.Line("show");
        Assert.Contains("Game scene", menu);
        Assert.Contains("Focus: MainMenu: [Single Player] | Two Players |", menu);
        Assert.Contains("RemainingPlays: Free Mode - 3 Plays Remaining", menu);
    }

    [Fact]
    public void KeysMoveThroughTheMenuAndStartAGame()
    {
        Program.Start(0);
        Program.Line("wait 4");
        Program.Line("DownArrow");
        Program.Line("DownArrow");
        Assert.Contains("| [Online] |", Program.Line("show"));
        Program.Line("UpArrow");
        Assert.Contains("| [Two Players] |", Program.Line("show"));

        Program.Line("Return");
        Program.Line("wait 2");
        string game = Program.Line("show");
        Assert.Contains("Focus: GameBoardInput", game);
        Assert.Contains("Players: *Monarchy health 500/500, acorns 0 | Rebels health 500/500, acorns 0", game);
        Assert.Contains("  3  ..  ..  ..  .. [..]|  .. ", game);
        Assert.DoesNotContain("RemainingPlays", game);

        Program.Line("Return");
        Program.Line("wait 1");
        Assert.Matches(@"  3  \.\.  \.\.  \.\.  \.\. \[[OD]1\]\|", Program.Line("show"));
    }

    [Fact]
    public void PadLinesPressButtonsAndTiltSticks()
    {
        Program.Start(2);
        Program.Line("wait 4");
        Program.Line("pad1 DPAD_DOWN");
        Assert.Contains("| [Two Players] |", Program.Line("show"));
        // Down on the stick is a positive Y.
        Program.Line("pad1 LY 0.9");
        Program.Line("pad1 LY 0");
        Assert.Contains("| [Online] |", Program.Line("show"));
        Program.Line("pad1 O");
        Program.Line("wait 1");
        Assert.Contains("Focus: WaitingForPlayersPanel: [Cancel]", Program.Line("show"));
    }
}
