using UnityEngine;

/// <summary>
/// An item that a PrefabCache pools.
/// </summary>
public interface ICacheable
{
    int ID { get; set; }
    void LoadedIntoCache<T>(PrefabCache<T> cache) where T : MonoBehaviour, ICacheable;
    void PulledFromCache();
    void ReturnedToCache();
}
