/*
 * Fetches global leaderboard pages from the server through the client queue and turns them into
 * RankingEntry lists. Both methods send an empty parameter object, build one entry per element of
 * the reply's players array, and pass the local player's PublicId into every entry. On failure the
 * code is dropped: the failure callback gets the fixed text "Error" and the reply's payload
 * object, or null when the reply has none.
 */
using System;
using System.Collections.Generic;
using CustomExtensions;

public class MetagameRankingClient {
    private MetagameClientQueue _client;
    private MetagamePlayerCache _playerCache;

    public MetagameRankingClient(MetagameClientQueue client, MetagamePlayerCache playerCache) {
        _client = client;
        _playerCache = playerCache;
    }

    public void GetGlobalRanking(Action<List<RankingEntry>> success, Action<string, SimpleJson.JsonObject> failure) {
        var parameters = new SimpleJson.JsonObject();

        _client.Request("metagame.rankingHandler.getTopnGlobal",
            () => parameters,
            data => {
                var players = new List<RankingEntry>();
                // The foreach casts each element of players to JsonObject, so an element of
                // another type throws InvalidCastException.
                foreach (SimpleJson.JsonObject jsonPlayer in data.Get<SimpleJson.JsonArray>("players")) {
                    players.Add(new RankingEntry(jsonPlayer, _playerCache.PublicId));
                }
                if (success != null) {
                    success(players);
                }
            }, (code, data) => {
                SimpleJson.JsonObject payload = null;
                if (data.ContainsKey("payload")) {
                    // The as cast leaves payload null when the key holds something other than a
                    // JsonObject.
                    payload = data["payload"] as SimpleJson.JsonObject;
                }
                if (failure != null) {
                    failure("Error", payload);
                }
            }, false);
    }

    public void GetGlobalRankingAroundPlayer(Action<List<RankingEntry>> success, Action<string, SimpleJson.JsonObject> failure) {
        var parameters = new SimpleJson.JsonObject();

        _client.Request(
            "metagame.rankingHandler.getPlayersAroundPlayerGlobal",
            () => parameters,
            data => {
                var players = new List<RankingEntry>();
                foreach (SimpleJson.JsonObject jsonPlayer in data.Get<SimpleJson.JsonArray>("players")) {
                    players.Add(new RankingEntry(jsonPlayer, _playerCache.PublicId));
                }
                if (success != null) {
                    success(players);
                }
            }, (code, data) => {
                SimpleJson.JsonObject payload = null;
                if (data.ContainsKey("payload")) {
                    payload = data["payload"] as SimpleJson.JsonObject;
                }
                if (failure != null) {
                    failure("Error", payload);
                }
            }, false);
    }
}
