/*
 * Object pool for MonoBehaviour prefabs that also implement ICacheable. Load instantiates a set
 * number of copies and parks them at a far spawn point. GetItem hands out the first idle copy, or
 * instantiates another when all are busy. Retire parks an item again and marks it idle. Items are
 * matched by their ICacheable ID, which is set to their index in the list. Each item is told
 * through ICacheable when it is loaded, pulled and returned.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabCache<T> where T : MonoBehaviour, ICacheable
{
    public enum CacheState { Cached, InAction }
    private T _prefab;
    private List<PrefabCacheItem<T>> _cache = new List<PrefabCacheItem<T>>();
    private Transform _parentTransform;
    /// <summary>
    /// Parking position for idle items, far from the origin.
    /// </summary>
    private Vector3 _spawnLocation = new Vector3(9999, 9999, 9999);

    public PrefabCache(Transform ParentTransform = null)
    {
        _parentTransform = ParentTransform;
        Loaded = false;
    }

    public bool Loaded { get; private set; }

    /// <summary>
    /// A null or destroyed prefab makes this return at once, leaving the contents and Loaded
    /// unchanged. Otherwise the list is replaced, not appended to. Items from an earlier Load are
    /// then no longer handed out or retired, though their objects remain.
    /// </summary>
    public void Load(T prefab, int count)
    {
        if (!prefab)
            return;

        _cache = new List<PrefabCacheItem<T>>(count);
        _prefab = prefab;
        for (int i = 0; i < count; i++)
        {
            PrefabCacheItem<T> item = GetNewCacheItem();
            item.ICacheableItem.ID = i;
            _cache.Add(item);
            item.ICacheableItem.LoadedIntoCache(this);
        }

        Loaded = true;
    }

    /// <summary>
    /// Returns null until a Load has succeeded. Example: with three items where index 0 is busy,
    /// index 1 is returned. If all three are busy, a fourth is instantiated with ID 3.
    /// </summary>
    public T GetItem()
    {
        if (!Loaded)
            return null;

        for (int i = 0; i < _cache.Count; i++)
        {
            if (_cache[i].State == CacheState.Cached)
            {
                _cache[i].State = CacheState.InAction;
                _cache[i].ICacheableItem.PulledFromCache();
                return _cache[i].Item;
            }
        }

        PrefabCacheItem<T> item = GetNewCacheItem();
        item.State = CacheState.InAction;
        item.ICacheableItem.LoadedIntoCache(this);
        item.ICacheableItem.PulledFromCache();
        // Assigned before Add so the ID matches the new item's index.
        item.ICacheableItem.ID = _cache.Count;
        _cache.Add(item);
        return item.Item;
    }

    public void Clear()
    {
        if (_cache != null)
        {
            // Destroys every pooled object, busy or idle, so items still in use vanish as well.
            _cache.ForEach(item => { Object.Destroy(item.Item.gameObject); });
            _cache.Clear();
        }
        Loaded = false;
    }

    /// <summary>
    /// An item whose ID is not found is ignored.
    /// </summary>
    public void Retire(T item)
    {
        for (int i = 0; i < _cache.Count; i++)
        {
            if (_cache[i].Item.ID == item.ID)
            {
                _cache[i].Item.transform.position = _spawnLocation;
                _cache[i].State = CacheState.Cached;
                _cache[i].ICacheableItem.ReturnedToCache();
                return;
            }
        }
    }

    /// <summary>
    /// Returns the internal list itself, so any change the caller makes affects the pool.
    /// </summary>
    public List<PrefabCacheItem<T>> ToList()
    {
        return _cache;
    }

    private PrefabCacheItem<T> GetNewCacheItem()
    {
        T item = (T)Object.Instantiate(_prefab);
        item.transform.position = _spawnLocation;
        item.transform.parent = _parentTransform;
        // The same instance fills both slots, once as T and once as its ICacheable view.
        return new PrefabCacheItem<T>(item, item);
    }

    public class PrefabCacheItem<T> where T : MonoBehaviour
    {
        public T Item;
        public ICacheable ICacheableItem;
        public CacheState State;
        public PrefabCacheItem(T item, ICacheable iCacheableItem)
        {
            Item = item;
            ICacheableItem = iCacheableItem;
            State = CacheState.Cached;
        }
    }
}
