/*
 * Manages friend match requests. Outgoing create, join and cancel calls go through the queue.
 * Incoming request and cancel pushes are subscribed in the constructor and forwarded to one
 * registered observer after the request cache is updated. WaitForMatch adds a matchFound handler
 * that drops the matched request from the cache and hands MatchmakingData and a gameplay client to
 * the observer. RegisterUniqueObserver must run before any push arrives, and SetClientFactory
 * before a match is found, since both fields are used without checks.
 */
using System;
using System.Collections.Generic;
using CustomExtensions;
using Maestro;
using SimpleJson;

public class MetagameBattleRequestsClient {

    private MetagameClient _client;
    private MetagameClientQueue _queue;
    private MetagameBattlesRequestCache _cache;
    private MetagameClientFactory _clientFactory;
    private LocalGameplayMatchFactory _gameplayMatchFactory;
    /// <summary>
    /// Single observer slot; registering another replaces the previous one.
    /// </summary>
    private IBattleRequestObserver _observer;

    public MetagameBattleRequestsClient (MetagameClient client, 
        MetagameClientQueue queue, LocalGameplayMatchFactory gameplayMatchFactory, MetagameBattlesRequestCache cache) {
        _queue = queue;
        _cache = cache;
        _client = client;
        _gameplayMatchFactory = gameplayMatchFactory;
        _client.Subscribe("metagame.matchmakingHandler.friendMatchRequest", NotifyReceivedRequest);
        _client.Subscribe("metagame.matchmakingHandler.friendMatchCancelled", NotifyReceivedCancel);
    }

    /// <summary>
    /// Removes the constructor's two route subscriptions when the finalizer runs; matchFound is
    /// left to CancelWaitForMatch.
    /// </summary>
    ~MetagameBattleRequestsClient() {
        _client.Unsubscribe("metagame.matchmakingHandler.friendMatchRequest");
        _client.Unsubscribe("metagame.matchmakingHandler.friendMatchCancelled");
    }

    public List<BattleRequestInfo> GetRequests() {
        return _cache.GetRequests ();
    }

    public void SetClientFactory(MetagameClientFactory clientFactory) {
        _clientFactory = clientFactory;
    }

    /// <summary>
    /// The created request is cached from the server's reply, not from the parameters sent.
    /// </summary>
    public void SendRequestMatch(string opponentId, string tourId, Action<JsonObject> success, Action fail) {

        JsonObject parameters = new JsonObject();
        parameters["friendPublicId"] = opponentId;
        parameters["tour"] = tourId;

        Logger.LogError("Request friend match");
        _queue.Request("metagame.friendsHandler.createFriendMatch", () => parameters, (data) => {
            _cache.AddRequest (data);
            if (success != null) {
                success (data);
            }
        }, (msg, code) => {
            Logger.LogError(string.Format("{0}: {1}", code, msg));
            if (fail != null) {
                fail ();
            }
        }, false);
    }

    public void SendAcceptRequest(string matchId, Action<JsonObject> success, Action fail) {

        JsonObject parameters = new JsonObject();
        parameters["matchId"] = matchId;

        Logger.LogError("Accept friend match");
        _queue.Request("metagame.friendsHandler.friendMatchJoin", () => parameters, (data) => {
            if (success != null) {
                success(data);
            }
        }, (msg, code) => {
            Logger.LogError(string.Format("{0}: {1}", code, msg));
            if (fail != null) {
                fail();
            }
        }, false);
    }

    public void SendCancelRequest(string matchId, Action<JsonObject> success, Action fail) {

        JsonObject parameters = new JsonObject();
        parameters["matchId"] = matchId;

        Logger.LogError("Cancel friend match");
        _queue.Request("metagame.friendsHandler.cancelFriendMatch", () => parameters, (data) => {
            // The cache entry is removed using the sent parameters, which hold only matchId.
            _cache.RemoveRequest (parameters);
            if (success != null) {
                success(data);
            }
        }, (msg, code) => {
            Logger.LogError(string.Format("{0}: {1}", code, msg));
            if (fail != null) {
                fail();
            }
        }, false);
    }

    public void WaitForMatch() {
        // Registers NotifyReceivedMatchInfo, which unsubscribes itself on the first matchFound
        // push.
        _client.Subscribe("metagame.matchmakingHandler.matchFound", NotifyReceivedMatchInfo);
    }

    public void CancelWaitForMatch() {
        _client.Unsubscribe("metagame.matchmakingHandler.matchFound");
    }

    public void RegisterUniqueObserver(IBattleRequestObserver observer) {
        _observer = observer;
    }

    private void NotifyReceivedRequest (JsonObject data) {
        // Pushes carry the request under payload; the cache builds the BattleRequestInfo handed to
        // the observer.
        BattleRequestInfo requestInfo = _cache.AddRequest (data.Get <JsonObject>("payload"));
        _observer.ReceivedRequest (requestInfo);
    }

    private void NotifyReceivedCancel (JsonObject data) {
        // Finds the request by payload.cancellerPublicId and passes whatever the cache returns to
        // the observer.
        BattleRequestInfo requestInfo = _cache.RemoveRequestByCancellerId(data.Get<JsonObject>("payload").Get<string>("cancellerPublicId"));
        _observer.ReceivedCancel(requestInfo);
    }

    private void NotifyReceivedMatchInfo(JsonObject data) {
        CancelWaitForMatch();

        var code = data["code"] as string;

        // Codes without 200 or 201 reach no observer, and the subscription is already gone by
        // then.
        if (code.Contains("200") || code.Contains("201")) {
            string ip = data["ip"] as string;
            int port = (int)(long)data["port"];
            string tour = data["tour"] as string;

            // Falls back to Tour1 when the reply has no tour or an empty one.
            if (string.IsNullOrEmpty(tour)) tour = "Tour1";
            var matchmakingData = _gameplayMatchFactory.CreateMatchmakingData(tour, data);

            // The cached request for this match is dropped before the observer sees the match.
            _cache.RemoveRequestByMatchId(matchmakingData.MatchId);

            _observer.ReceivedMatchInfo(matchmakingData, _clientFactory.CreateGameplayClient(matchmakingData.MatchId, ip, port));
        }
    }
}
