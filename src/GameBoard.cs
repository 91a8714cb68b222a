/*
 * Runs a two-player, turn-based board battle in Unity: one scene-persistent GameBoard, reached
 * through the static Instance, builds a row-major grid of tiles, holds the two PlayerSlot objects
 * and tracks whose turn it is. A turn flows from StartPlayersTurn (fresh piece queue, cursor on a
 * start tile, AI coroutine when needed) through PlaceNextInQueue for each dropped piece to
 * EndTurn, whose CR_EndTurn coroutine plays augmentation effects, lets the pieces in the ending
 * player's half attack and then starts the other player's turn. StartGame, EndTurn and
 * PlaceGamePiece broadcast their RPC_ handler to all peers, the sender included, in an online
 * Photon game and call it directly otherwise, so both modes share one path. Seeds taken from the
 * sender's clock travel with these calls, so both peers pass the same seed to GenerateQueue and
 * Attack. Nested static classes hold the tile grid, the observer list told of new games, turn
 * changes and game over, and the Photon room handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameBoard : MonoBehaviour
{
    #region Public member data
    private const int PP_EARNED_ON_TURN_START = 0;
    /// <summary>
    /// Grid size passed to NewGame by every start method in this class and used by the editor
    /// gizmos; the column count has to stay even because CreateTiles refuses odd counts and
    /// CR_EndTurn splits the board into two halves of ColumnCount / 2 columns.
    /// </summary>
    private const int GIZ_COLUMNS               = 10;
    private const int GIZ_ROWS                  = 6;

    // Number of game pieces per turn
    public int GamePiecesPerTurn               = 5;
    /// <summary>
    /// RPC_StartGame generates GamePiecesFirstTurn pieces for Player1's opening turn, while each
    /// later turn started by StartPlayersTurn gets GamePiecesPerTurn.
    /// </summary>
    public int GamePiecesFirstTurn             = 3;

    /// <summary>
    /// Spawn points for the heal particles CR_EndTurn plays when a HEALTH augmentation heals the
    /// ending player; the player's slot picks which one.
    /// </summary>
    public Transform PlayerOneHitLocation;
    public Transform PlayerTwoHitLocation;

    /// <summary>
    /// Prefabs instantiated with no rotation by CR_EndTurn (heal) and PerformAugmentationEffects
    /// (attack and defence) at the position of the effect.
    /// </summary>
    public GameObject HealParticleSystem;
    public GameObject AttackParticleSystem;
    public GameObject DefenceParticleSystem;

    /// <summary>
    /// Cloned once per grid cell by Tiles.CreateTiles; TileSize is the spacing between cells on the
    /// x and z axes and must be above zero on both or creation is refused.
    /// </summary>
    public GameBoardTile TilePrefab;
    public Vector2 TileSize;
    /// <summary>
    /// Instantiated lazily by the Cursor property the first time anything asks for it.
    /// </summary>
    public TileCursor CursorPrefab;

    /// <summary>
    /// Both bases are attached when a game starts; CR_GameOver blows up Bastille when Player1 loses
    /// and RebelBase when Player2 loses.
    /// </summary>
    public Bastille Bastille;
    public Bastille RebelBase;

    public TipsRandomizer Tips;

    /// <summary>
    /// Player1's turns shift to the HighClass tracks and Player2's to the LowerClass tracks; the
    /// Battle variants are shifted in by CR_EndTurn for the attack phase.
    /// </summary>
    public MusicTrack MainMenuMusic;
    public MusicTrack HighClassMusic;
    public MusicTrack HighClassBattleMusic;
    public MusicTrack LowerClassMusic;
    public MusicTrack LowerClassBattleMusic;

    /// <summary>
    /// Assigned in Start; every RPC this class sends goes through it.
    /// </summary>
    public PhotonView photonView;

    /// <summary>
    /// While left at "Default", CR_WaitForPlayers names the online player with a side name instead;
    /// any other value becomes both the PlayerSlot name and the Photon player name.
    /// </summary>
    public string UserName = "Default";

    /// <summary>
    /// Recorded in LastGameType by the single, local and online start methods; StartSimulatedBattle
    /// leaves the previous value in place.
    /// </summary>
    public enum GameTypes
	{
		NONE = 0,
        SINGLE = 1,
        LOCAL_MULTI = 2,
        ONLINE_MULTI = 3,
        CAMPAIGN = 4,
        AI_BATTLE = 5,

    }
    public GameTypes LastGameType;
    #endregion

    #region Private member data
    /// <summary>
    /// Counts Player1 turns started through StartPlayersTurn(PlayerSlotType); the opening turn from
    /// RPC_StartGame doesn't pass through there, so Player1's second turn is the one that reaches
    /// TurnNumber 1 and shows the first tip.
    /// </summary>
    private int TurnNumber;

    /// <summary>
    /// Static so the static ActiveTile getter and SetActiveTile can reach it; it is written only by
    /// SetActiveTile.
    /// </summary>
    private static GameBoardTile _activeTile;
    #endregion

    /// <summary>
    /// Set true by RPC_StartGame and false as soon as CR_GameOver begins; turn coroutines check
    /// GameEnded instead.
    /// </summary>
    public bool GameStarted;

    /// <summary>
    /// The slot this peer controls online, set in CR_WaitForPlayers and read by RPC_StartGame to
    /// send this player's name to the other peer.
    /// </summary>
    public PlayerSlotType MyPlayerSlotType;

    #region Public properties
    /// <summary>
    /// Created in Start as a sibling of the board, at the board's position.
    /// </summary>
    public GameObject TilesObject { get; private set; }

    /// <summary>
    /// Checked by PlaceNextInQueueAction for every drop made by a local player; Start turns it on.
    /// </summary>
    public bool CanDropPiece { get; set; }

    public bool MouseActive { get; set; }

    /// <summary>
    /// Set by EndGame, SetGameOver, EndGameNetworkError and RPC_MultiplayerGameOver and cleared by
    /// RPC_StartGame; CR_EndTurn checks it before each attack and before starting the next turn,
    /// and the Photon callbacks skip their error path once it is true.
    /// </summary>
    public bool GameEnded { get; set; }

    /// <summary>
    /// Online throttle: PlaceNextInQueueAction clears it when it sends a piece and only
    /// RPC_RecievedDropPieceEvent or RPC_StartGame set it again, so this peer has one placement in
    /// flight at a time; while it is false a drop request returns with the queue untouched.
    /// </summary>
    public bool CanDropNetworkPiece = true;

    #endregion

    #region Static members
    /// <summary>
    /// Created on first access from CursorPrefab, parented to the board and parked at (999, 999,
    /// 999), off the grid, until SetActiveTile moves it; the Unity truth test also rebuilds it if
    /// the previous cursor was destroyed.
    /// </summary>
    public static TileCursor Cursor
    {
        get
        {
            if (_cursor)
            {
                return _cursor;
            }

            _cursor = (TileCursor)Instantiate(Instance.CursorPrefab);
            _cursor.transform.parent = Instance.transform;
            _cursor.transform.position = new Vector3(999, 999, 999);

            return _cursor;
        }
    }

    //Tell cursor to either show or hide
    public static void SetCursorVisibility(bool isVisible)
    {
        // Doesn't create the cursor, so before the first Cursor access this call does nothing.
        if (_cursor)
        {
            _cursor.SetVisibility(isVisible);
        }
    }

    /// <summary>
    /// Uses Unity's object truth test, so it is false both before Start assigns Instance and after
    /// the board is destroyed.
    /// </summary>
    public static bool Exists
    {
        get
        {
            return Instance;
        }
    }

    /// <summary>
    /// Starts the turn timer, marks the new active player in both HUD panels, runs the shared turn
    /// setup in the int overload and then advances the Player1 tip sequence.
    /// </summary>
    public void StartPlayersTurn(PlayerSlotType playerSlot, int seed)
    {
        PlayerTimer.Instance.StartTimer();
        Instance.Tips.CanShowTips = true;
        HUD.Player1Info.SetActivePlayer(playerSlot);
       HUD.Player2Info.SetActivePlayer(playerSlot);

        // The seed here is the one carried by the end-of-turn call, so online both peers hand the
        // same value to GenerateQueue.
        StartPlayersTurn((int)playerSlot, seed);

        if (playerSlot == PlayerSlotType.Player1)
        {
            TurnNumber++;

            // Values 1 to 4 each show one scripted tip; later turns show none from here.
            switch (TurnNumber)
            {
                case 1:
                    TipsRandomizer.Instance.ShowTip(TipsRandomizer.TipKeyPlaceInFront);
                    break;
                case 2:
                    TipsRandomizer.Instance.ShowTip(TipsRandomizer.TipKeyMergeThree);
                    break;
                case 3:
                    TipsRandomizer.Instance.ShowTip(TipsRandomizer.TipKeyMergeForAcorns);
                    break;
                case 4:
                    TipsRandomizer.Instance.ShowTip(TipsRandomizer.TipKeyShowStats);
                    break;
            }
        }

    }
    //When player starts their turn
    public void StartPlayersTurn(int playerSlot, int seed)
    {
        // Cast without a range check; any value other than Player1 resolves to Player2 through
        // GetPlayer.
        PlayerSlotType pst = (PlayerSlotType)playerSlot;
        PlayerSlot player = GetPlayer(pst);
        // Clears the augmentations left from this player's previous turn before the new queue is
        // built.
        player.SetAugmentations(new List<AugmentationType> { AugmentationType.None });

        // ActivePlayerType has to change before the queue and AI start, because
        // PlaceNextInQueueAction rejects drops for any slot but ActivePlayerType.
        ActivePlayerType = pst;
        player.GamePieceQueue.GenerateQueue(GamePiecesPerTurn, seed);

        if (pst == PlayerSlotType.Player1)
        {
            HighClassMusic.ShiftTrack(1.0f);
        }
        else
        {
            LowerClassMusic.ShiftTrack(1.0f);
        }

        SetCursorVisibility(true);
        if (GameBoard.Multiplayer.State == NetworkState.Connected)
        {
            // Index 24 is column 4, row 2 and index 25 is column 5, row 2 on the 10-column grid
            // (row * 10 + column), the columns either side of the halfway line; online the move is
            // broadcast so both peers' cursors land on the same tile.
            photonView.RPC("RPC_SetActiveTile", PhotonTargets.All, new object[] { (player.Slot == PlayerSlotType.Player1) ? 24 : 25 });
        }
        else
        {
            SetActiveTile(GameBoard.Tiles.GetTile((player.Slot == PlayerSlotType.Player1) ? 24 : 25));
        }

        // The AI coroutine runs on this MonoBehaviour and is started only while GameEnded is
        // false.
        if (player.Controller == InputType.Computer)
        {
            if (GameEnded == false)
            {
                StartCoroutine(player.ArtificialIntelligence.RunAsync());
            }
        }

        // The HUD queue is rebuilt from the freshly generated queue, and observers hear
        // TurnChanged last, once the active player and queue are in place.
        HUD.GamePieceQueue.InitQueue(player.GamePieceQueue);

        GameObservers.TurnChanged();
    }
    //Start the game, will be recieved by opponent
    public void StartGame()
    {
        // Called on one side only: directly by the offline start methods, and online by the first
        // player in CR_WaitForPlayers; RPC_StartGame then runs on every peer.
        HUD.UpdatePlayerInfo(Player1);
        HUD.UpdatePlayerInfo(Player2);

        if (GameBoard.Multiplayer.State == NetworkState.Connected)
        {
            GA.API.Design.NewEvent("MULTIPLAYER_STARTED", 1.0f);
            // The seed is the sender's game time in milliseconds, e.g. Time.time 12.3456 gives
            // 12345; it is sent once so each peer seeds the opening queue with the same number.
            photonView.RPC("RPC_StartGame", PhotonTargets.All, new object[] { (int)(Time.time * 1000.0f) });
        }
        else
        {
            RPC_StartGame((int)(Time.time * 1000.0f));
        }
    }
    //When player ends their turn
    public void EndTurn(PlayerSlotType? playerSlot, List<AugmentationType> augmentations)
    {
        // Guards against a second end of turn: once the first call stops the timer, further calls
        // return here until the next turn starts it again.
        if (PlayerTimer.Instance.IsTimerRunning() == false)
        {
            return;
        }
        // If player does not exist, cancel the turn.
        // If the slot does not match the active player's slot, cancel the turn.
        if (playerSlot.HasValue == false || playerSlot != ActivePlayerType)
        {
            return;
        }
        // Stop the timer
        PlayerTimer.Instance.StopTimer();

        // Augmentations travel as comma-separated enum numbers, e.g. values 2 and 5 build "2,5,"
        // which is trimmed to "2,5"; an empty list sends an empty string, which RPC_EndPlayerTurn
        // reads as no augmentations.
        if (GameBoard.Multiplayer.State == NetworkState.Connected)
        {
            string enumListString = string.Empty;

            foreach (AugmentationType a in augmentations)
            {
                enumListString += ((int)a).ToString() + ",";
            }

            enumListString = enumListString.TrimEnd(',');

            // Sent to all peers, sender included, so each runs RPC_EndPlayerTurn with the same
            // seed; offline the turn ends directly with a seed taken the same way.
            photonView.RPC("RPC_EndPlayerTurn", PhotonTargets.All, new object[] { (int)playerSlot, enumListString, (int)(Time.time * 1000.0f) });
        }
        else
        {
            EndPlayerTurn((int)playerSlot, augmentations, (int)(Time.time * 1000.0f));
        }
    }
    /// <summary>
    /// Shared end-of-turn step for both paths: empties any pieces left unplaced, hands input back
    /// to the board panel, resets the camera zoom and then runs CR_EndTurn, which plays the battle
    /// and starts the next turn.
    /// </summary>
    public void EndPlayerTurn(int playerSlot, List<AugmentationType> augmentations, int seed)
    {
        //Clear any remaining game pieces
        if (GetPlayer((PlayerSlotType)playerSlot).GamePieceQueue.Count > 0)
        {
            GetPlayer((PlayerSlotType)playerSlot).GamePieceQueue.Clear();
            HUD.GamePieceQueue.ClearQueue();
        }

        InputManager.SetActiveListener(InputPanelLibrary.GameBoardInput);
        CameraController.ResetZoom();

        PlayerSlotType pst = (PlayerSlotType)playerSlot;
        System.GC.Collect();
        StartCoroutine(CR_EndTurn(pst, augmentations, seed));
    }
    //If player drops a new piece
    public void PlaceGamePiece(GameBoardTile tile, GamePieceType gamePiece)
    {
        // Tile and piece go out as ints because the RPC carries plain values; offline the same
        // handler is called directly.
        if (GameBoard.Multiplayer.State == NetworkState.Connected)
        {
            photonView.RPC("RPC_PlaceGamePiece", PhotonTargets.All, new object[] { tile.ID, (int)gamePiece });
        }
        else
        {
            RPC_PlaceGamePiece(tile.ID, (int)gamePiece);
        }
    }

    /// <summary>
    /// loser names the side that lost; CR_GameOver waits 7 seconds after the camera sequence starts
    /// before opening the review panel.
    /// </summary>
    public void SetGameOver(PlayerSlotType loser)
    {
        Debug.Log("Game over started");
        Instance.GameEnded = true;
        StartCoroutine(CR_GameOver(loser, 7.0f));
        Debug.Log("Game is now over");
    }    
    #endregion

    #region Static properties
    /// <summary>
    /// Backs the Cursor getter; a destroyed cursor fails its Unity truth test and is recreated on
    /// the next access.
    /// </summary>
    private static TileCursor _cursor { get; set; }

    /// <summary>
    /// Set in Start and cleared in OnDestroy; the static members reach scene references through it.
    /// </summary>
    public static GameBoard Instance { get; private set; }

    /// <summary>
    /// Replaced with new PlayerSlot objects by each start path; both stay null until a game has
    /// been set up.
    /// </summary>
    public static PlayerSlot Player1 { get; private set; }
    public static PlayerSlot Player2 { get; private set; }

    //Get the current gameplay's acitve player
    public static PlayerSlotType ActivePlayerType { get; private set; }
    /// <summary>
    /// Looked up on each access, so it follows every change of ActivePlayerType.
    /// </summary>
    public static PlayerSlot ActivePlayer { get { return GetPlayer(ActivePlayerType); } }

    //Get the active tile
    public static GameBoardTile ActiveTile
    {
        get
        {
            if (!Exists)
            {
                return null;
            }
            if (_activeTile != null)
            {
                return _activeTile;
            }

            // Fallback when no tile is set: tiles are Unity objects, so one destroyed by
            // Tiles.Clear compares equal to null above, and the first access after a new grid
            // picks column 3, row 3 for Player1 or column 6, row 4 for Player2 (indices 33 and 46
            // on 10 columns), or index 0 otherwise.
            switch (ActivePlayerType)
            {
                case PlayerSlotType.Player1:
                    // Online the choice goes out as an RPC, and the getter returns _activeTile as
                    // it stands after the send.
                    if (GameBoard.Multiplayer.State == NetworkState.Connected)
                    {
                        Instance.photonView.RPC("RPC_SetActiveTile", PhotonTargets.All, GameBoard.Tiles.GetTile(3, 3).ID);
                    }
                    else
                    {
                        SetActiveTile(GameBoard.Tiles.GetTile(3, 3));
                    }
                    break;
                case PlayerSlotType.Player2:
                    if (GameBoard.Multiplayer.State == NetworkState.Connected)
                    {
                        Instance.photonView.RPC("RPC_SetActiveTile", PhotonTargets.All, GameBoard.Tiles.GetTile(6, 4).ID);
                    }
                    else
                    {
                        SetActiveTile(GameBoard.Tiles.GetTile(6, 4));
                    }
                    break;
                default:
                    if (GameBoard.Multiplayer.State == NetworkState.Connected)
                    {
                        Instance.photonView.RPC("RPC_SetActiveTile", PhotonTargets.All, 0);
                    }
                    else
                    {
                        SetActiveTile(GameBoard.Tiles.GetTile(0));
                    }
                    break;
            }
            return _activeTile;
        }
    }

    /// <summary>
    /// False for the whole CR_EndTurn sequence; set true by RPC_StartGame and on each way out of
    /// CR_EndTurn.
    /// </summary>
    public static bool InputAllowed { get; private set; }
    #endregion

    #region Static methods
    //Handles the GameOver
    public static void GameOver()
    {
        // Clears the board and players, then has the main menu recheck its lock state.
        EndGame();
        MainMenu.CheckGameLock();
    }

    //End the game, clearing the board of any remaining game pieces and tiles
    public static void EndGame(string errorMessage = "")
    {
        // An empty message means a normal end; a non-empty one is logged as an error, as the
        // refused paths in NewGame and CreateTiles do.
        if (!string.IsNullOrEmpty(errorMessage))
        {
            Debug.LogError(errorMessage);
        }
        CameraController.StopAllAnimations();
        // The grid goes before the players are cleaned; GameEnded is set after cleanup and
        // observers hear GameOver last.
        Tiles.Clear();
        GetPlayer(PlayerSlotType.Player1).Clean();
        GetPlayer(PlayerSlotType.Player2).Clean();
        
        Instance.GameEnded = true;

        GameObservers.GameOver();
    }
    //Find a player by their profile name
    public static PlayerSlot GetPlayer(string name)
    {
        // Any name that doesn't match Player1's, an unknown one included, returns Player2; if both
        // players share a name, Player1 is returned.
        return (name == GameBoard.GetPlayer(PlayerSlotType.Player1).Name) ? Player1 : Player2;
    }

    //Get player1 or player2
    public static PlayerSlot GetPlayer(PlayerSlotType slot)
    {
        // Any slot other than Player1 gives Player2.
        return (slot == PlayerSlotType.Player1) ? Player1 : Player2;
    }
    //Get the player1's opponent or vice versa
    public static PlayerSlot GetOpponent(PlayerSlotType player)
    {
        return (player == PlayerSlotType.Player1) ? Player2 : Player1;
    }

    //Start an AI battle, AI will play against itself
    public static void StartSimulatedBattle()
    {
        // The grid is built before the players exist, so the tiles are ready when StartGame runs;
        // each side gets a different AI.
        NewGame(GIZ_COLUMNS, GIZ_ROWS);
        Player1 = new PlayerSlot(PlayerSlotType.Player1, InputType.Computer, new EasyAI());
        Player2 = new PlayerSlot(PlayerSlotType.Player2, InputType.Computer, new Hal9000AI());

        Instance.StartGame();
    }
    //Start a single player game against the AI
    public static void StartSinglePlayerGame(IArtificialIntelligence ai)
    {
        Instance.LastGameType = GameTypes.SINGLE;
        NewGame(GIZ_COLUMNS, GIZ_ROWS);
        Player1 = new PlayerSlot(PlayerSlotType.Player1, InputType.Controller1);
        Player2 = new PlayerSlot(PlayerSlotType.Player2, InputType.Computer, ai);

        Instance.StartGame();
    }
    //Start a local game, Player1 vs Player2
    public static void StartLocalMultiplayerGame()
    {
        Instance.LastGameType = GameTypes.LOCAL_MULTI;
        NewGame(GIZ_COLUMNS, GIZ_ROWS);
        Player1 = new PlayerSlot(PlayerSlotType.Player1, InputType.Controller1);
        Player2 = new PlayerSlot(PlayerSlotType.Player2, InputType.Controller2);

        Instance.StartGame();
    }
    //Host a network game
    public static void StartNetworkMultiplayerGame()
    {
        Instance.LastGameType = GameTypes.ONLINE_MULTI;
        // A new GUID keeps the room name unique; the game itself begins later, when Photon reports
        // the join through OnJoinedRoom and CR_WaitForPlayers sees two players.
        GameBoard.Multiplayer.CreatePhotonRoom(Guid.NewGuid().ToString());
    }

    public static void CloseMultiplayerRoom()
    {
        GameBoard.Multiplayer.Disconnect();
    }

    public static void StartJoinMultiplayerGame()
    {
        PhotonNetwork.GetRoomList();
    }
    //Join a network game, where the game already exists
    public static void JoinNetworkMultiplayerGame()
    {
        Instance.LastGameType = GameTypes.ONLINE_MULTI;
        // Joins any open room; as with hosting, setup continues in OnJoinedRoom.
        GameBoard.Multiplayer.JoinRandomPhotonRoom();
    }

    //Create a new game board grid
    public static void NewGame(int columns, int rows)
    {
        // Without an instance there is no prefab or tile size to build from, so the game is ended
        // with an error instead.
        if (!Exists)
        {
            EndGame("The instance of GameBoard does not exist. Unable to create a game.");
            return;
        }

        // Uses the board's configured tile size; CreateTiles returns false and ends the game for
        // an odd column count, a missing prefab or a size that isn't positive.
        Tiles.CreateTiles(columns, rows, Instance.TileSize);
    }

    //Place the next piece in the player's queue on the given tile
    public static void PlaceNextInQueue(PlayerSlotType player, int tileID)
    {
        // Thin wrapper over PlaceNextInQueueAction.
        PlaceNextInQueueAction(player, tileID);
    }

    /// <summary>
    /// Checks run in a fixed order, each returning without dequeuing on failure: right turn, tile
    /// owned by that player, tile empty, pieces left in the queue, then the drop gates.
    /// </summary>
    public static void PlaceNextInQueueAction(PlayerSlotType player, int tileID)
    {
        if (ActivePlayerType != player)
        {
            Debug.LogWarning("It isn't " + player.ToString() + "'s turn! Cannot place piece.");
            return;
        }

        GameBoardTile tile = Tiles.GetTile(tileID);

        if (tile.Owner != player)
        {
            Debug.LogWarning("Cannot place a piece for " + player.ToString() + " on the tile " + tileID.ToString() + " because it does not belong to them!");
            return;
        }

        if (tile.GamePieceType != GamePieceType.None)
        {
            Debug.LogWarning("That tile is already occupied...");
            return;
        }

        if (ActivePlayer.GamePieceQueue.Count == 0)
        {
            Debug.LogWarning("Cannot place a piece for " + player.ToString() + " because there are no pieces in the player's queue.");
            return;
        }

        // Online, a drop for the remote player (controller Network) skips the local CanDropPiece
        // gate so its placements aren't blocked here; only local players need it. Offline every
        // drop needs it.
        if (GameBoard.Multiplayer.State == NetworkState.Connected)
        {
            if (ActivePlayer.Controller != InputType.Network && !Instance.CanDropPiece)
            {
                return;
            }
        }
        else if (!Instance.CanDropPiece)
        {
            return;
        }

        if (GameBoard.Multiplayer.State == NetworkState.Connected)
        {
            if (Instance.CanDropNetworkPiece)
            {
                Instance.CanDropNetworkPiece = false;
                // The piece leaves the queue here on the sending peer; the actual placement
                // happens when RPC_PlaceGamePiece arrives.
                Instance.PlaceGamePiece(tile, ActivePlayer.GamePieceQueue.Dequeue());
            }
        }
        else
        {
            Instance.PlaceGamePiece(tile, ActivePlayer.GamePieceQueue.Dequeue());
        }
    }

    //Move the cursor to the given tile
    public static void SetActiveTile(GameBoardTile tile)
    {
        // A null tile, such as one from an out-of-range RPC index, leaves the cursor and
        // _activeTile as they were.
        if (tile == null)
        {
            return;
        }

        _activeTile = tile;
        // Reading Cursor creates it on first use; the sound plays at the cursor's new position.
        Cursor.MoveToTile(tile);
        ProAudio.PlaySoundClip("CursorMove", Cursor.transform.position);
    }
    #endregion

    #region Tiles class
    //Holds the gameboard grid tiles and related methods for finding the player's grid tiles
    public static class Tiles
    {
        /// <summary>
        /// Every tile sits at this height, so the grid lies flat in the x-z plane.
        /// </summary>
        private const float TILE_Y_LOCATION = 0.0f;

        //Getter for the number of columns on the gameboard
        public static int ColumnCount { get; internal set; }

        //Getter for the number of rows on the gameboard
        public static int RowCount { get; internal set; }

        //Getter for the tiles size
        public static Vector2 TileSize { get; internal set; }

        //Array of tile objects
        private static GameBoardTile[] TileArray { get; set; }

        //Clears and destroys the grid
        internal static void Clear()
        {
            // Counts are zeroed first; TileSize keeps its last value until the next CreateTiles.
            ColumnCount = 0;
            RowCount = 0;

            if (TileArray != null)
            {
                for (int i = 0; i < TileArray.Length; i++)
                {
                    var tile = TileArray[i];

                    // Return and reset game pieces
                    if (tile.GamePiece)
                    {
                        // Pieces go back to their cache and are reset before the tile holding them
                        // is destroyed.
                        tile.GamePiece.RetireToCache();
                        tile.GamePiece.Clear();
                    }

                    Destroy(tile.gameObject);
                }
            }

            // With TileArray null, Count reports 0 and GetPlayerTiles returns an empty list.
            TileArray = null;

            // The HUD queue is cleared too, so clearing the grid also empties the on-screen queue.
            HUD.GamePieceQueue.ClearQueue();
        }

        //Creates the game board grid
        internal static bool CreateTiles(int columns, int rows, Vector2 tileSize)
        {
            //Check if the number of columns is odd
            if (columns % 2 != 0)
            {
                // An even count is needed because CR_EndTurn splits the columns into two halves of
                // ColumnCount / 2; a 9-column request is refused here.
                EndGame("Failed to create a new game. The column count must be even.");
                return false;
            }
            //Check if the game board tile is invalid
            if (!GameBoard.Instance.TilePrefab)
            {
                EndGame("Failed to create a new game. The tile prefab is null.");
                return false;
            }
            //Check if the tile size is valid
            if (tileSize.x <= 0.0f || tileSize.y <= 0.0f)
            {
                EndGame("Failed to create a new game. Tile size must be larger than zero on both axis.");
                return false;
            }
            //Clear the board
            Clear();

            // Sizes are stored before the loop because GetTileIndex reads ColumnCount.
            TileSize = tileSize;
            ColumnCount = columns;
            RowCount = rows;

            // Row-major storage: index = row * ColumnCount + column, e.g. column 4 of row 2 on 10
            // columns is index 24.
            TileArray = new GameBoardTile[ColumnCount * RowCount];

            for (int y = 0; y < RowCount; y++)
            {
                for (int x = 0; x <= ColumnCount - 1; x++)
                {
                    // Column maps to x and row to z, each scaled by the tile size, so cell (0, 0)
                    // sits at the world origin.
                    Vector3 location = new Vector3(x * TileSize.x, TILE_Y_LOCATION, y * TileSize.y);
                    var tile = Instantiate(GameBoard.Instance.TilePrefab, location, Quaternion.identity) as GameBoardTile;

                    // Stored at its row-major slot, then told its own column and row.
                    TileArray[GetTileIndex(x, y)] = tile;

                    //Initialize's the tile
                    tile.Initialize(x, y);
                }
            }

            return true;
        }

        //Get the tiles for the specified column
        public static List<GameBoardTile> GetColumn(int columnID)
        {
            // Rows are added bottom-up from 0, which is the order CR_EndTurn walks each column in;
            // an out-of-range column yields one null per row.
            List<GameBoardTile> tiles = new List<GameBoardTile>();

            for (int i = 0; i < RowCount; i++)
            {
                tiles.Add(GetTile(columnID, i));
            }

            return tiles;
        }

        //Get the tiles for the specified row
        public static List<GameBoardTile> GetRow(int rowID)
        {
            // Columns are added left to right from 0; an out-of-range row yields one null per
            // column.
            List<GameBoardTile> tiles = new List<GameBoardTile>();

            for (int i = 0; i < ColumnCount; i++)
            {
                tiles.Add(GetTile(i, rowID));
            }

            return tiles;
        }

        //Get a gameboard tile by the grid's array index
        public static GameBoardTile GetTile(int index)
        {
            // The index must lie in 0 to TileArray.Length - 1; anything else returns null.
            if (index >= 0 && index < TileArray.Length)
            {
                return TileArray[index];
            }

            return null;
        }

        //Get a gameboard tile by the grid's column and row
        public static GameBoardTile GetTile(int column, int row)
        {
            // Each axis is bounds-checked before the index is built, since GetTileIndex alone
            // would alias: column 10, row 0 on a 10-column grid gives index 10, which is column 0,
            // row 1.
            if (column < 0 || row < 0 || column >= ColumnCount || row >= RowCount)
            {
                return null;
            }

            return GetTile(GetTileIndex(column, row));
        }

        //Get the tile's grid array index by the column and row
        public static int GetTileIndex(int column, int row)
        {
            // No bounds check; CreateTiles and GetTile(column, row) only pass coordinates already
            // inside the grid.
            return (row * ColumnCount) + column;
        }

        //Get the tiles for the specified player in the gameboard
        public static List<GameBoardTile> GetPlayerTiles(PlayerSlotType player, bool onlyOpenTiles = false)
        {
            GameBoardTileType type = onlyOpenTiles ? GameBoardTileType.NOT_OCCUPIED : GameBoardTileType.ALL;
            return GetPlayerTiles(player, type);
        }

        /// <summary>
        /// Selects tiles by their GamePiece object rather than by GamePieceType, listing every tile
        /// of that owner that holds a piece object.
        /// </summary>
        public static List<GameBoardTile> GetPlayerCharacters(PlayerSlotType player)
        {
            List<GameBoardTile> tiles = new List<GameBoardTile>();

            for (int i = 0; i < TileArray.Length; i++)
            {
                if (TileArray[i].Owner != player)
                {
                    continue;
                }

                if (TileArray[i].GamePiece == null)
                {
                    continue;
                }

                tiles.Add(TileArray[i]);
            }

            return tiles;
        }

        //Get the tiles for the specified player that are set to the given gameboard tile type
        public static List<GameBoardTile> GetPlayerTiles(PlayerSlotType player, GameBoardTileType tileType)
        {
            // Returns an empty list when no grid exists; tiles of other owners are skipped before
            // the type filter, and a tileType outside the five handled cases adds nothing.
            List<GameBoardTile> tiles = new List<GameBoardTile>();

            if (TileArray != null)
            {
                for (int i = 0; i < TileArray.Length; i++)
                {
                    if (TileArray[i].Owner != player)
                    {
                        continue;
                    }

                    switch (tileType)
                    {
                        case GameBoardTileType.OCCUPIED:
                            if (TileArray[i].GamePieceType != GamePieceType.None)
                            {
                                tiles.Add(TileArray[i]);
                            }
                            break;
                        case GameBoardTileType.NOT_OCCUPIED:
                            if (TileArray[i].GamePieceType == GamePieceType.None)
                            {
                                tiles.Add(TileArray[i]);
                            }
                            break;
                        case GameBoardTileType.OFFENSIVE_PIECES:
                            if (IsOffensivePiece(TileArray[i].GamePieceType))
                            {
                                tiles.Add(TileArray[i]);
                            }
                            break;
                        case GameBoardTileType.DEFENSIVE_PIECES:
                            if (IsDefensivePiece(TileArray[i].GamePieceType))
                            {
                                tiles.Add(TileArray[i]);
                            }
                            break;
                        case GameBoardTileType.ALL:
                            tiles.Add(TileArray[i]);
                            break;
                    }
                }
            }

            return tiles;
        }
        //Check if the type is an offensive piece
        public static bool IsOffensivePiece(GamePieceType type)
        {
            // Only the four Offense types count; None and every other type give false.
            bool isOffensivePiece = false;

            switch (type)
            {
                case GamePieceType.Offense1:
                case GamePieceType.Offense2:
                case GamePieceType.Offense3:
                case GamePieceType.Offense4:
                    isOffensivePiece = true;
                    break;
            }

            return isOffensivePiece;
        }
        //Check if the type is a defensive piece
        public static bool IsDefensivePiece(GamePieceType type)
        {
            // Only the four Defense types count; None and every other type give false.
            bool isDefensivePiece = false;
            switch (type)
            {
                case GamePieceType.Defense1:
                case GamePieceType.Defense2:
                case GamePieceType.Defense3:
                case GamePieceType.Defense4:
                    isDefensivePiece = true;
                    break;
            }
            return isDefensivePiece;
        }
        //Get the number of tiles on the gameboard
        public static int Count
        {
            get
            {
                // No grid means zero tiles rather than an exception.
                if (TileArray == null)
                {
                    return 0;
                }

                return TileArray.Length;
            }
        }
    }
    #endregion

    #region GameObservers class
    //Notifies the registered IGameObserver objects when the game starts, ends or changes turns
    public static class GameObservers
    {
        /// <summary>
        /// Observers kept in registration order; each notification walks the list in that order.
        /// </summary>
        private static List<IGameObserver> _collection = new List<IGameObserver>();

        //Notify the IGameObserver that the game has started
        internal static void NewGame()
        {
            _collection.ForEach(i =>
            {
                i.NewGame();
            });
        }

        //Notify the IGameObserver that the game has ended
        internal static void GameOver()
        {
            _collection.ForEach(i =>
            {
                i.GameOver();
            });
        }

        //Notify the IGameObserver that the game turn has been changed
        internal static void TurnChanged()
        {
            _collection.ForEach(i =>
            {
                i.TurnChanged();
            });
        }
        //Register an IGameObserver
        public static void Register(object item)
        {
            IGameObserver observer = item as IGameObserver;

            if (observer == null)
            {
                Debug.LogError("Unable to register an object to the IGameObserverCollection because the required interface was not attached to the object " + item.ToString());
                return;
            }

            // A duplicate is rejected, so each observer is notified once per event.
            if (_collection.Contains(observer))
            {
                Debug.LogError("An object was regected from being added to the IGameObserverCollection because it already exists in the collection.");
                return;
            }
            _collection.Add(observer);
            // Registering fires TurnChanged on every registered observer, so the new one gets an
            // immediate update and the others get a repeated one.
            TurnChanged();
        }
        //Unregister an IGameObserver
        public static void Unregister(object item)
        {
            IGameObserver observer = item as IGameObserver;

            if (observer == null)
            {
                Debug.LogError("Unable to unregister an object from the IGameObserverCollection because the required interface was not attached to the object " + item.ToString());
                return;
            }

            if (!_collection.Contains(observer))
            {
                Debug.LogError("An object could not be removed from the IGameObserverCollection because it does not belong to it. " + item.ToString());
                return;
            }

            _collection.Remove(observer);
        }
    }
    #endregion

    #region Network
    public static class Multiplayer
    {
        private const string GAME_IDENTIFIER = "SELREVEXAcornAssault";

        /// <summary>
        /// Set to Connected only in CR_WaitForPlayers; StartGame, EndTurn, PlaceGamePiece and the
        /// active-tile calls pick between an RPC and a direct call by this value.
        /// </summary>
        public static NetworkState State { get; internal set; }

		/// <summary>
		/// Joins a room with a free seat if the room list shows one, otherwise hosts; either way a
		/// room this client is already in is left first. Without a server connection it reconnects
		/// and hands input back to the main menu instead.
		/// </summary>
		public static void StartWaitForMultiPlayerGame()
        {
            if (PhotonNetwork.connected)
            {
                if (CanJoinRoom())
                {
                    if (AmInRoom())
                    {
                        GameBoard.Multiplayer.Disconnect();
                    }

                    GameBoard.JoinNetworkMultiplayerGame();
                }
                else
                {
                    if (AmInRoom())
                    {
                        GameBoard.Multiplayer.Disconnect();
                    }

                    GameBoard.StartNetworkMultiplayerGame();
                }

            }
            else
            {
                Debug.Log("Something went wrong lets connect to Photon Server again");
                GameBoard.Multiplayer.InitializePhoton();
                InputManager.SetActiveListener(InputPanelLibrary.MainMenu);
            }
		}
        public static void CreatePhotonRoom(string gameName)
        {
            // Visible, open room for at most two players.
            PhotonNetwork.CreateRoom(gameName, true, true, 2);
        }

        public static void JoinRandomPhotonRoom()
        {
            PhotonNetwork.JoinRandomRoom();
        }

        public static bool CanJoinRoom()
        {
            // Already being in a room, as master or as the other client, counts as unable to join.
            if (PhotonNetwork.isNonMasterClientInRoom || PhotonNetwork.isMasterClient)
            {
                return false;
            }

            RoomInfo[] roomList = PhotonNetwork.GetRoomList();
            for(int i = 0; i < roomList.Length; i++)
            {
                // A room is joinable when its player count differs from its maximum, e.g. 1 of 2.
                if (roomList[i].playerCount != roomList[i].maxPlayers)
                {
                    return true;
                }
            }
            return false;
        }
        //Leave the Photon room
        public static void Disconnect()
        {
            // State goes to Disconnected even when not in a room; this leaves the room but keeps
            // the server connection.
            State = NetworkState.Disconnected;

            if (AmInRoom())
            {
                PhotonNetwork.LeaveRoom();
            }
        }

        public static int GetNumberOfPlayers()
        {
            return PhotonNetwork.countOfPlayers;
        }

        public static int GetNumberOfRooms()
        {
            return PhotonNetwork.countOfRooms;
        }

        public static bool AmInRoom()
        {
            return PhotonNetwork.isNonMasterClientInRoom || PhotonNetwork.isMasterClient;
        }

        public static void InitializePhoton()
        {
            PhotonNetwork.automaticallySyncScene = true;
            // Connects only from the freshly created peer state, so repeated calls don't start a
            // second connection; the game version string limits matchmaking to clients sending the
            // same value.
            if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
            {
                PhotonNetwork.ConnectUsingSettings("1.0");
            }
            // The player name is refreshed on every call, connected or not.
            PhotonNetwork.playerName = GameBoard.Instance.UserName;
        }
    }
	#endregion

	/// <summary>
	/// Polls every 5 seconds while the room holds two players; once it doesn't, the game ends with
	/// a network error and the room is left.
	/// </summary>
	public System.Collections.IEnumerator CR_ScanForOponents()
	{
        while (PhotonNetwork.room.playerCount == 2)
        {
            yield return new WaitForSeconds(5);
		}
        //Scanning complete, no oponent
        GameBoard.EndGame("Network issue");
        GameBoard.Multiplayer.Disconnect();
	}

	/// <summary>
	/// Started from OnJoinedRoom on both peers; polls every half second until the room holds two
	/// players, and if the room goes away meanwhile it stops without setting up a game.
	/// </summary>
	public System.Collections.IEnumerator CR_WaitForPlayers(bool firstPlayer)
	{
		while (PhotonNetwork.room != null && PhotonNetwork.room.playerCount < 2)
		{
			yield return new WaitForSeconds(0.500f);
		}

		if (PhotonNetwork.room == null)
		{
			yield break;
		}
		InputManager.SetActiveListener(InputPanelLibrary.GameBoardInput);

        // State has to be Connected before the game starts so StartGame broadcasts rather than
        // running only locally.
        GameBoard.Multiplayer.State = NetworkState.Connected;
        GameBoard.NewGame(GameBoard.GIZ_COLUMNS, GameBoard.GIZ_ROWS);
        // The first player in the room takes Player1 and alone calls StartGame, whose
        // RPC_StartGame reaches both peers; the second player builds its slots and waits for that
        // RPC.
        if (firstPlayer)
        {
            GameBoard.Player1 = new PlayerSlot(PlayerSlotType.Player1, InputType.Controller1);
            GameBoard.Player2 = new PlayerSlot(PlayerSlotType.Player2, InputType.Network);
            MyPlayerSlotType = PlayerSlotType.Player1;

            // A custom name is applied to this peer's slot and Photon player; otherwise the slot
            // gets its side's default name.
            if (Instance.UserName != "Default")
            {
                GameBoard.Player1.Name = Instance.UserName;
                PhotonNetwork.playerName = Instance.UserName;
            }
            else
            {
                GameBoard.Player1.Name = "Monarchy";
            }
            Instance.StartGame();
        }
        else
        {
            GameBoard.Player1 = new PlayerSlot(PlayerSlotType.Player1, InputType.Network);
            GameBoard.Player2 = new PlayerSlot(PlayerSlotType.Player2, InputType.Controller1);
            MyPlayerSlotType = PlayerSlotType.Player2;

            if (Instance.UserName != "Default")
            {
                GameBoard.Player2.Name = Instance.UserName;
                PhotonNetwork.playerName = Instance.UserName;
            }
            else
            {
                GameBoard.Player2.Name = "Rebels";
            }
        }
        InputManager.SetActiveListener(InputPanelLibrary.GameBoardInput);
    }
    #region Cinematic Methods
    /// <summary>
    /// player is the loser. Its pieces are destroyed one at a time in random order with a 0.2 to
    /// 0.4 second pause each; one tile leaves the list per pass, so the loop ends after as many
    /// passes as the loser had pieces.
    /// </summary>
    private IEnumerator CR_GameOver(PlayerSlotType player, float duration)
    {
        GameStarted = false;
        List<GameBoardTile> tiles = GameBoard.Tiles.GetPlayerCharacters(player);

        while (tiles.Count > 0)
        {
            int randomID = UnityEngine.Random.Range(0, tiles.Count - 1);
            if (tiles[randomID].GamePieceType != GamePieceType.None)
            {
                tiles[randomID].GamePiece.Health.Damage(9999999);
            }
            tiles.RemoveAt(randomID);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.4f));
        }

        // The loser's base is blown up: Bastille for Player1, RebelBase for Player2.
        if (player == PlayerSlotType.Player1)
        {
            Bastille.BlowItUp();
        }
        else
        {
            RebelBase.BlowItUp();
        }

        // Online the room is left before the camera sequence; GameEnded is already true, so the
        // disconnect callbacks skip their network-error path.
        if (GameBoard.Multiplayer.State == NetworkState.Connected)
        {
            GameBoard.Multiplayer.Disconnect();
        }

        CameraController.PlayGameOverSequence(player, Bastille, RebelBase);
        ProAudio.FadeOutMusic(1.0f);
        // duration counts from the start of the camera sequence; the review panel then gets the
        // winner, the slot that isn't player.
        yield return new WaitForSeconds(duration);
        GameReviewPanel reviewPanel = InputPanelLibrary.GameReview;
        reviewPanel.Initialize((player == PlayerSlotType.Player1) ? PlayerSlotType.Player2 : PlayerSlotType.Player1);
        InputManager.SetActiveListener(reviewPanel);
    }

    /// <summary>
    /// Battle sequence for the player whose turn ended: apply augmentations, play their effects
    /// over that player's half of the board, let each piece there attack with the shared seed, then
    /// hand the turn over.
    /// </summary>
    private System.Collections.IEnumerator CR_EndTurn(PlayerSlotType player, List<AugmentationType> augmentations, int seed)
    {
        // Input stays blocked for the whole sequence and is restored on every exit below; a yield
        // break added anywhere else would leave InputAllowed false.
        InputAllowed = false;
        SetCursorVisibility(false);

        // ActivePlayerType still names the ending player here; it changes only when
        // StartPlayersTurn runs at the end.
        CameraController.SetTarget(null);
        CameraController.ActivateBattleScene(ActivePlayerType);

        // The ending player's augmentations are stored before their effects are applied.
        ActivePlayer.SetAugmentations(augmentations);

        foreach (AugmentationType augType in augmentations)
        {
            AugmentationInfo augInfo = AugmentationLibrary.GetAugmentation(augType);
            switch (augInfo.Category)
            {
                case AugmentationCategory.HEALTH:
                    // Heals by a rounded percentage of default health: with DefaultHealth 50 and
                    // HealthBonus 15, bonus 7.5 and total 57.5, which Convert.ToInt32 rounds half
                    // to even as 58, so the heal is 8.
                    int percent = augInfo.HealthBonus;
                    int defaultHealth = ActivePlayer.Health.DefaultHealth;
                    //Increase health
                    double bonusHealth = defaultHealth * (percent / 100.0);
                    double finalTotal = bonusHealth + defaultHealth;
                    int healAmount = System.Convert.ToInt32(finalTotal) - defaultHealth;

                    ActivePlayer.Health.Heal(healAmount, true);

                    if (ActivePlayer.Slot == PlayerSlotType.Player1)
                    {
                        Instantiate(HealParticleSystem, Instance.PlayerOneHitLocation.position, Quaternion.identity);
                    }
                    else
                    {
                        Instantiate(HealParticleSystem, Instance.PlayerTwoHitLocation.position, Quaternion.identity);
                    }

                    HUD.PlayHealthBuffSound();
                    break;

                // DEFENSE only plays its sound here; its particles appear per piece in
                // PerformAugmentationEffects.
                case AugmentationCategory.DEFENSE:
                    HUD.PlayDefenseBuffSound();
                    break;
            }
        }

        // Columns are listed from the centre outwards: with 10 columns halfCols is 5, so Player1
        // gets columns 4, 3, 2, 1, 0 and Player2 columns 5 to 9.
        List<List<GameBoardTile>> columnsToAttack = new List<List<GameBoardTile>>();
        int halfCols = GameBoard.Tiles.ColumnCount / 2;
        switch (player)
        {
            case PlayerSlotType.Player1:

                HighClassBattleMusic.ShiftTrack(1.0f);

                for (int i = halfCols - 1; i >= 0; i--)
                {
                    columnsToAttack.Add(GameBoard.Tiles.GetColumn(i));
                }

                break;
            case PlayerSlotType.Player2:

                LowerClassBattleMusic.ShiftTrack(1.0f);

                for (int i = halfCols; i < GameBoard.Tiles.ColumnCount; i++)
                {
                    columnsToAttack.Add(GameBoard.Tiles.GetColumn(i));
                }

                break;
        }

        // First pass: effects on each piece in those columns, a quarter second apart; empty tiles
        // add no delay.
        for (int i = 0; i < columnsToAttack.Count; i++)
        {
            for (int j = 0; j < columnsToAttack[i].Count; j++)
            {
                // GamePiece is read live, so a piece removed during the sequence is skipped.
                if (columnsToAttack[i][j].GamePiece)
                {
                    PerformAugmentationEffects(columnsToAttack[i][j].GamePiece.transform.position, augmentations, columnsToAttack[i][j].GamePiece.IsDefensivePiece());
                    yield return new WaitForSeconds(0.25f);
                }
            }
        }

        // Two-second pause between the effect pass and the attack pass.
        yield return new WaitForSeconds(2);

        // Second pass: each piece attacks with the turn's seed and the next waits out that piece's
        // own attack delay; GameEnded is checked before each attack so a game over stops the
        // sequence.
        for (int i = 0; i < columnsToAttack.Count; i++)
        {
            for (int j = 0; j < columnsToAttack[i].Count; j++)
            {
                if (columnsToAttack[i][j].GamePiece)
                {
                    if (GameEnded == true)
                    {
                        InputAllowed = true;
                        yield break;
                    }

                    columnsToAttack[i][j].GamePiece.Attack(seed);
                    yield return new WaitForSeconds(columnsToAttack[i][j].GamePiece.GetDelayBetweenAttack());
                }
            }
        }



        // An attack that ended the game leaves here with input restored and no next turn.
        if (GameEnded == true)
        {
            InputAllowed = true;
            yield break;
        }


        //Switch back to main camera
        CameraController.ResetZoom();
        InputAllowed = true;

        // The next player's augmentation is cleared before the turn banner plays.
        PlayerSlotType nextPlayer = (player == PlayerSlotType.Player1) ? PlayerSlotType.Player2 : PlayerSlotType.Player1;
        GetPlayer(nextPlayer).SetAugmentation(new AugmentationInfo(AugmentationType.None));

        HUD.PlayTurnChanged(nextPlayer);
        yield return new WaitForSeconds(2.5f);
        // A shot still in flight can end the game during this wait; then no next turn starts either.
        if (GameEnded == true)
        {
            yield break;
        }
        // The same seed carries into the next turn's queue, and StartPlayersTurn(PlayerSlotType)
        // restarts the timer.
        StartPlayersTurn(nextPlayer, seed);
    }

    /// <summary>
    /// Plays per-piece effects at location for each augmentation: DEFENSE on every piece, ATTACK
    /// only on pieces that aren't defensive; HEALTH and any other category show nothing here.
    /// </summary>
    private void PerformAugmentationEffects(Vector3 location, List<AugmentationType> augmentations, bool isDefensivePiece)
    {
        foreach (AugmentationType augType in augmentations)
        {
            AugmentationInfo augInfo = AugmentationLibrary.GetAugmentation(augType);
            switch (augInfo.Category)
            {
                case AugmentationCategory.DEFENSE:
                    HUD.PlayDefenseBuffSound();
                    Instantiate(DefenceParticleSystem, location, Quaternion.identity);
                    break;

                case AugmentationCategory.ATTACK:
                    if(!isDefensivePiece)
                    {
                        HUD.PlayAttackBuffSound();
					    Instantiate(AttackParticleSystem, location, Quaternion.identity);
                    }
                    break;
            }
        }
    }
    #endregion



    #region RPC Calls
    [RPC]
    public void RPC_ShowEndTurnWaitingPanel()
    {
        // Switches this peer's input to the end-of-turn waiting panel.
        InputManager.SetActiveListener(InputPanelLibrary.WaitingForEndTurnPanel);
    }

    [RPC]
    public void RPC_UpdatePlayerInfo(int playerSlot, string username, bool isBacker)
    {
        // Received from the other peer during RPC_StartGame; any slot other than Player1 updates
        // Player2.
        PlayerSlotType pst = (PlayerSlotType)playerSlot;

        if (pst == PlayerSlotType.Player1)
        {
            GameBoard.Player1.Name = username;
            HUD.UpdatePlayerInfo(GameBoard.Player1);
        }
        else
        {
            GameBoard.Player2.Name = username;
            HUD.UpdatePlayerInfo(GameBoard.Player2);
        }
    }

    /// <summary>
    /// Runs on every peer with the same seed. Player1 always opens, with GamePiecesFirstTurn pieces
    /// and the cursor on tile 24; resetting GameEnded and CanDropNetworkPiece here readies the
    /// board for a new game.
    /// </summary>
    [RPC]
    public void RPC_StartGame(int seed)
    {
        // Start the player timer
        PlayerTimer.Instance.StartTimer();
        // Increment game times played... 
        LockingMechanic.IncrementGamesPlayed();

        Tips.UpdateTip(1.0f);
        Tips.CanShowTips = true;

		GameEnded = false;
        GameStarted = true;
		CanDropNetworkPiece = true;
        GameObservers.NewGame();

        PlayerSlotType playerTurn = PlayerSlotType.Player1;
        PlayerSlot playerSlot = GetPlayer(playerTurn);

        HUD.Player1Info.SetActivePlayer(playerTurn);
        HUD.Player2Info.SetActivePlayer(playerTurn);

        // Online each peer reads its own slot's name into UserName and sends it only to the
        // others, so each side ends up showing both names.
        if (GameBoard.Multiplayer.State == NetworkState.Connected)
        {
            var ps = GetPlayer(MyPlayerSlotType);
            UserName = ps.Name;
            HUD.UpdatePlayerInfo(ps);
            UnityEngine.Debug.Log("User Name = " + UserName + " ps - " + (int)MyPlayerSlotType);
            photonView.RPC("RPC_UpdatePlayerInfo", PhotonTargets.Others, new object[] { (int)MyPlayerSlotType, UserName, false });
        }

        // ActivePlayerType is set before the queue and cursor, since PlaceNextInQueueAction checks
        // drops against it.
        ActivePlayerType = playerTurn;
        playerSlot.GamePieceQueue.GenerateQueue(GamePiecesFirstTurn, seed);

        SetCursorVisibility(true);
        if (GameBoard.Multiplayer.State == NetworkState.Connected)
        {
            photonView.RPC("RPC_SetActiveTile", PhotonTargets.All, new object[] { (playerSlot.Slot == PlayerSlotType.Player1) ? 24 : 25 });
        }
        else
        {
            SetActiveTile(GameBoard.Tiles.GetTile((playerSlot.Slot == PlayerSlotType.Player1) ? 24 : 25));
        }

        if (playerTurn == PlayerSlotType.Player1)
        {
            HighClassMusic.CrossfadeIn(1.0f);
        }
        else
        {
            LowerClassMusic.CrossfadeIn(1.0f);
        }

        CameraController.StartGame();
        HUD.Init();
        HUD.PlayTurnChanged(playerTurn);
        HUD.GamePieceQueue.InitQueue(playerSlot.GamePieceQueue);

        // The opening AI coroutine only starts when Player1 is computer-controlled, as in
        // StartSimulatedBattle.
        if (playerSlot.Controller == InputType.Computer)
        {
            StartCoroutine(playerSlot.ArtificialIntelligence.RunAsync());
        }

        // Input opens only after the HUD and queue are ready; the bases attach last.
        InputAllowed = true;

        Bastille.Attach();
        RebelBase.Attach();

    }

    [RPC]
    public void RPC_MultiplayerGameOver() {
        // GameEnded is set before leaving the room, so the disconnect callbacks skip the
        // network-error path.
        Instance.GameEnded = true;
        GameBoard.Multiplayer.Disconnect();
    }

    //This method is for who ever recieves allowed to drop the next piece
    [RPC]
    public void RPC_RecievedDropPieceEvent()
    {
        // Reopens the online drop gate that PlaceNextInQueueAction closed.
        CanDropNetworkPiece = true;
    }

    [RPC]
    public void RPC_EndPlayerTurn(int playerSlot, string strAugmentations, int seed)
    {
        // Stop the player timer so that the ui doesn't return to 1:30 to jump to player 2's time.
        if (PlayerTimer.Instance.IsTimerRunning())
        {
            PlayerTimer.Instance.StopTimer();
        }

        //Clear the local player's game piece queue
        if (GetPlayer((PlayerSlotType)playerSlot).GamePieceQueue.Count > 0)
        {
            GetPlayer((PlayerSlotType)playerSlot).GamePieceQueue.Clear();
            HUD.GamePieceQueue.ClearQueue();
        }

        List<AugmentationType> augmentations = new List<AugmentationType>();

        // Entries that aren't integers or aren't defined AugmentationType values are skipped with
        // a warning, e.g. "2,x,5" keeps 2 and 5 if both are defined.
        if (!string.IsNullOrEmpty(strAugmentations))
        {
            string[] strSubstrings = strAugmentations.Split(',');
            foreach (var item in strSubstrings)
            {
                int aEnum;
                if (!int.TryParse(item, out aEnum) || !Enum.IsDefined(typeof(AugmentationType), aEnum))
                {
                    Debug.LogWarning("Ignoring unknown augmentation '" + item + "'.");
                    continue;
                }
                AugmentationType augType = (AugmentationType)aEnum;
                // Costs are spent here only on the peer where the ending player is the remote one;
                // a cost of 0 or less spends nothing.
                if(ActivePlayer.Controller == InputType.Network)
                {
                    AugmentationInfo augInfo = new AugmentationInfo(augType);
                    if(augInfo.Cost > 0)
                    {
                        ActivePlayer.PowerPoints.Spend(augInfo.Cost);
                    }
                }
                augmentations.Add(augType);
            }
        }

        // The parsed list and seed feed the same EndPlayerTurn used offline.
        EndPlayerTurn(playerSlot, augmentations, seed);
    }

    [RPC]
    public void RPC_PlaceGamePiece(int tileID, int gamePieceID)
    {
        // Re-validates on arrival: a tile outside the grid or not owned by the active player, or
        // an undefined piece number, is logged and ignored.
        GameBoardTile tileToFill = GameBoard.Tiles.GetTile(tileID);
        if (tileToFill == null || tileToFill.Owner != ActivePlayerType)
        {
            Debug.LogWarning("Cannot place a piece on the tile " + tileID.ToString() + ".");
            return;
        }
        if (!Enum.IsDefined(typeof(GamePieceType), gamePieceID))
        {
            Debug.LogWarning("Cannot place unknown game piece " + gamePieceID.ToString() + ".");
            return;
        }
        GamePieceType gamePieceToPlace = (GamePieceType)gamePieceID;
        // The HUD queue carries out the actual drop onto the tile.
        HUD.GamePieceQueue.DropPiece(ActivePlayer.GamePieceQueue, tileToFill, gamePieceToPlace);
    }

    [RPC]
    public void RPC_SetActiveTile(int tileNumber)
    {
        // Out-of-range numbers give a null tile, which SetActiveTile ignores.
        GameBoardTile tile = GameBoard.Tiles.GetTile(tileNumber);
        SetActiveTile(tile);
    }
    #endregion

	#region MonoBehaviour Extension
    // Sets up the instance, the Tiles object, the menu music and the Photon connection.
    private void Start()
    {
        // The most recently started board becomes Instance and survives scene loads.
        GameBoard.Instance = this;
        photonView = PhotonView.Get(this);
        DontDestroyOnLoad(gameObject);

        // The Tiles object is a sibling of the board, placed at the board's position.
        this.TilesObject = new GameObject("Tiles");
        this.TilesObject.transform.position = this.transform.position;
        this.TilesObject.transform.parent = Instance.transform.parent;

        MainMenuMusic.CrossfadeIn(1.0f);

        CanDropPiece = true;

        // The Photon connection starts with the board, before any multiplayer menu action.
        GameBoard.Multiplayer.InitializePhoton();
    }

    private void OnDestroy()
    {
        // Clearing Instance makes Exists false after the board is gone.
        GameBoard.Instance = null;
    }

    //Draw the gizmos in the scene view
    private void OnDrawGizmos()
    {
        //Draw an arrow pointing to right at 0,0,0... Which is the bottom left of the grid...
        Gizmos.color = Color.green;
        // Drawn from the GIZ constants and TileSize, not from a live grid: a green arrow at the
        // origin, one circle per cell, gray for columns 0 to 4 and black for 5 to 9, and a red
        // arrow on the far corner cell, column 9, row 5.
        GizmoEx.Triangle(GizmoEx.Direction.Right, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f));

        //Create the grid's space.... Check for those arrows for the critical end of the grid
        for (int y = 0; y < GameBoard.GIZ_ROWS; y++)
        {
            for (int x = 0; x < GIZ_COLUMNS; x++)
            {
                Gizmos.color = (x < 5) ? Color.gray : Color.black;
                Vector3 location = new Vector3(x * TileSize.x, 0.0f, y * TileSize.y);
                GizmoEx.Circle20(location, new Vector3(TileSize.x, 0.1f, TileSize.y));

                if (x == (GIZ_COLUMNS - 1) && y == (GIZ_ROWS - 1))
                {
                    Gizmos.color = Color.red;
                    GizmoEx.Triangle(GizmoEx.Direction.Left, location, new Vector3(0.3f, 0.3f, 0.3f));
                }
            }
        }
    }
    #endregion

    public void OnJoinedRoom()
    {
        // Photon reports a join after creating a room too: being alone in the room means first
        // player (Player1), otherwise second (Player2).
        if(PhotonNetwork.room.playerCount == 1)
        {
            this.StartCoroutine(CR_WaitForPlayers(true));
        }
        else
        {
            this.StartCoroutine(CR_WaitForPlayers(false));
        }
        
    }

    public void OnCreatedRoom()
    {
        Debug.Log("Room created");
    }

    public void OnDisconnectedFromPhoton()
    {
        // Losing the server during a running game ends it with one of three random messages; after
        // the game has ended it only logs.
        GameBoard.Multiplayer.State = NetworkState.Disconnected;
        if (Instance.GameEnded == false) {
            string[] messages = { "Network issue: The king may be taxing it!", "The king has decreed that your network stinks", "The revolution has been thwared by a newtork issue!" };
            EndGameNetworkError(messages[UnityEngine.Random.Range(0, messages.Length)]);
        }
        Debug.Log("Disconnected from Photon.");
    }

    public void OnFailedToConnectToPhoton(object parameters)
    {
        // Only the state changes and the status is logged; no game teardown happens here.
        GameBoard.Multiplayer.State = NetworkState.Disconnected;
		Debug.Log("OnFailedToConnectToPhoton. StatusCode: " + parameters);
    }

    public void OnConnectedToPhoton()
    {
        Debug.Log("Connected to Photon");
    }

    public void OnPhotonPlayerConnected(PhotonPlayer player)
    {
		Debug.Log(player.name + " connected");
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        // Another player leaving a running game leaves the room and ends the game with their name
        // in the message; once the game has ended it only logs.
        if (Instance.GameEnded == false)
        {
            GameBoard.Multiplayer.Disconnect();
            EndGameNetworkError(player.name + " has left the game");
        }
        Debug.Log("Photon player disconnected");
    }

    public void EndGameNetworkError(string message)
    {
        // Network counterpart of EndGame: stops the timer and, if players were set up, clears grid
        // and players, tells observers and returns camera and input to the main menu with the
        // message shown; with no Player1 it returns right after stopping the timer.
        Instance.GameEnded = true;
        PlayerTimer.Instance.StopTimer();
        if (GameBoard.GetPlayer(PlayerSlotType.Player1) == null) {
            return;
        }
        Tiles.Clear();
        GameBoard.GetPlayer(PlayerSlotType.Player1).Clean();
        GameBoard.GetPlayer(PlayerSlotType.Player2).Clean();

        Instance.GameEnded = true;

        GameBoard.GameObservers.GameOver();

        CameraController.InitMainMenu();
        InformationWindow.Instance.Show(message);
        //back to main menu if still there
        InputManager.SetActiveListener(InputPanelLibrary.MainMenu);
	}

    public void OnReceivedRoomList() { }

    public void OnReceivedRoomListUpdate() { }
}
