/*
 * Adds and removes change callbacks for a cache of type T; one add overload also takes an addOnly
 * flag.
 */
using System;

public interface IMetagameCacheDelegate<T>
{
    void AddCacheObserverCallback(Action<T> cacheChanged);
    void AddCacheObserverCallback(Action<T> cacheChanged, bool addOnly);
    void RemoveObserverCallback(Action<T> cacheChanged);
}
