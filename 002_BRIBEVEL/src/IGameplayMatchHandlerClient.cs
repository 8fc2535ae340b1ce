/*
 * Server-side link to the metagame for the match lifecycle. Events ask for new normal or friend
 * matches, and calls report that a match was created, cancelled or ended.
 */
using System;
using System.Collections.Generic;
using SimpleJson;

public interface IGameplayMatchHandlerClient {
    event Action<ServerMatchmakingData> CreateMatch;
    event Action<ServerMatchmakingData> CreateFriendMatch;
    void MatchCreated(string matchId, Action success, Action failure);
    /// <summary>
    /// Sends winner and loser ids and points, the replay URL and the forfeiter ids; success
    /// receives the JSON reply and failure receives two strings.
    /// </summary>
    void MatchEnded(string matchId, string winnerId, string loserId, int winnerPoints, int loserPoints, string replay_url, List<string> forfeiterIds, Action<JsonObject> success, Action<string, string> failure);
    void FriendMatchEnded(string matchId, string winnerId, string loserId, int winnerPoints, int loserPoints, string replay_url, List<string> forfeiterIds, Action<JsonObject> success, Action<string, string> failure);
    void MatchCancelled(string matchId, Action success, Action failure);
}
