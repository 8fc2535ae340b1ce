/*
 * Runs matchmaking against the metagame server. Requests go through the client queue, and the
 * found match arrives on the matchFound route, which RequestMatch and RequestRematch subscribe to
 * before sending. The route handler unsubscribes itself first. It then either builds
 * MatchmakingData and a gameplay client from the reply, or reports the code and msg to failure.
 * Failed requests and successful cancels also remove the matchFound subscription, while rematch
 * accept and cancel routes are managed by their own subscribe/unsubscribe pairs.
 */
using CustomExtensions;
using Maestro;
using Maestro.Unity;
using SimpleJson;
using System;
using UnityEngine.Networking;

public class MatchmakingClient : IMatchmakingClient {

    private MetagameClient _client;
    private MetagameClientQueue _queue;
    private MetagameClientFactory _clientFactory;
    private LocalGameplayMatchFactory _gameplayMatchFactory;

    public MatchmakingClient(MetagameClient client, MetagameClientQueue queue, MetagameClientFactory clientFactory,
        LocalGameplayMatchFactory gameplayMatchFactory) {
        _client = client;
        _queue = queue;
        _clientFactory = clientFactory;
        _gameplayMatchFactory = gameplayMatchFactory;
    }

    /// <summary>
    /// The matchFound subscription is made before the request is queued. The request's own reply
    /// only triggers afterRequest; the match itself is delivered through that route.
    /// </summary>
    public void RequestMatch(Action<MatchmakingData, IGameplayClient> onMatchFound, Action<int> afterRequest, Action<string, string> failure, string tourId, bool forceGems) {

        JsonObject parameters = new JsonObject();
        parameters["roomType"] = "default";
        parameters["tour"] = tourId;
        parameters["forceGems"] = forceGems;

        SubscribeToFoundMatchRoute(onMatchFound, failure, tourId);

        _queue.Request("metagame.matchmakingHandler.findMatch", () => parameters, (data) => {
            // Fires on acknowledgement of the queued findMatch, not when a match is found.
            afterRequest?.Invoke(1000);
        }, (code, data) => {
            OnRequestFailure(failure, code, data);
        }, false);
    }

    /// <summary>
    /// Same flow as RequestMatch, but only forceGems is sent and the acknowledgement is ignored;
    /// the outcome also arrives via matchFound.
    /// </summary>
    public void RequestRematch(Action<MatchmakingData, IGameplayClient> onMatchFound, Action<string, string> failure, string tourId, bool forceGems) {
        JsonObject parameters = new JsonObject();
        parameters["forceGems"] = forceGems;

        SubscribeToFoundMatchRoute(onMatchFound, failure, tourId);

        _queue.Request("metagame.matchmakingHandler.rematch", () => parameters, (data) => {
            // empty
        }, (code, data) => {
            OnRequestFailure(failure, code, data);
        }, false);
    }

    public void CancelMatch(Action success, Action<string> failure) {
        JsonObject parameters = new JsonObject();
        parameters["roomType"] = "default";

        // On success the matchFound handler is removed before success runs; a failed cancel leaves
        // the subscription in place and only passes the code on.
        _queue.Request("metagame.matchmakingHandler.cancelMatchmaking", () => parameters, (data) => {
            UnsubscribeFromRoutes();
            success();
        }, (code, data) => {
            failure(code);
        }, false);
    }

    public void CancelRematch(Action success, Action<string> failure) {
        JsonObject parameters = new JsonObject();

        _queue.Request("metagame.matchmakingHandler.cancelRematch", () => parameters, (data) => {
            UnsubscribeFromRoutes();
            success();
        }, (code, data) => {
            failure(code);
        }, false);
    }

    /// <summary>
    /// Clears the matchFound subscription, then reports the code with the server's msg, or an empty
    /// string when data has no msg key. data must be non-null, because ContainsKey is called on it
    /// directly.
    /// </summary>
    private void OnRequestFailure(Action<string, string> failureCallback, string code, JsonObject data) {
        UnsubscribeFromRoutes();

        string msg = string.Empty;

        if (data.ContainsKey("msg")) {
            msg = data["msg"] as string;
        }

        failureCallback?.Invoke(code, msg);
    }

    private void SubscribeToFoundMatchRoute(Action<MatchmakingData, IGameplayClient> success, Action<string, string> failure, string tourId) {

        // The first matchFound push removes this handler whatever its code, so each request gets
        // at most one result.
        _client.Subscribe("metagame.matchmakingHandler.matchFound", data => {
            UnsubscribeFromRoutes();

            var code = data["code"] as string;

            // Substring test: any code containing 200 or 201 anywhere counts as a found match,
            // e.g. TEN-200. The code field must be present, because Contains is called on it.
            if (code.Contains("200") || code.Contains("201")) {

                string ip = data["ip"] as string;
                // Same long-then-int unboxing as for any whole JSON number.
                int port = (int)(long)data["port"];
                var matchmakingData = _gameplayMatchFactory.CreateMatchmakingData(tourId, data);

                success?.Invoke(matchmakingData, _clientFactory.CreateGameplayClient(matchmakingData.MatchId, ip, port));

            } else {
                var msg = string.Empty;

                if (data.ContainsKey("msg")) {
                    msg = data["msg"] as string;
                }

                // Non-success codes reach failure with the reply's msg, or an empty string when it
                // is missing.
                failure(code, msg);
            }
        });
    }

    public void SubscribeToOpponentRematch(Action success) {
        // The payload is ignored; each rematchAccepted push calls success until
        // UnsubscribeFromOpponentRematch.
        _client.Subscribe("metagame.matchmakingHandler.rematchAccepted", o => success());
    }

    public void UnsubscribeFromOpponentRematch() {
        _client.Unsubscribe("metagame.matchmakingHandler.rematchAccepted");
    }

    public void SubscribeToOpponentRematchCancel(Action<string> success) {
        _client.Subscribe("metagame.matchmakingHandler.rematchCancelled", (data) => {
            string code = data["code"] as string;

            // Pushes whose code lacks 200 are dropped silently; only otherwise is
            // payload.cancellerPublicId read and passed on.
            if (code.Contains("200")) {
                string publicId = data.Get<JsonObject>("payload").Get<string>("cancellerPublicId");

                success(publicId);
            }
        });
    }

    public void UnsubscribeFromOpponentRematchCancel() {
        _client.Unsubscribe("metagame.matchmakingHandler.rematchCancelled");
    }

    /// <summary>
    /// Removes only matchFound; the rematchAccepted and rematchCancelled subscriptions have their
    /// own unsubscribe methods.
    /// </summary>
    public void UnsubscribeFromRoutes() {
        _client.Unsubscribe("metagame.matchmakingHandler.matchFound");
    }
}
