/*
 * Base class for caches that hand themselves, cast to T, to registered observers whenever
 * NotifyObservers runs; subclasses fill themselves from JSON in UpdateCache.
 */
using UnityEngine;
using BRIBEVEL;
using System;
using SimpleJson;

public abstract class MetagameCache<T> : IMetagameCacheDelegate<T> where T : class
{
    private Action<T> _cacheChanged;

    public void AddCacheObserverCallback(Action<T> cacheChanged)
    {
        AddCacheObserverCallback(cacheChanged, false);
    }

    /// <summary>
    /// Unless addOnly is true, the new observer is called at once with the current cache, so it
    /// does not wait for the next change.
    /// </summary>
    public void AddCacheObserverCallback(Action<T> cacheChanged, bool addOnly)
    {
        _cacheChanged += cacheChanged;
        if (!addOnly)
        {
            cacheChanged(this as T);
        }
    }

    public void NotifyObservers()
    {
        if (_cacheChanged != null)
        {
            _cacheChanged(this as T);
        }
    }

    public void RemoveObserverCallback(Action<T> cacheChanged)
    {
        _cacheChanged -= cacheChanged;
    }

    public abstract void UpdateCache(JsonObject data);
}
