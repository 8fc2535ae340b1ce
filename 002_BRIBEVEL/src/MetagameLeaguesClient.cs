/*
 * Wraps the league calls to the metagame server: changing league and fetching the top players of
 * the current league. Responses are parsed into ranking entries and chest bags, and the shared
 * league and bag caches are updated along the way. This includes the local player's rank whenever
 * that player appears in a returned list. Callers receive the parsed ranking together with the
 * promotion and demotion zone values from the response.
 */
using System;
using System.Collections.Generic;
using CustomExtensions;
using SimpleJson;

public class MetagameLeaguesClient {

    private MetagameClient _client;
    private MetagamePlayerLeagueCache _leagueCache;
    private IMetagamePlayerCacheReadonly _playerCache;
    private MetagameBagCache _bagsCache;

    public MetagameLeaguesClient(MetagameClient client, MetagamePlayerLeagueCache leagueCache, IMetagamePlayerCacheReadonly playerCache, MetagameBagCache bagsCache) {
        _client = client;
        _leagueCache = leagueCache;
        _playerCache = playerCache;
        _bagsCache = bagsCache;
    }

    public void ChangeLeague(Action<IList<MetagameMatchBag>, LeagueRanking, PlayerLeagueInfo> success, Action failure) {
        Logger.Log("Requesting change league");
        _client.Request("metagame.leagueHandler.changeLeague", 
                    new JsonObject(), 
                    data => {

                        var playerLeagueData = data["playerLeague"] as JsonObject;
                        // The league cache is updated first, so GetCurrentLeague in the success
                        // call returns the new league, and the position recorded later by
                        // ReadPlayers lands in that updated cache.
                        _leagueCache.UpdateCache(playerLeagueData);

                        var pendingChests = data["pendingChests"] as JsonArray;
                        // A missing or non-array field becomes an empty array, so the loops below
                        // see zero items instead of null.
                        if (pendingChests == null) {
                            pendingChests = new JsonArray();
                        }

                        // The chests are parsed into bag objects for the caller, while the bag
                        // cache receives the raw array.
                        var chests = ReadPendingChests(pendingChests);
                        _bagsCache.UpdatePendingChests(pendingChests);

                        var players = data["players"] as JsonArray;
                        if (players == null) {
                            players = new JsonArray();
                        }
                        
                        var playersRanking = ReadPlayers(players);

                        // The "up" and "down" values become the promotion and demotion zones of
                        // the ranking.
                        var promotionZone = data.Get<int>("up");
                        var demotionZone = data.Get<int>("down");
                        
                        if (success != null) {
                            success(chests, new LeagueRanking(promotionZone, demotionZone, playersRanking), _leagueCache.GetCurrentLeague());
                        }
                    }, 
                    (msg, erroCode, data) => {
                        Logger.LogError("msg: " + msg + ". errorCode: " + erroCode);
                        if (failure != null) {
                            failure();
                        }
                    });
    }

    /// <summary>
    /// Passes a timeout of -1 and no failure callback, so an error here is only logged.
    /// </summary>
    public void GetTopnLeague(Action<LeagueRanking> success) {
        GetTopnLeagueInternal(-1, success, null);
    }

    public void GetTopnLeague(int timeout, Action<LeagueRanking> success, Action failure) {
        GetTopnLeagueInternal(timeout, success, failure);
    }

    private void GetTopnLeagueInternal(int timeout, Action<LeagueRanking> success, Action failure) {

        Logger.Log("Requesting top n league players");
        _client.Request("metagame.leagueHandler.getTopnLeague", 
            new JsonObject(), 
            timeout,
            data => {

                var players = data["players"] as JsonArray;
                IList<LeaguePlayerEntry> playersRanking = ReadPlayers(players);

                var promotionZone = data.Get<int>("up");
                var demotionZone = data.Get<int>("down");
                
                if (success != null) {
                    success(new LeagueRanking(promotionZone, demotionZone, playersRanking));
                }                        
            }, 
            (msg, erroCode, data) => {
                Logger.LogError("msg: " + msg + ". errorCode: " + erroCode + ". data: " + data);
                if (failure != null) {
                    failure();
                }
            });
    }

    /// <summary>
    /// Turns each player object into an entry, in response order. The entry whose publicId equals
    /// the local player's is flagged true and also writes its rank into the league cache.
    /// </summary>
    private IList<LeaguePlayerEntry> ReadPlayers(JsonArray players) {
        IList<LeaguePlayerEntry> ranking = new List<LeaguePlayerEntry>();
        foreach (JsonObject player in players) {
            var publicId = player.Get<string>("publicId");
            var currentBounty = player.Get<int>("earnings");
            var position = player.Get<int>("rank");
            var name = player.Get<string>("name");
            // Stays null when the player object has no picture URL key.
            string pictureURL = null;
            if (player.Keys.Contains("providerUserPicURL")) {
                pictureURL = player.Get<string>("providerUserPicURL");
            }
            if (publicId == _playerCache.PublicId) {
                _leagueCache.UpdatePlayerPosition(position);
                ranking.Add(new LeaguePlayerEntry(publicId, name, position, currentBounty, true, pictureURL));
            } else {
                ranking.Add(new LeaguePlayerEntry(publicId, name, position, currentBounty, false, pictureURL));
            }
        }
        return ranking;
    }

    /// <summary>
    /// Each bag is created with chests.Count, which is its index in the list: 0 for the first
    /// chest, 1 for the second, and so on.
    /// </summary>
    private IList<MetagameMatchBag> ReadPendingChests(JsonArray pendingChestsArray) {
        IList<MetagameMatchBag> chests = new List<MetagameMatchBag>();
        foreach (JsonObject pendingChest in pendingChestsArray) {
            chests.Add(new MetagameMatchBag(chests.Count, pendingChest));
        }
        return chests;
    }
}
