using UnityEngine;

/// <summary>
/// A pooled queue card showing one piece type.
/// </summary>
public class CardCache : MonoBehaviour, ICacheable
{
    public GamePieceType Type;

    public int ID { get; set; }

    public void LoadedIntoCache<T>(PrefabCache<T> cache) where T : MonoBehaviour, ICacheable
    {
    }

    public void PulledFromCache()
    {
    }

    public void ReturnedToCache()
    {
    }
}
