/*
 * Keeps parsed replays in memory keyed by URL. UpdateCache parses the raw bytes with the given
 * local hash and replaces any replay already stored for that URL.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReplayCache : IReplayCacheReadonly
{
    private Dictionary<string, Replay> _cache;

    public ReplayCache()
    {
        _cache = new Dictionary<string, Replay>();
    }

    public bool HasReplay(string url)
    {
        bool hasReplay = false;
        if(_cache.ContainsKey(url)){
            hasReplay = true;
        }

        return hasReplay;
    }

    /// <summary>
    /// Throws for an unknown url, so check HasReplay first.
    /// </summary>
    public Replay GetReplay(string url)
    {
        return _cache[url];
    }

    public void UpdateCache(string url, byte[] data, string localHash)
    {
        _cache[url] = ReplaySerializer.Parse(data, localHash);
    }
}
