/*
 * Drives the program from its start through typed lines: Program.Start(0), then "wait" advances
 * time and "show" returns a text view of the scene and the focused menu. Each test gets a new
 * prefs file, a silent log and a reset scene.
 */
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
        // The splash has no menu to focus yet.
        Assert.DoesNotContain("Focus:", splash);

        Program.Line("wait 3");
        string menu = Program.Line("show");
        Assert.Contains("Game scene", menu);
        Assert.Contains("Focus: MainMenu: [Single Player] | Two Players |", menu);
        Assert.Contains("RemainingPlays: Free Mode - 3 Plays Remaining", menu);
    }
}
