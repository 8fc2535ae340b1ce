/*
 * Matchmaking client that requests or cancels a match or rematch for a tour, with a forceGems
 * flag. It subscribes to and unsubscribes from opponent rematch and rematch-cancel notices.
 */
using System;

public interface IMatchmakingClient
{
    /// <summary>
    /// Only this request also has afterRequest, an int callback; success yields MatchmakingData and
    /// an IGameplayClient.
    /// </summary>
    void RequestMatch(Action<MatchmakingData, IGameplayClient> success, Action<int> afterRequest, Action<string, string> failure, string tourId, bool forceGems);
    void RequestRematch(Action<MatchmakingData, IGameplayClient> onMatchFound, Action<string, string> failure, string tourId, bool forceGems);
    void CancelMatch(Action success, Action<string> failure);
    void CancelRematch(Action success, Action<string> failure);
    void UnsubscribeFromRoutes();
    void SubscribeToOpponentRematch(Action success);
    void SubscribeToOpponentRematchCancel(Action<string> success);
    void UnsubscribeFromOpponentRematch();
    void UnsubscribeFromOpponentRematchCancel();
}
