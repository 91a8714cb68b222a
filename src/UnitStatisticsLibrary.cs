/*
 * Pools unit statistics display objects built from one prefab. Start sets the static instance
 * before loading twenty copies, because the cache reads the prefab through UnitInformation, which
 * returns null without an instance. GetUnitInformation takes an idle copy or makes a new one, and
 * RetireItem hands a copy back to the pool.
 */
using UnityEngine;

public class UnitStatisticsLibrary : MonoBehaviour
{
    public GamePieceStats UnitInformationPrefab;

    private static UnitStatisticsLibrary _instance = null;
    private void Start()
    {
        _instance = this;
        UnitInformationCache.Load(this.transform);
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    internal static GamePieceStats UnitInformation { get { return _instance ? _instance.UnitInformationPrefab : null; } }

    public static GamePieceStats GetUnitInformation()
    {
        return UnitInformationCache.UnitStats.GetItem();
    }

    public static void RetireItem(GamePieceStats stats)
    {
        UnitInformationCache.UnitStats.Retire(stats);
    }

    public static class UnitInformationCache
    {
        public static PrefabCache<GamePieceStats> UnitStats { get; private set; }

        public static void Load(Transform transform)
        {
            UnitStats = new PrefabCache<GamePieceStats>(transform);
            UnitStats.Load(UnitInformation, 20);
        }
    }
}
