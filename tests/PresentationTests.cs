/*
 * Checks what the game shows and plays by building the game scene, stepping it with Host frames
 * and reading HUD labels, popups, tips, the stats pool and the music channel's audio sources. Each
 * test instance points PlayerPrefs at a new temp file and builds a fresh scene. Build can be
 * called again later in the same test to get a new scene on the same save, which the tips test
 * relies on. StartGame skips the menu and starts a local two-player game. Heard and Source read
 * the playing music sources directly instead of going through the channel's own state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the player sees and hears during a game: HUD panels, popups, tips, stats and music.</summary>
[Collection("Engine")]
public class PresentationTests
{
    /// <summary>
    /// Collects every line Host logs; the music test searches it for its "[music]" entries. xUnit
    /// makes a new instance per test, so the list starts empty in each test.
    /// </summary>
    readonly List<string> log = new List<string>();

    public PresentationTests()
    {
        // A new empty prefs file per test keeps saved state, such as tips already seen, from
        // leaking between tests; a second Build in the same test keeps this file.
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.GetTempFileName());
        Build();
    }

    void Build()
    {
        // Reset comes first so that a second call to Build replaces the scene instead of adding to
        // it.
        TestScene.Reset();
        Host.Log = log.Add;
        SceneBuilder.BuildGame();
        // Half a second lets the scene's start-up run before any test reads it.
        Host.Run(0.5f);
    }

    static void StartGame()
    {
        GameBoard.StartLocalMultiplayerGame();
        Host.Run(1f);
    }

    // Clip name and volume of every music source now playing.
    static Dictionary<string, float> Heard()
    {
        // ToDictionary throws if two playing sources share a clip name, so a doubled track fails
        // the test instead of hiding.
        return ProAudio.MusicChannel.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying)
            .ToDictionary(s => s.clip.name, s => s.volume);
    }

    static AudioSource Source(string clip)
    {
        // Single throws unless exactly one playing source has this clip.
        return ProAudio.MusicChannel.GetComponentsInChildren<AudioSource>().Single(s => s.isPlaying && s.clip.name == clip);
    }

    [Fact]
    public void InfoPanelFollowsAHitOnTheBase()
    {
        // The panel is hidden in the menu and appears only once a game starts.
        Assert.False(HUD.Player2Info.gameObject.activeSelf);
        StartGame();
        Assert.True(HUD.Player2Info.gameObject.activeSelf);
        Assert.Equal("Rebels", HUD.Player2Info.NameLabel.text);
        Assert.Equal("500/500", HUD.Player2Info.HealthLabel.text);
        Assert.True(HUD.Player1Info.TurnMarker.activeSelf);
        Assert.False(HUD.Player2Info.TurnMarker.activeSelf);

        // 500 - 260 leaves 240, which the label must show after one frame.
        GameBoard.Player2.Health.Damage(260);
        GameBoard.Player2.PowerPoints.Add(PlayerSlotType.Player2, 15, Vector3.zero);
        Host.Frame();
        Assert.Equal("240/500", HUD.Player2Info.HealthLabel.text);
        Assert.Equal("15", HUD.Player2Info.PointsLabel.text);
        Assert.Equal("500/500", HUD.Player1Info.HealthLabel.text);
        // Only the damaged side's base smokes; Player1's base is not touched.
        Assert.True(GameBoard.Instance.RebelBase.SmokeParticleSystems[0].isPlaying);
        Assert.False(GameBoard.Instance.Bastille.SmokeParticleSystems[0].isPlaying);
    }

    [Fact]
    public void MergeShowsItsPointsRisingAndPooledAgain()
    {
        StartGame();
        // Offense1 at columns 0 and 2 first, then column 1: the middle placement has two like
        // neighbours, so all three become one Offense2 at (1,0).
        GameBoard.Tiles.GetTile(0, 0).SetGamePiece(GamePieceType.Offense1);
        GameBoard.Tiles.GetTile(2, 0).SetGamePiece(GamePieceType.Offense1);
        GameBoard.Tiles.GetTile(1, 0).SetGamePiece(GamePieceType.Offense1);
        Assert.Equal(GamePieceType.Offense2, GameBoard.Tiles.GetTile(1, 0).GamePieceType);
        int points = GameBoard.Player1.PowerPoints.Points;
        Assert.True(points > 0);

        // Single fails unless exactly one PopupLabel carries text, the one the merge spawned.
        PopupLabel popup = Host.Objects.Select(g => g.GetComponent<PopupLabel>()).Single(p => p && p.label.text != "");
        Assert.Equal(points.ToString(), popup.label.text);
        Vector3 tile = GameBoard.Tiles.GetTile(1, 0).transform.position;
        Host.Run(0.2f);
        // After 0.2 s the label has risen between 0.1 and 1 unit above the merged tile.
        Assert.InRange(popup.transform.position.y, tile.y + 0.1f, tile.y + 1f);
        Host.Run(0.5f);
        // After 0.7 s in all it is parked at y 9999, the same far-off spot the prefab cache uses
        // for retired objects.
        Assert.Equal(9999f, popup.transform.position.y);
    }

    // Player1, hurt, places the queue and opens the shop from the end-turn choice.
    static void OpenShopHurt()
    {
        // 200 of 500 health is taken, so the shop opens with the low-health tip.
        GameBoard.Player1.Health.Damage(200);
        // Three placements empty the three-piece queue; 1.5 s after each lets the placement finish
        // before the next.
        foreach (int tile in new[] { 0, 20, 40 })
        {
            GameBoard.PlaceNextInQueue(PlayerSlotType.Player1, tile);
            Host.Run(1.5f);
        }
        Assert.Same(InputPanelLibrary.EndTurn, InputManager.ActiveListener);
        InputPanelLibrary.EndTurn.OnShop();
    }

    [Fact]
    public void KeyedTipsShowOncePerSave()
    {
        StartGame();
        TipsRandomizer tips = TipsRandomizer.Instance;
        OpenShopHurt();
        Assert.Equal("Your health is low. Consider healing your base.", tips.tipText.text);
        // Turn 7 has a tip of its own, which replaces the shop tip.
        GameBoard.Instance.StartPlayersTurn(PlayerSlotType.Player1, 7);
        Assert.Equal("Place defensive pieces in front of your squirrels.", tips.tipText.text);
        Host.Run(1f);
        // A second later the tip has slid to its on-screen pivot.
        Assert.Equal(tips.onScreenPivot.localPosition, tips.transform.localPosition);

        // The same save, a new scene: the tips seen stay hidden, turn 2's shows.
        Build();
        StartGame();
        tips = TipsRandomizer.Instance;
        OpenShopHurt();
        GameBoard.Instance.StartPlayersTurn(PlayerSlotType.Player1, 7);
        // The turn-7 tip was recorded as seen in the shared save, so it is not shown again.
        Assert.NotEqual("Place defensive pieces in front of your squirrels.", tips.tipText.text);
        GameBoard.Instance.StartPlayersTurn(PlayerSlotType.Player1, 8);
        Assert.Equal("Place 3 like pieces next to eachother to make a stronger piece.", tips.tipText.text);
    }

    [Fact]
    public void RotatingTipShowsAfterAMinuteOfTheTurn()
    {
        StartGame();
        // A full minute into the turn with no action brings up the rotating tip.
        Host.Run(60f);
        Assert.Equal("Place 3 like units adjacent to each other to merge into one stronger unit", TipsRandomizer.Instance.tipText.text);
    }

    [Fact]
    public void MusicCrossFadesShiftsMutesAndFadesOut()
    {
        // Before any game the menu track plays alone and is logged.
        Host.Run(1f);
        Assert.Equal(new[] { "MainMenu" }, Heard().Keys);
        Assert.Contains("[music] MainMenu", log);

        ProAudio.MusicChannel.CrossfadeIn("HighClass", 1f);
        Host.Run(0.5f);
        var both = Heard();
        Assert.Equal(2, both.Count);
        // Halfway through the one-second crossfade both sources play and their volumes add up to 1
        // to two decimals.
        Assert.Equal(1f, both["MainMenu"] + both["HighClass"], 2);
        Host.Run(0.7f);
        Assert.Equal(new[] { "HighClass" }, Heard().Keys);
        Assert.Equal(1f, Heard()["HighClass"]);

        // A shift starts the new track at the same point of its length; it keeps its own track volume.
        Host.Run(3f);
        ProAudio.GetMusicTrack("HighClassBattle").Volume = 0.5f;
        ProAudio.MusicChannel.ShiftTrack("HighClassBattle", 1f);
        Host.Frame();
        // The two times agree to one decimal, so the shifted track resumed at the old track's
        // point.
        Assert.Equal(Source("HighClass").time, Source("HighClassBattle").time, 1);
        Host.Run(1.2f);
        Assert.Equal(new[] { "HighClassBattle" }, Heard().Keys);
        Assert.Contains("[music] HighClassBattle", log);
        // Raising the channel to 1 leaves the track at its own 0.5.
        ProAudio.MusicChannel.Volume = 1f;
        Assert.Equal(0.5f, Heard()["HighClassBattle"]);

        // Muted, new tracks are refused but the playing one goes on and can still fade out.
        ProAudioPrefs.MuteMusicChannel = true;
        // finally clears the mute even when an assertion fails, so the steps after it run unmuted.
        try
        {
            ProAudio.MusicChannel.CrossfadeIn("LowerClass", 1f);
            ProAudio.MusicChannel.Play("LowerClass");
            Host.Run(1.2f);
            Assert.Equal(new[] { "HighClassBattle" }, Heard().Keys);
            ProAudio.FadeOutMusic(1f);
            Host.Run(1.2f);
            // The one-second fade-out ends with no source playing and logs silence.
            Assert.Empty(Heard());
            Assert.Contains("[music] silence", log);
        }
        finally
        {
            ProAudioPrefs.MuteMusicChannel = false;
        }

        // A track played during a fade-out plays on.
        ProAudio.MusicChannel.Play("HighClass");
        // Half a second into this fade a new Play is issued; a second later it plays at full
        // volume.
        ProAudio.FadeOutMusic(1f);
        Host.Run(0.5f);
        ProAudio.MusicChannel.Play("LowerClass");
        Host.Run(1f);
        Assert.Equal(1f, Heard()["LowerClass"]);
    }

    [Fact]
    public void StatsPanelShowsForTheHoveredPieceAndReturnsToItsPool()
    {
        StartGame();
        GameBoardTile tile = GameBoard.Tiles.GetTile(0, 0);
        tile.SetGamePiece(GamePieceType.Offense1);
        // The damage makes health differ from its default, so the slider check below has a value
        // under 1 to match.
        tile.GamePiece.Health.Damage(5);
        var pool = UnitStatisticsLibrary.UnitInformationCache.UnitStats.ToList();
        // Every pooled stats panel starts hidden.
        Assert.All(pool, i => Assert.False(i.Item.gameObject.activeSelf));

        tile.OnHoverEnter();
        // Hovering takes exactly one panel out of the pool and marks it InAction.
        var shown = pool.Single(i => i.State == PrefabCache<GamePieceStats>.CacheState.InAction).Item;
        Assert.True(shown.gameObject.activeSelf);
        Assert.Equal(tile.GamePiece.Health.HealthPoints.ToString(), shown.healthLabel.text);
        Assert.Equal(tile.GamePiece.AttackDamageHigh.ToString(), shown.attackLabel.text);
        // The slider shows current health over default health, matched to three decimals.
        Assert.Equal((float)tile.GamePiece.Health.HealthPoints / tile.GamePiece.Health.DefaultHealth, shown.HealthSlider.sliderValue, 3);

        tile.OnHoverLeave();
        // Leaving the tile hands the panel back, so every entry reads Cached again.
        Assert.All(pool, i => Assert.Equal(PrefabCache<GamePieceStats>.CacheState.Cached, i.State));
        Assert.False(shown.gameObject.activeSelf);
    }
}
