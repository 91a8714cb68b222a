/*
 * Builds single scripts on bare GameObjects through Make, or on the built game scene, and drives
 * them with Host frames and simulated keys, touches, pad buttons and axes. Results are read back
 * from positions, GUI text, the log, the private fields and the gizmo lines. Each test gets its
 * own temp prefs file and a log list. Dispose deletes the file and detaches the log. Tests that
 * change the shared Host.Step put it back in a finally block. Recorder stands in as an input
 * listener and writes each call it gets as text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ExitGames.Client.DemoParticle;
using UnityEngine;
using Xunit;
using static OuyaSDK;

/// <summary>The small scripts and debug screens, each built as a scene would build it.</summary>
[Collection("Engine")]
public class SmallScriptsTests : IDisposable
{
    readonly List<string> log = new List<string>();
    /// <summary>
    /// The path is kept so Dispose can delete the same file the constructor set.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();

    public SmallScriptsTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        TestScene.Reset();
        Host.Log = log.Add;
    }

    public void Dispose()
    {
        // Detaching the log stops later logging from landing in this instance's list.
        Host.Log = null;
        File.Delete(prefs);
    }

    /// <summary>
    /// Creates a named object, adds the component and returns it.
    /// </summary>
    static T Make<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

    [Fact]
    public void PhotonDemoScriptsMoveAllocateDestroyAndLabel()
    {
        var mine = Make<MoveByKeys>("Mine");
        var remote = Make<MoveByKeys>("Remote");
        // The test relies on 1001 being reported as this client's view and 2001 as a remote one,
        // both below and in the pointed-at label.
        mine.GetComponent<PhotonView>().viewID = 1001;
        remote.GetComponent<PhotonView>().viewID = 2001;
        Host.Frame();
        Input.SetKey(KeyCode.D, true);
        Input.SetKey(KeyCode.W, true);
        // Holding D and W for one second moves only the owned view, 10 units on x and 10 on z.
        Host.Run(1f);
        Assert.Equal(new Vector3(10, 0, 10), mine.transform.position);
        Assert.Equal(Vector3.zero, remote.transform.position);

        var prefab = Host.Prefab("Portal");
        prefab.AddComponent<OnClickDestroy>();
        var allocator = Make<ManualPhotonViewAllocator>("Allocator");
        allocator.Prefab = prefab;
        InputToEvent.inputHitPos = new Vector3(1, 0, 2);
        // The copy gets view ID 1001 and appears at the hit position raised 5 on y: (1,0,2)
        // becomes (1,5,2).
        allocator.AllocateManualPhotonView();
        GameObject copy = Host.Objects.Single(o => o.name == "Portal(Clone)");
        Assert.Equal(1001, copy.GetPhotonView().viewID);
        Assert.Equal(new Vector3(1, 5, 2), copy.transform.position);

        Make<PointedAtGameObjectInfo>("Info");
        InputToEvent.goPointedAt = copy;
        Host.Frame();
        // The label gives view ID, instantiation ID, level and whether the view is mine or remote.
        Assert.Contains("ViewID 1001 InstID 0 Lvl -1 mine", GUI.Shown);
        InputToEvent.goPointedAt = remote.gameObject;
        Host.Frame();
        Assert.Contains("ViewID 2001 InstID 0 Lvl -1 remote", GUI.Shown);

        copy.SendMessage("OnClick");
        Host.Frame();
        // The destroyed object compares as false under the engine's bool conversion.
        Assert.False(copy);
    }

    [Fact]
    public void TimeKeeperRunsAfterItsIntervalWhileEnabled()
    {
        var keeper = new TimeKeeper(100);
        // Neither a new keeper nor a just-reset one is due; 150 ms of real sleep then passes its
        // 100 ms interval.
        Assert.False(keeper.ShouldExecute);
        keeper.Reset();
        Assert.False(keeper.ShouldExecute);
        System.Threading.Thread.Sleep(150);
        Assert.True(keeper.ShouldExecute);
        keeper.IsEnabled = false;
        Assert.False(keeper.ShouldExecute);
    }

    [Fact]
    public void LoadingClickingAndQuittingScripts()
    {
        // Registering the scene by name lets the load below be seen through the OtherScene object
        // it builds.
        Host.RegisterScene("Other", () => new GameObject("OtherScene"));
        var kept = Make<TestDontDestroyOnLoad>("Kept");
        var plain = new GameObject("Plain");
        var load = Make<OnClickLoadSomething>("Load");
        load.ResourceToLoad = "Other";
        var web = Make<OnClickLoadSomething>("Web");
        web.ResourceTypeToLoad = OnClickLoadSomething.ResourceTypeOption.Web;
        web.ResourceToLoad = "http://example.org/";
        Make<ClickTest>("Click").SendMessage("OnClick");
        web.SendMessage("OnClick");
        load.SendMessage("OnClick");
        // One frame later the load has replaced the scene: the object marked to be kept survives
        // and the plain one is gone.
        Host.Frame();
        Assert.True(kept);
        Assert.False(plain);
        Assert.Contains(Host.Objects, o => o.name == "OtherScene");
        Assert.Contains("Application.OpenURL: http://example.org/", log);
        Assert.Contains("Click Test - Start _pressed", log);

        Make<CheatsAndCodes>("Cheats");
        // Half a second with no Escape must not ask to quit.
        Host.Run(0.5f);
        Assert.False(Host.QuitRequested);
        Input.SetKey(KeyCode.Escape, true);
        Host.Frame();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void ModelSpinFollowsADragThenDampsToAStop()
    {
        var spin = Make<ModelSpin>("Model");
        // Touch down at x 100, drag to 150, release: the 50-pixel drag turns the model 10 degrees,
        // 0.2 degrees a pixel.
        foreach (var (phase, x) in new[] { (TouchPhase.Began, 100), (TouchPhase.Moved, 150), (TouchPhase.Ended, 150) })
        {
            Input.Touches = new[] { new Touch { phase = phase, position = new Vector2(x, 100) } };
            Host.Frame();
            if (phase == TouchPhase.Moved) Assert.Equal(10f, spin.transform.eulerAngles.y, 2);
        }
        Input.Touches = new Touch[0];
        // The release frame has carried the spin on to 19.5 degrees.
        Assert.Equal(19.5f, spin.transform.eulerAngles.y, 2);
        Host.Run(5f);
        float stopped = spin.transform.eulerAngles.y;
        // Within five seconds the damped spin comes to rest between 190 and 200 degrees; the extra
        // second shows it no longer moves.
        Assert.InRange(stopped, 190f, 200f);
        Host.Run(1f);
        Assert.Equal(stopped, spin.transform.eulerAngles.y);
    }

    [Fact]
    public void SmallSceneScriptsDoTheirJob()
    {
        // Two bodies with colliders at x 2 and x 7: after one frame the explosion has pushed only
        // the nearer one, away from the origin on x.
        Rigidbody[] bodies = new[] { 2, 7 }.Select(x => { var b = Make<Rigidbody>("Body"); b.gameObject.AddComponent<Collider>(); b.transform.position = new Vector3(x, 0, 0); return b; }).ToArray();
        Make<ExplosionForce>("Explosion");

        var parent = new GameObject("Parent");
        parent.transform.position = new Vector3(3, 0, 0);
        var squirrel = Make<SquirrelAnimator>("Squirrel");
        squirrel.transform.parent = parent.transform;
        // Placed 2 above a parent at (3,0,0), the squirrel is at the parent's own position after
        // one frame.
        squirrel.transform.localPosition = new Vector3(0, 2, 0);
        var spawner = Make<PointsSpawner>("Spawner");
        var doomed = Make<AnimationDestroyer>("Doomed");
        var tester = Make<OuyaEncryptionTester>("Tester");
        tester.label = Make<UILabel>("Label");
        Host.Frame();
        Assert.True(bodies[0].velocity.x > 0 && bodies[1].velocity == Vector3.zero);
        Assert.Equal(new Vector3(3, 0, 0), squirrel.transform.position);
        Assert.Equal("6", tester.label.text);

        doomed.DestroyMe();
        // The spawner's flag is private, so reflection reads it.
        FieldInfo flag = typeof(PointsSpawner).GetField("spawnPoint", BindingFlags.NonPublic | BindingFlags.Instance);
        var rises = new List<float>();
        // Runs until the doomed object is gone, for 11 s at most, noting the time of every frame
        // on which the flag is set.
        Assert.True(Host.RunUntil(() => { if ((bool)flag.GetValue(spawner)) rises.Add(Time.time); return !doomed; }, 11f));
        // The object is destroyed about 10 s after DestroyMe; the flag was set on three frames,
        // the first near 3 s.
        Assert.InRange(Time.time, 10f, 10.1f);
        Assert.Equal(3, rises.Count);
        Assert.InRange(rises[0], 3f, 3.1f);
    }

    [Fact]
    public void FpsCountersShowTheRateInItsColour()
    {
        var hud = Make<HUDFPS>("HUD");
        hud.gameObject.AddComponent<GUIText>();
        var ngui = Make<NGUIFps>("NGUI");
        ngui.label = Make<UILabel>("Label");
        hud.Effect = ngui.Effect = Make<SSAOEffect>("Camera");
        // Host.Step is shared by later tests, so it is saved here and put back in finally.
        float step = Host.Step;
        try
        {
            // 60 reads green, 27 yellow and 20 red; the effect stays on at 60 and 27 and is off at
            // 20.
            foreach (var (fps, colour, effect) in new[] { (60, Color.green, true), (27, Color.yellow, true), (20, Color.red, false) })
            {
                // A fixed step of 1/fps makes each frame take exactly that long, so the counters
                // read the rate with two decimals.
                Host.Step = 1f / fps;
                Host.Run(1.2f);
                Assert.Equal(fps + ".00 FPS", hud.guiText.text);
                Assert.Equal(fps + ".00 FPS", ngui.label.text);
                Assert.Equal(colour, hud.guiText.material.color);
                Assert.Equal(colour, ngui.label.color);
                Assert.Equal(effect, hud.Effect.enabled);
            }
        }
        finally { Host.Step = step; }
        // The design event appears exactly twice in the log over the whole test.
        Assert.Equal(2, log.Count(l => l == "GA design event Game Started: 1"));
    }

    [Fact]
    public void PrefabCacheScreenGetsRetiresAndRunsItsKeyCases()
    {
        var screen = Make<UTPrefabCache>("Screen");
        screen.Prefab = Host.Prefab("Piece").AddComponent<GamePiece>();
        Func<GamePiece[]> pieces = () => Host.Objects.Select(o => o.GetComponent<GamePiece>()).Where(p => p).ToArray();
        Host.Frame();
        // On its first frame the screen takes three pieces and lists them under a Get button.
        Assert.Equal(3, pieces().Length);
        Assert.Equal(new[] { "[Get]", "Piece(Clone)", "Piece(Clone)", "Piece(Clone)" }, GUI.Shown);
        // Get brings one piece to the origin and adds a Retire button.
        GUI.Click("Get");
        Host.Run(0.1f);
        Assert.Equal(1, GUI.Shown.Count(s => s == "[Retire]"));
        Assert.Single(pieces(), p => p.transform.position == Vector3.zero);
        // Retire sends every piece back to the far-off parking spot at 9999 on all axes and
        // removes the button.
        GUI.Click("Retire");
        Host.Run(0.1f);
        Assert.DoesNotContain("[Retire]", GUI.Shown);
        Assert.All(pieces(), p => Assert.Equal(new Vector3(9999, 9999, 9999), p.transform.position));

        foreach (KeyCode key in new[] { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5 })
        {
            Input.SetKey(key, true);
            Host.Frame();
        }
        // Keys 1 to 5, one frame each, bring the count from 3 to 8.
        Assert.Equal(3 + 1 + 2 + 2, pieces().Length);
    }

    [Fact]
    public void GameBoardGizmosDrawTheGridWithGizmoEx()
    {
        var board = Make<GameBoard>("Board");
        board.TileSize = new Vector2(1, 1);
        Gizmos.Drawn.Clear();
        // OnDrawGizmos is private, so it is invoked through reflection on a board with 1 by 1
        // tiles.
        typeof(GameBoard).GetMethod("OnDrawGizmos", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(board, null);
        // 1206 lines in all: 600 gray, 600 black, 3 red, which leaves 3 green, the first a short
        // line starting at (0.2,0,0).
        Assert.Equal(3 + 60 * 20 + 3, Gizmos.Drawn.Count);
        Assert.Equal("line (0.2, 0.0, 0.0) (-0.2, 0.0, 0.2) " + Color.green, Gizmos.Drawn[0]);
        Assert.Equal(30 * 20, Gizmos.Drawn.Count(l => l.EndsWith(Color.gray.ToString())));
        Assert.Equal(30 * 20, Gizmos.Drawn.Count(l => l.EndsWith(Color.black.ToString())));
        Assert.Equal(3, Gizmos.Drawn.Count(l => l.EndsWith(Color.red.ToString())));
    }

    /// <summary>
    /// Turns each call into a text line; zero axis values are skipped, so a released stick adds
    /// nothing, and button-down and focus calls are ignored.
    /// </summary>
    class Recorder : IControllableObject
    {
        public readonly List<string> Got = new List<string>();
        public void OnAxisChange(string name, float v, InputType i) { if (v != 0) Got.Add(name + "=" + v + " " + i); }
        public void OnAxisDirection(string name, Vector2 v, InputType i) { if (v.magnitude > 0) Got.Add(name + v + " " + i); }
        public void OnButtonPress(string name, InputType i) { Got.Add("press " + name + " " + i); }
        public void OnButtonUp(string name, InputType i) { Got.Add("up " + name + " " + i); }
        public void OnButtonDown(string name, InputType i) { }
        public void OnFocus() { }
        public void OffFocus() { }
    }

    /// <summary>
    /// Press, one frame, release, one frame: the listener sees one press and one release.
    /// </summary>
    static void Tap(KeyEnum key, OuyaPlayer player)
    {
        OuyaInputManager.SetButton(key, player, true);
        Host.Frame();
        OuyaInputManager.SetButton(key, player, false);
        Host.Frame();
    }

    [Fact]
    public void PadsReachTheListenerUntilTheMouseTakesOver()
    {
        // Two named joysticks give two controllers, Controller1 and Controller2.
        Input.JoystickNames = new[] { "OUYA Game Controller", "OUYA Game Controller" };
        SceneBuilder.BuildGame();
        var instructions = Make<InstructionContainer>("Instructions");
        Host.Run(0.5f);
        var pads = new Recorder();
        InputManager.SetActiveListener(pads);
        foreach (bool down in new[] { true, false })
        {
            OuyaInputManager.SetButton(KeyEnum.BUTTON_O, OuyaPlayer.player1, down);
            OuyaInputManager.SetButton(KeyEnum.BUTTON_DPAD_UP, OuyaPlayer.player2, down);
            OuyaInputManager.SetAxis("LY", OuyaPlayer.player2, down ? 0.5f : 0f);
            pads.Got.Clear();
            Host.Frame();
            // Pad 2's d-pad up arrives as KEYBOARD_UP, and LY 0.5 arrives both as is and as a
            // left-axis vector with y negated; on release only the two ups remain, since zero axes
            // are dropped.
            Assert.Equal(down ? new[] { "press O Controller1", "LEFT_AXIS(0.0, -0.5) Controller2", "LY=0.5 Controller2", "press KEYBOARD_UP Controller2" }
                : new[] { "up O Controller1", "up KEYBOARD_UP Controller2" }, pads.Got);
        }

        var cube = Make<MovableCube>("Cube");
        Host.Frame();
        InputManager.SetActiveListener(cube);
        // The cube keeps the value of the last pad polled, so both pads push.
        foreach (float x in new[] { 1f, 0f })
        {
            OuyaInputManager.SetAxis("LX", OuyaPlayer.player1, x);
            OuyaInputManager.SetAxis("LX", OuyaPlayer.player2, x);
            Host.Run(0.1f);
        }
        // 0.1 s at full LX moved the cube 3 units on x; the pass at 0 left it there.
        Assert.Equal(new Vector3(3, 0, 0), cube.transform.position);

        var left = Make<PopupPanel>("Left");
        var right = Make<PopupPanel02>("Right");
        // The two panels point at each other, so each can hand focus to the other.
        left.panel = right;
        right.popupPanel = left;
        left.buttons.Add(Make<UIControllableButton>("L1"));
        right.buttons = new List<UIControllableButton> { Make<UIControllableButton>("R1") };
        InputManager.SetActiveListener(left);
        // RB from pad 1 moves focus to the right panel and selects its only button.
        Tap(KeyEnum.BUTTON_RB, OuyaPlayer.player1);
        Assert.Same(right, InputManager.ActiveListener);
        Assert.Equal("R1", UIButtonManager.ActiveButton.name);
        // LB from pad 2 moves focus back; the arrow keys then do the same both ways.
        Tap(KeyEnum.BUTTON_LB, OuyaPlayer.player2);
        Assert.Same(left, InputManager.ActiveListener);
        Input.SetKey(KeyCode.RightArrow, true);
        Host.Frame();
        Assert.Same(right, InputManager.ActiveListener);
        Input.SetKey(KeyCode.LeftArrow, true);
        Host.Frame();
        Assert.Same(left, InputManager.ActiveListener);
        Assert.Equal("L1", UIButtonManager.ActiveButton.name);

        Assert.True(instructions.gameObject.activeSelf);
        // With the mouse active a pad tap reaches no listener and hides the instructions panel.
        GameBoard.Instance.MouseActive = true;
        InputManager.SetActiveListener(pads);
        pads.Got.Clear();
        Tap(KeyEnum.BUTTON_O, OuyaPlayer.player1);
        Assert.Empty(pads.Got);
        Assert.False(instructions.gameObject.activeSelf);
    }

    [Fact]
    public void DamageFallthroughScreenShotsPassThePiecesToTheBase()
    {
        SceneBuilder.BuildGame();
        Host.Run(0.5f);
        Make<UTDamageFallthrough>("UT");
        // 1.1 s lets the screen place its pieces before the board is read.
        Host.Run(1.1f);
        Func<int, GamePiece> piece = c => GameBoard.Tiles.GetTile(c, 0).GamePiece;
        Func<int, string> at = c => piece(c) ? piece(c).Type + ":" + piece(c).Health.HealthPoints : "-";
        // Each column is read as type and health, or "-" when empty.
        Assert.Equal("Offense3:70,-,-,-,-,-,Offense1:15,Offense2:35,Offense3:70,Offense4:120", string.Join(",", Enumerable.Range(0, 10).Select(at)));
        Assert.Empty(GameBoard.Player1.GamePieceQueue.ToArray());
        Assert.Same(InputPanelLibrary.GameBoardInput, InputManager.ActiveListener);
        TileCursor cursor = GameBoard.Cursor;
        // The cursor sits on tile 24 and is visible while the board takes input.
        Assert.Equal(GameBoard.Tiles.GetTile(24).transform.position, cursor.transform.position);
        Assert.True(cursor.CursorRenderer.enabled);

        GameBoard.Instance.EndTurn(PlayerSlotType.Player1, new List<AugmentationType>());
        Host.Frame();
        // Ending the turn hides the cursor within one frame.
        Assert.False(cursor.CursorRenderer.enabled);
        // The turn passes while the slow shots still fly: wait for both.
        Func<PlayerSlotType, bool> turnOf = p => GameBoard.ActivePlayerType == p && !Host.Objects.Any(o => o.activeInHierarchy && o.GetComponent<BulletMovement>());
        Assert.True(Host.RunUntil(() => turnOf(PlayerSlotType.Player2), 15f));
        // The pieces at columns 6 and 7 are gone and column 8 still holds an Offense3.
        Assert.Equal("-,-,Offense3", at(6) + "," + at(7) + "," + at(8).Substring(0, 8));
        // 15 + 35 + 70 minus what column 8 has left equals the shot's damage, here 50 to 70: for a
        // shot of 60 it kills the 15 and the 35 and takes 10 from the 70.
        Assert.InRange(15 + 35 + 70 - piece(8).Health.HealthPoints, 50, 70);
        // Nothing got past column 8, so the rebels' base stays at 500.
        Assert.Equal(500, GameBoard.Player2.Health.HealthPoints);

        GameBoard.Instance.EndTurn(PlayerSlotType.Player2, new List<AugmentationType>());
        Assert.True(Host.RunUntil(() => turnOf(PlayerSlotType.Player1), 15f));
        Assert.Equal("-", at(0));
        // The loss must lie between 80 and 140, the bounds 50 + 100 - 70 and 70 + 140 - 70.
        Assert.InRange(500 - GameBoard.Player1.Health.HealthPoints, 50 + 100 - 70, 70 + 140 - 70);
    }
}
