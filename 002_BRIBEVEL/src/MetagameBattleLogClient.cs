/*
 * Returns battle history. It serves the cache while it has not expired, and otherwise fetches
 * matchHistory off the queue, refreshes the cache and serves the refreshed copy.
 */
using SimpleJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MetagameBattleLogClient {

    private MetagameClientQueue _queue;
    private MetagameBattleLogCache _battleLogCache;

    public MetagameBattleLogClient(MetagameClientQueue queue, MetagameBattleLogCache battleLogCache) {
        _queue = queue;
        _battleLogCache = battleLogCache;
    }

    public void GetBattleLogs(Action<IList<BattleLogEntry>> success, Action<string, JsonObject> failure = null) {
        // A cache hit answers synchronously; a miss answers later from the request callback.
        if (_battleLogCache.Expired() == false) {
            success?.Invoke(_battleLogCache.GetHistory());

        } else {
            JsonObject parameters = new JsonObject();

            _queue.RequestOffQueue("metagame.matchHandler.matchHistory", () => parameters, (data) => {
                _battleLogCache.UpdateCache(data);

                success?.Invoke(_battleLogCache.GetHistory());

            }, (code, data) => {
                var msg = "";
                if (data.ContainsKey("msg")) {
                    msg = data["msg"] as string;
                }

                // Errors are logged as "code - msg", with msg empty when absent, before the raw
                // data is passed to failure.
                Debug.LogError(string.Format("{0} - {1}", code, msg));

                failure?.Invoke(code, data);

            }, false);
        }
    }
}
