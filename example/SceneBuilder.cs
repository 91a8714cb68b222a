/*
 * Builds the splash and game scenes in code. BuildSplash registers both builders with Host by
 * name. Each scene runs between Begin and End. Begin clears the root list and makes a fresh
 * inactive Prefabs holder; Obj makes every parentless object an inactive root; End activates the
 * roots in creation order. The static ui, on and off transforms are set partway through BuildGame
 * and then read by Slider and Panel, so every panel or slider must be built after them. Templates
 * made by Prefab hang under the inactive holder, and other objects hold references to them.
 */
using System;
using System.Collections.Generic;
using SELREVEX;
using UnityEngine;

/// <summary>
/// Does what Unity's scene files do: creates the objects of the splash scene and of the game scene
/// with their components, their links set as a scene sets them, and placeholder art (blank clips,
/// materials and animations). Prefabs are templates under an inactive "Prefabs" object.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Each name becomes a blank clip in BuildGame; the index of a clip in ProAudio.SoundClips
    /// matches its place in this array.
    /// </summary>
    static readonly string[] Sounds = { "ButtonHover", "ButtonClicked", "CursorMove", "Player1Turn", "Player2Turn",
        "DealCards", "Poof", "GroundRumbling", "HealthBuff", "DefenseBuff", "AttackBuff", "Explosion", "BaseHit",
        "Gun01", "Gun02", "RebelSpawn" };
    /// <summary>
    /// Parentless objects of the current scene in creation order; End wakes them in this order.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// prefabs is replaced by each Begin; ui, on and off are only set once BuildGame reaches its UI
    /// section.
    /// </summary>
    static Transform prefabs, ui, on, off;

    /// <summary>The scene built last: "Splash" or "Game".</summary>
    public static string Scene { get; private set; }

    /// <summary>The first scene: SplashScreen waits, then loads "Game".</summary>
    public static void BuildSplash()
    {
        // Both builders are registered again on each splash build, so Host can rebuild either
        // scene by name.
        Host.RegisterScene("Splash", BuildSplash);
        Host.RegisterScene("Game", BuildGame);
        Begin("Splash");
        SplashScreen splash = Add<SplashScreen>("SplashScreen");
        splash.DisplayTime = 3f;
        Label("Logo", splash.transform, "(studio logo)", 0, 0);
        End();
    }

    /// <summary>Everything the game scene holds; its Start calls run in the next frame.</summary>
    public static void BuildGame()
    {
        Begin("Game");

        // Audio: named sounds, the music channel and the five tracks.
        ProAudio audio = Add<ProAudio>("ProAudio");
        // ConvertAll keeps the order of Sounds, one clip per name.
        audio.SoundClips = Array.ConvertAll(Sounds, name => AudioClip.Create(name, 1f));
        audio.Channel = Add<MusicChannel>("MusicChannel");
        audio.Tracks = Add<MusicTrackGroup>("MusicTrackGroup");
        // The five tracks are children of the track group, and music[0..4] follow this order when
        // the board takes them further down.
        MusicTrack[] music = Array.ConvertAll(new[] { "MainMenu", "HighClass", "HighClassBattle", "LowerClass", "LowerClassBattle" },
            name => Track(name, audio.Tracks.transform));

        // The main camera, looking at the board from the front, and its points.
        GameObject cameraObject = Obj("Main Camera", null, 4.5f, 7f, -6f);
        // Unity's Camera.main finds the camera by this tag, and the screen text reads the skybox
        // through it.
        cameraObject.tag = "MainCamera";
        Camera mainCamera = cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<Skybox>();
        Anim(cameraObject, "MainMenuCameraAnimation", "GameOverPlayerOneCameraAnimation", "GameOverPlayerTwoCameraAnimation");
        SSAOEffect ssao = cameraObject.AddComponent<SSAOEffect>();
        CameraController cameraController = cameraObject.AddComponent<CameraController>();
        // Four zoom steps, each one unit higher and one unit further back than the last.
        cameraController.zoomOffsets = new[] { new Vector3(0, 2, -2), new Vector3(0, 3, -3), new Vector3(0, 4, -4), new Vector3(0, 5, -5) };
        Transform points = Obj("CameraPoints").transform;
        // Each pivot's target lies across the middle: the left pivot (x -2) looks toward x 7 and
        // the right pivot (x 11) toward x 2.
        cameraController.LeftPivot = Obj("LeftPivot", points, -2f, 4f, -3f).transform;
        cameraController.LeftTarget = Obj("LeftTarget", points, 7f, 0f, 2.5f).transform;
        cameraController.RightPivot = Obj("RightPivot", points, 11f, 4f, -3f).transform;
        cameraController.RightTarget = Obj("RightTarget", points, 2f, 0f, 2.5f).transform;
        cameraController.CenterTarget = Obj("CenterTarget", points, 4.5f, 0f, 2.5f).transform;
        cameraController.Sun = Add<Light>("Sun", null, 0f, 10f, 0f);
        cameraController.LightRain = Obj("LightRain", null, 4.5f, 8f, 2.5f);
        Add<ParticleSystem>("RainDrops", cameraController.LightRain.transform);
        cameraController.ClearSky = new Material("ClearSky");
        cameraController.CloudySky = new Material("CloudySky");
        cameraController.NightSky = new Material("NightSky");

        // The screen (1280x720 around the UI root): panels slide between two pivots.
        ui = Obj("UI Root").transform;
        Camera uiCamera = Add<Camera>("UICamera", ui);
        on = Obj("OnScreenPivot", ui).transform;
        // The off pivot is 1000 below, past the screen's lower edge at -360; every slider and
        // panel starts there.
        off = Obj("OffScreenPivot", ui, 0f, -1000f).transform;

        HUD hud = Add<HUD>("HUD", ui);
        // The two info panels sit at x -500 and x 500, both at height 320.
        hud.Player1Panel = InfoPanel(hud, PlayerSlotType.Player1, -500f);
        hud.Player2Panel = InfoPanel(hud, PlayerSlotType.Player2, 500f);
        GamePieceQueueGui queue = hud.QueueGui = Add<GamePieceQueueGui>("GamePieceQueue", hud.transform);
        queue.WorldCamera = mainCamera;
        queue.ScreenCamera = uiCamera;
        queue.SmokeParticle = Effect("Smoke").AddComponent<ParticleSystemCacheItem>();
        // One card template per piece type, named "Card" plus the type, such as CardOffense1.
        queue.Offense1 = Card(GamePieceType.Offense1);
        queue.Offense2 = Card(GamePieceType.Offense2);
        queue.Offense3 = Card(GamePieceType.Offense3);
        queue.Offense4 = Card(GamePieceType.Offense4);
        queue.Defense1 = Card(GamePieceType.Defense1);
        queue.Defense2 = Card(GamePieceType.Defense2);
        queue.Defense3 = Card(GamePieceType.Defense3);
        queue.Defense4 = Card(GamePieceType.Defense4);

        InputPanelLibrary panels = Add<InputPanelLibrary>("InputPanelLibrary", ui);
        // Eighteen strings make nine buttons, placed 35 apart from y 150 down to 150 - 35 * 8 =
        // -130.
        panels.MainMenuPanel = Panel<MainMenu>("MainMenu", "Single Player", "OnSinglePlayer", "Two Players", "OnLocalMultiplayer",
            "Online", "OnOnline", "Host or Join", "OnMultiplayer", "AI Battle", "OnAIBattle", "Options", "OnOptions",
            "Help", "OnHelp", "Credits", "OnCredits", "Buy Full Game", "OnPurchase");
        panels.GameBoardInputObject = Add<GameBoardInput>("GameBoardInput", ui);
        panels.MultiPlayerPanel = Panel<MultiPlayerMenu>("MultiPlayerMenu", "Host Game", "OnHost", "Join Game", "OnJoin", "Back", "OnBack");
        // A null method adds no click target, so Music and Sound only hold a label and a slider.
        OptionsMenu options = panels.OptionsPanel = Panel<OptionsMenu>("OptionsMenu", "Music", null, "Sound", null, "Back", "OnBack");
        // Button 0 is Music and button 1 is Sound; index 0 picks the caption label that Button
        // places under each.
        options.MusicLabel = options.Buttons[0].GetComponentsInChildren<UILabel>(true)[0];
        options.SfxLabel = options.Buttons[1].GetComponentsInChildren<UILabel>(true)[0];
        options.MusicSlider = options.Buttons[0].gameObject.AddComponent<UISlider>();
        options.SfxSlider = options.Buttons[1].gameObject.AddComponent<UISlider>();
        panels.HelpPanel = Panel<HelpMenu>("HelpMenu", "Back", "OnBack");
        Label("HelpText", panels.HelpPanel.transform, "Fill your half of the board from the queue. Three alike side by side merge into a stronger piece. When your turn ends, your squirrels fire along their rows at the other side's pieces and base.", 0f, 250f);
        var shopButtons = new List<string>();
        // Twelve buttons: i % 3 picks the category and i / 3 the tier. For example, i = 7 gives
        // ATTACK + 1 at index 2. The lowest button lands at 150 - 35 * 11 = -235.
        for (int i = 0; i < 12; i++)
        {
            // Column-major, 4 columns of 3: each column a tier, its rows attack, defense and health.
            shopButtons.Add(AugmentationLibrary.GetAugmentationInfos(AugmentationCategory.ATTACK + i % 3)[i / 3].Name);
            shopButtons.Add("OnBuy");
        }
        SpecialAbilityPanel shop = panels.SpecialAbilityMenu = Panel<SpecialAbilityPanel>("SpecialAbilityPanel", shopButtons.ToArray());
        // The shop's three labels start empty at heights 300, 270 and 240.
        shop.augmentationName = Label("Item", shop.transform, "", 0f, 300f);
        shop.itemCost = Label("Cost", shop.transform, "", 0f, 270f);
        shop.description = Label("Description", shop.transform, "", 0f, 240f);
        GameReviewPanel review = panels.GameReviewMenu = Panel<GameReviewPanel>("GameReviewPanel", "Continue", "OnContinue");
        review.WinnerLabel = Label("Winner", review.transform, "", 0f, 250f);
        panels.PausePanel = Panel<PauseMenu>("PauseMenu", "Resume", "OnResume", "Quit Game", "OnQuit");
        panels.EndChoicePanel = Panel<EndTurnChoice>("EndTurnChoice", "End Turn", "OnEndTurn", "Shop", "OnShop");
        panels.SinglePlayerOptionsPanel = Panel<SinglePlayerOptions>("SinglePlayerOptions", "Easy", "OnEasy", "Hard", "OnHard", "Back", "OnBack");
        panels.PurchaseGamePanel = Panel<PurchaseGameMenu>("PurchaseGameMenu", "Buy", "OnPurchase", "Back", "OnBack");
        // A child of the purchase panel with its own label at y 250, also handed to
        // LockingMechanic below.
        PurchaseGame purchase = Add<PurchaseGame>("PurchaseText", panels.PurchaseGamePanel.transform, 0f, 250f);
        purchase.Label = purchase.gameObject.AddComponent<UILabel>();
        panels.CreditsInputPanel = Panel<CreditsPanel>("CreditsPanel", "Back", "OnBack");
        Label("CreditsText", panels.CreditsInputPanel.transform, "(the game's makers)", 0f, 250f);
        panels.WaitingForPlayersMenu = Panel<WaitingForPlayersPanel>("WaitingForPlayersPanel", "Cancel", "OnCancel");
        Label("WaitingText", panels.WaitingForPlayersMenu.transform, "Waiting for another player...", 0f, 250f);
        // No pairs are given, so this panel gets no buttons and the Button helper is never
        // reached.
        panels.WaitingForEndTurnMenu = Panel<WaitingForEndTurn>("WaitingForEndTurn");
        Label("WaitingText", panels.WaitingForEndTurnMenu.transform, "The other player is taking their turn...", 0f, 250f);

        // Slider starts the timer off screen like a panel; Seconds is set to 90.
        PlayerTimer timer = Slider<PlayerTimer>("PlayerTimer");
        timer.Seconds = 90;
        timer.TimerText = Label("Timer", timer.transform, "", 0f, 320f);
        InformationWindow window = Slider<InformationWindow>("InformationWindow");
        window.tipText = Label("Message", window.transform, "", 0f, 200f);
        TipsRandomizer tips = Slider<TipsRandomizer>("TipsRandomizer");
        tips.tipText = Label("Tip", tips.transform, "", 0f, -250f);
        NGUIFps fps = Add<NGUIFps>("NGUIFps", ui);
        // At (-600, 340) the label is near the top-left corner of the 1280x720 screen.
        fps.label = Label("FPS", fps.transform, "", -600f, 340f);
        fps.Effect = ssao;

        // The board: tiles 1x1 from the origin, the two bases left and right of it.
        GameBoard board = Add<GameBoard>("GameBoard");
        board.photonView = board.gameObject.AddComponent<PhotonView>();
        // The tile template takes a renderer, the tile itself and the effect component with a
        // Highlight child; TilePrefab points at that template.
        GameObject tile = Prefab("Tile");
        tile.AddComponent<MeshRenderer>().material = new Material("Tile");
        tile.AddComponent<GameBoardTile>();
        tile.AddComponent<GameBoardTileFX>().Highlight = Obj("Highlight", tile.transform);
        board.TilePrefab = tile.GetComponent<GameBoardTile>();
        board.TileSize = new Vector2(1f, 1f);
        TileCursor cursor = Prefab("TileCursor").AddComponent<TileCursor>();
        cursor.CursorRenderer = cursor.gameObject.AddComponent<MeshRenderer>();
        board.CursorPrefab = cursor;
        // Each hit location is 1.5 inside its base: -3 + 1.5 = -1.5 and 12 - 1.5 = 10.5.
        board.PlayerOneHitLocation = Obj("PlayerOneHitLocation", board.transform, -1.5f, 0f, 2.5f).transform;
        board.PlayerTwoHitLocation = Obj("PlayerTwoHitLocation", board.transform, 10.5f, 0f, 2.5f).transform;
        board.HealParticleSystem = Effect("Heal");
        board.AttackParticleSystem = Effect("AttackBuff");
        board.DefenceParticleSystem = Effect("DefenceBuff");
        // Player 1's base is on the left at x -3, player 2's on the right at x 12.
        board.Bastille = Base("Bastille", PlayerSlotType.Player1, -3f);
        board.RebelBase = Base("RebelBase", PlayerSlotType.Player2, 12f);
        board.Tips = tips;
        board.MainMenuMusic = music[0];
        board.HighClassMusic = music[1];
        board.HighClassBattleMusic = music[2];
        board.LowerClassMusic = music[3];
        board.LowerClassBattleMusic = music[4];

        // The nine pieces: health, damage from-to and the acorns a merge of them pays.
        GamePieceLibrary pieces = Add<GamePieceLibrary>("GamePieceLibrary");
        // One bullet template is shared by all five offense prefabs.
        BulletMovement bullet = Bullet();
        // Arguments are health, damage low, damage high and merge points: Offense2 has 35 health,
        // deals 25 to 35 and pays 40.
        pieces.Offense1Prefab = Piece("Offense1", GamePieceType.Offense1, 15, 10, 15, 15, bullet);
        pieces.Offense2Prefab = Piece("Offense2", GamePieceType.Offense2, 35, 25, 35, 40, bullet);
        pieces.Offense3Prefab = Piece("Offense3", GamePieceType.Offense3, 70, 50, 70, 80, bullet);
        // Both tier-4 offense templates have the same type and the same numbers; only their names
        // differ.
        pieces.Offense4LCPrefab = Piece("Offense4LC", GamePieceType.Offense4, 120, 100, 140, 150, bullet);
        pieces.Offense4UCPrefab = Piece("Offense4UC", GamePieceType.Offense4, 120, 100, 140, 150, bullet);
        // Defense pieces deal 0 to 0 and get no bullet, so Piece gives them no muzzle flash.
        pieces.Defense1Prefab = Piece("Defense1", GamePieceType.Defense1, 30, 0, 0, 15, null);
        pieces.Defense2Prefab = Piece("Defense2", GamePieceType.Defense2, 75, 0, 0, 40, null);
        pieces.Defense3Prefab = Piece("Defense3", GamePieceType.Defense3, 160, 0, 0, 80, null);
        pieces.Defense4Prefab = Piece("Defense4", GamePieceType.Defense4, 320, 0, 0, 150, null);

        // The stats template has a UI panel, a FaceObject and a ShowStats animation, then health
        // and attack labels, swords and a health bar as children.
        GamePieceStats stats = Prefab("GamePieceStats").AddComponent<GamePieceStats>();
        stats.gameObject.AddComponent<UIPanel>();
        stats.gameObject.AddComponent<FaceObject>();
        stats.playerStats = Anim(stats.gameObject, "ShowStats");
        stats.healthLabel = Label("Health", stats.transform, "", -0.3f, 0f);
        stats.attackLabel = Label("Attack", stats.transform, "", 0.3f, 0f);
        stats.swords = Obj("Swords", stats.transform, 0.3f, 0.2f);
        stats.HealthSlider = Add<UISlider>("HealthBar", stats.transform, 0f, -0.2f);
        Add<UnitStatisticsLibrary>("UnitStatisticsLibrary").UnitInformationPrefab = stats;

        PopupLabelLibrary popups = Add<PopupLabelLibrary>("PopupLabelLibrary");
        popups.label = Prefab("PopupLabel").AddComponent<PopupLabel>();
        popups.label.label = popups.label.gameObject.AddComponent<UILabel>();
        popups.perpectiveCamera = mainCamera;
        popups.uiCamera = uiCamera;

        InputManager input = Add<InputManager>("InputManager");
        input.ouyaGameObject = Prefab("OuyaGameObject");
        input.ouyaGameObject.AddComponent<OuyaGameObject>();

        LockingMechanic locking = Add<LockingMechanic>("LockingMechanic");
        // Placed at y -300 under the main menu, below its ninth button at y -130.
        locking.RemainingPlaysLabel = Label("RemainingPlays", panels.MainMenuPanel.transform, "", 0f, -300f);
        locking.purchaseGame = purchase;
        Add<CheatsAndCodes>("CheatsAndCodes");
        End();
    }

    // Starts a scene: its root objects stay inactive until End, as a scene's do while it loads.
    static void Begin(string scene)
    {
        // Scene is read back by ShowText as the scene name.
        Scene = scene;
        Debug.Log("[scene] " + scene);
        roots.Clear();
        // Made without Obj, so the holder is never a root and End never activates it; its children
        // stay inactive.
        prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
    }

    // Wakes the roots in order; their Start calls follow in that order.
    static void End()
    {
        roots.ForEach(root => root.SetActive(true));
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        // Unity's bool conversion makes a null parent false, so the object becomes a root.
        if (parent)
        {
            go.transform.parent = parent;
        }
        else
        {
            // Roots wait inactive until End, and their children, though active themselves, stay
            // inactive in the hierarchy until then.
            go.SetActive(false);
            roots.Add(go);
        }
        // Set after parenting, so the coordinates are relative to the parent; for a root they are
        // world coordinates.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f) where T : Component
    {
        return Obj(name, parent, x, y, z).AddComponent<T>();
    }

    static GameObject Prefab(string name)
    {
        // Parented under the inactive holder, so a template is never added to roots and stays
        // inactive.
        return Obj(name, prefabs);
    }

    static UILabel Label(string name, Transform parent, string text, float x = 0f, float y = 0f)
    {
        UILabel label = Add<UILabel>(name, parent, x, y);
        label.text = text;
        return label;
    }

    // An effect prefab that plays once.
    static GameObject Effect(string name)
    {
        ParticleSystem effect = Prefab(name).AddComponent<ParticleSystem>();
        // Loop off and a duration of 1f give the effect a single short run.
        effect.loop = false;
        effect.duration = 1f;
        return effect.gameObject;
    }

    // Blank clips that play until stopped; the first is the default.
    static Animation Anim(GameObject go, params string[] clips)
    {
        Animation animation = go.AddComponent<Animation>();
        foreach (string name in clips)
        {
            animation.AddClip(new AnimationClip(name), name);
        }
        // The default is a fresh clip with the first name, so at least one name must be given.
        animation.clip = new AnimationClip(clips[0]);
        return animation;
    }

    static MusicTrack Track(string name, Transform group)
    {
        MusicTrack track = Add<MusicTrack>(name, group);
        // 120f is passed where the sound clips get 1f.
        track.Track = new AudioClipReference(AudioClip.Create(name, 120f));
        return track;
    }

    // Something that slides between the pivots like a panel, starting off screen.
    static T Slider<T>(string name) where T : MonoBehaviour
    {
        // The item starts at the off pivot; the two pivots go into public fields with these exact
        // names, read by reflection, and each type used here must declare both.
        T item = Add<T>(name, ui, off.localPosition.x, off.localPosition.y);
        Set(item, "onScreenPivot", on);
        Set(item, "offScreenPivot", off);
        return item;
    }

    // A panel with its buttons given as caption, method pairs (a null method: no click target).
    static T Panel<T>(string name, params string[] buttons) where T : MonoBehaviour
    {
        T panel = Slider<T>(name);
        // Captions and methods alternate, so the array needs an even length.
        for (int i = 0; i < buttons.Length; i += 2)
        {
            Button(panel, buttons[i], buttons[i + 1]);
        }
        return panel;
    }

    static void Button(MonoBehaviour panel, string caption, string method)
    {
        // The panel's list is found as a public field named Buttons or buttons and must already
        // exist.
        var list = (List<UIControllableButton>)(panel.GetType().GetField("Buttons") ?? panel.GetType().GetField("buttons")).GetValue(panel);
        // Each new button goes 35 below the last: the first at 150, the second at 115, the third
        // at 80.
        UIControllableButton button = Add<UIControllableButton>(caption, panel.transform, 0f, 150f - 35f * list.Count);
        button.gameObject.AddComponent<NGUIButtonSound>();
        if (method != null)
        {
            // UIButtonMessage names the panel method that a click reaches.
            UIButtonMessage message = button.gameObject.AddComponent<UIButtonMessage>();
            message.target = panel.gameObject;
            message.functionName = method;
        }
        // The caption label is the button's first child label, which ShowText's Caption and the
        // options code read back.
        Label("Label", button.transform, caption);
        // Added after placing, so the count before the add gives the button's slot.
        list.Add(button);
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field).SetValue(target, value);
    }

    static PlayerInfoPanel InfoPanel(HUD hud, PlayerSlotType player, float x)
    {
        // Named from the enum, such as Player1Info, at height 320.
        PlayerInfoPanel panel = Add<PlayerInfoPanel>(player + "Info", hud.transform, x, 320f);
        panel.Player = player;
        // Name, health and acorns stack 20 apart below the panel's origin, and the turn marker
        // sits 20 above it.
        panel.NameLabel = Label("Name", panel.transform, "");
        panel.HealthLabel = Label("Health", panel.transform, "", 0f, -20f);
        panel.PointsLabel = Label("Acorns", panel.transform, "", 0f, -40f);
        panel.TurnMarker = Obj("TurnMarker", panel.transform, 0f, 20f);
        return panel;
    }

    static CardCache Card(GamePieceType type)
    {
        CardCache card = Prefab("Card" + type).AddComponent<CardCache>();
        card.Type = type;
        card.gameObject.AddComponent<UISprite>();
        return card;
    }

    static Bastille Base(string name, PlayerSlotType player, float x)
    {
        // z 2.5 matches the camera targets and the hit locations.
        Bastille bastille = Add<Bastille>(name, null, x, 0f, 2.5f);
        bastille.Player = player;
        bastille.Anim = bastille.gameObject.AddComponent<Animator>();
        bastille.Anim.Play("Idle"); // the controller's default state
        // One smoke system at height 2 and one fire system at height 1.
        bastille.SmokeParticleSystems = new[] { Add<ParticleSystem>("Smoke", bastille.transform, 0f, 2f) };
        bastille.FireParticleSystems = new[] { Add<ParticleSystem>("Fire", bastille.transform, 0f, 1f) };
        return bastille;
    }

    // The shot of the offensive pieces: its trails and bomb ride along, the hits are effect prefabs.
    static BulletMovement Bullet()
    {
        // The trails and bomb are inactive children that move with the bullet; the bang, magic
        // strike and wall hit are separate effect templates.
        BulletMovement bullet = Prefab("Bullet").AddComponent<BulletMovement>();
        bullet.bulletParticleSystem = Part("BulletTrail", bullet.transform);
        bullet.lightBulletParticleSystem = Part("LightBulletTrail", bullet.transform);
        bullet.bomb = Part("Bomb", bullet.transform);
        bullet.bang = Effect("Bang");
        bullet.magicStrike = Effect("MagicStrike");
        bullet.wallHitParticle = Effect("WallHit");
        return bullet;
    }

    static GameObject Part(string name, Transform parent)
    {
        GameObject part = Add<ParticleSystem>(name, parent).gameObject;
        part.SetActive(false);
        return part;
    }

    static GamePiece Piece(string name, GamePieceType type, int health, int low, int high, int mergePoints, BulletMovement bullet)
    {
        GamePiece piece = Prefab(name).AddComponent<GamePiece>();
        piece.Type = type;
        piece.MaxHealth = health;
        piece.AttackDamageLow = low;
        piece.AttackDamageHigh = high;
        piece.MergePoints = mergePoints;
        piece.Bullet = bullet;
        // Unity's bool conversion makes a null bullet false, so only offense pieces get a flash,
        // named like Offense1MuzzleFlash.
        piece.MuzzleFlash = bullet ? Effect(name + "MuzzleFlash") : null;
        return piece;
    }
}
