/*
 * Hands out pooled game piece instances by piece type. Start stores this component in a static
 * slot before calling Cache.Load, because Load reads the prefabs through static properties that
 * return null until that slot is set. Each prefab has its own PrefabCache, parented under this
 * object. GetGamePiece and GetPreviousPiece take an item from the matching cache, which reuses an
 * idle instance or creates a new one. The fourth offense level has two prefabs, chosen by the
 * active player.
 */
using UnityEngine;

public class GamePieceLibrary : MonoBehaviour
{
    public GamePiece Defense1Prefab;
    public GamePiece Defense2Prefab;
    public GamePiece Defense3Prefab;
    public GamePiece Defense4Prefab;
    public GamePiece Offense1Prefab;
    public GamePiece Offense2Prefab;
    public GamePiece Offense3Prefab;
    public GamePiece Offense4LCPrefab;
    public GamePiece Offense4UCPrefab;

    /// <summary>
    /// OnDestroy clears this, and after that the prefab properties below return null.
    /// </summary>
    private static GamePieceLibrary _instance = null;
    private void Start()
    {
        _instance = this;
        Cache.Load(this.transform);
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Unity's object truthiness treats a missing or destroyed component as false. These properties
    /// therefore return null before Start and after destruction.
    /// </summary>
    internal static GamePiece Defense1 { get { return _instance ? _instance.Defense1Prefab : null; } }
    internal static GamePiece Defense2 { get { return _instance ? _instance.Defense2Prefab : null; } }
    internal static GamePiece Defense3 { get { return _instance ? _instance.Defense3Prefab : null; } }
    internal static GamePiece Defense4 { get { return _instance ? _instance.Defense4Prefab : null; } }
    internal static GamePiece Offense1 { get { return _instance ? _instance.Offense1Prefab : null; } }
    internal static GamePiece Offense2 { get { return _instance ? _instance.Offense2Prefab : null; } }
    internal static GamePiece Offense3 { get { return _instance ? _instance.Offense3Prefab : null; } }
    internal static GamePiece Offense4LC { get { return _instance ? _instance.Offense4LCPrefab : null; } }
    internal static GamePiece Offense4UC { get { return _instance ? _instance.Offense4UCPrefab : null; } }

    public static GamePiece GetGamePiece(GamePieceType pieceType)
    {
        switch (pieceType)
        {
            case GamePieceType.Defense1: return Cache.Defense1.GetItem();
            case GamePieceType.Defense2: return Cache.Defense2.GetItem();
            case GamePieceType.Defense3: return Cache.Defense3.GetItem();
            case GamePieceType.Defense4: return Cache.Defense4.GetItem();
            case GamePieceType.Offense1: return Cache.Offense1.GetItem();
            case GamePieceType.Offense2: return Cache.Offense2.GetItem();
            case GamePieceType.Offense3: return Cache.Offense3.GetItem();
            // Player1 gets the UC prefab; any other active player gets the LC one.
            case GamePieceType.Offense4:
                {
                    if (GameBoard.ActivePlayerType == PlayerSlotType.Player1)
                        return Cache.Offense4UC.GetItem();
                    return Cache.Offense4LC.GetItem();
                }
            default: return null;
        }
    }

    /// <summary>
    /// Returns a piece one level lower, and level 1 types return their own level 1 piece. Example:
    /// Defense3 yields a Defense2 instance. Offense4 yields Offense3 whichever player is active.
    /// </summary>
    public static GamePiece GetPreviousPiece(GamePieceType pieceType)
    {
        switch (pieceType)
        {
            case GamePieceType.Defense1: return Cache.Defense1.GetItem();
            case GamePieceType.Defense2: return Cache.Defense1.GetItem();
            case GamePieceType.Defense3: return Cache.Defense2.GetItem();
            case GamePieceType.Defense4: return Cache.Defense3.GetItem();
            case GamePieceType.Offense1: return Cache.Offense1.GetItem();
            case GamePieceType.Offense2: return Cache.Offense1.GetItem();
            case GamePieceType.Offense3: return Cache.Offense2.GetItem();
            case GamePieceType.Offense4: return Cache.Offense3.GetItem();
            default: return null;
        }
    }

    /// <summary>
    /// These caches are static, so every caller shares one set. The properties stay null until Load
    /// runs, so GetGamePiece needs Load to have run first.
    /// </summary>
    public static class Cache
    {
        public static PrefabCache<GamePiece> Defense1 { get; private set; }
        public static PrefabCache<GamePiece> Defense2 { get; private set; }
        public static PrefabCache<GamePiece> Defense3 { get; private set; }
        public static PrefabCache<GamePiece> Defense4 { get; private set; }
        public static PrefabCache<GamePiece> Offense1 { get; private set; }
        public static PrefabCache<GamePiece> Offense2 { get; private set; }
        public static PrefabCache<GamePiece> Offense3 { get; private set; }
        public static PrefabCache<GamePiece> Offense4LC { get; private set; }
        public static PrefabCache<GamePiece> Offense4UC { get; private set; }

        public static void Load(Transform transform)
        {
            Defense1 = new PrefabCache<GamePiece>(transform);
            Defense2 = new PrefabCache<GamePiece>(transform);
            Defense3 = new PrefabCache<GamePiece>(transform);
            Defense4 = new PrefabCache<GamePiece>(transform);
            Offense1 = new PrefabCache<GamePiece>(transform);
            Offense2 = new PrefabCache<GamePiece>(transform);
            Offense3 = new PrefabCache<GamePiece>(transform);
            Offense4LC = new PrefabCache<GamePiece>(transform);
            Offense4UC = new PrefabCache<GamePiece>(transform);
            // Most types preload one instance. The two Offense4 caches preload none, so their
            // first instance is created on the first request. If a prefab is missing, its cache
            // stays unloaded and its GetItem returns null.
            Defense1.Load(GamePieceLibrary.Defense1, 1);
            Defense2.Load(GamePieceLibrary.Defense2, 1);
            Defense3.Load(GamePieceLibrary.Defense3, 1);
            Defense4.Load(GamePieceLibrary.Defense4, 1);
            Offense1.Load(GamePieceLibrary.Offense1, 1);
            Offense2.Load(GamePieceLibrary.Offense2, 1);
            Offense3.Load(GamePieceLibrary.Offense3, 1);
            Offense4LC.Load(GamePieceLibrary.Offense4LC, 0);
            Offense4UC.Load(GamePieceLibrary.Offense4UC, 0);
        }
    }
}
