/*
 * Requests a friends leaderboard for the given platform profiles, split into pages of 25 ids, and
 * gathers the returned players into one list of ranking entries. Each page is its own queued
 * request whose response appends to the shared list and counts itself. Success fires once, after
 * the response that brings the count up to the number of pages.
 */
using System;
using System.Collections.Generic;
using CustomExtensions;
using SimpleJson;
using UnityEngine.SocialPlatforms;

public class MetagameFriendsClient {

    private MetagameClientQueue _client;
    private MetagamePlayerCache _playerCache;

    public MetagameFriendsClient(MetagameClientQueue client, MetagamePlayerCache playerCache) {
        _client = client;
        _playerCache = playerCache;
    }

    public void GetFriendsRanking(IUserProfile[] friendsProfile, System.Action<List<RankingEntry>> success, System.Action<string, JsonObject> failure) {
        List<RankingEntry> entries = new List<RankingEntry>();

        List<string> profileIds = new List<string>();
        foreach (IUserProfile profile in friendsProfile) {
            profileIds.Add(profile.id);
        }

        // For example, 60 profiles give ceil(60 / 25) = 3 pages. With no profiles, pageCount is 0,
        // so no request is sent and neither callback runs.
        int pageCount = (int)Math.Ceiling(profileIds.Count / 25d);        
        int receivedPages = 0;

        for (int page = 0; page < pageCount; page++) {
            JsonObject parameters = new JsonObject();
            parameters["providerUserIds"] = profileIds;
            parameters["page"] = page;
            _client.Request(
                "metagame.friendsHandler.facebookLeaderboard",
                () => parameters,
                data => {
                    
                    // Entries are appended in the order responses arrive, tagged against the local
                    // player's public id.
                    foreach (JsonObject playerinfo in data.Get<JsonArray>("players")) {
                        entries.Add(new RankingEntry(playerinfo, _playerCache.PublicId));
                    }

                    receivedPages++;
                    if (receivedPages == pageCount) {
                        if (success != null) {
                            success(entries);
                        }
                    }
                },
                (code, data) => {
                    // A failed page never counts toward receivedPages, so success cannot be
                    // reached afterwards. Failure runs once per failed page with the fixed message
                    // "Error" and the payload, or null.
                    JsonObject payload = null;
                    if (data.ContainsKey("payload")) {
                        payload = data["payload"] as JsonObject;
                    }

                    if (failure != null) {
                        failure("Error", payload);
                    }
                },
                false);
        }        
    }
}
