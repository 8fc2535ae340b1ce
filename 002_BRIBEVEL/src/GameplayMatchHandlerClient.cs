/*
 * Connects the gameplay server to the metagame backend through MetagameClient routes. Authenticate
 * binds a per-instance session id. StartListening subscribes to match-creation pushes and turns
 * each payload into ServerMatchmakingData through the factory. The report methods send match
 * created, ended or cancelled requests. Every callback is optional and is skipped when null; error
 * details reach only the match-ended failure callbacks.
 */
using SimpleJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameplayMatchHandlerClient : IGameplayMatchHandlerClient
{
    MetagameClient _client;
    /// <summary>
    /// Generated once per instance, so every Authenticate call from the same instance binds the
    /// same session id.
    /// </summary>
    UniqueId _sessionId;
    /// <summary>
    /// Every subscription handler dereferences this, so it must be set through
    /// SetServerMatchmakingDataFactory before StartListening receives its first push.
    /// </summary>
    ServerMatchmakingDataFactory _serverMatchmakingDataFactory;

    public event Action<ServerMatchmakingData> CreateMatch;
    public event Action<ServerMatchmakingData> CreateFriendMatch;

    public GameplayMatchHandlerClient(MetagameClient client)
    {
        _client = client;
        _sessionId = UniqueId.Generate();
    }

    public void SetServerMatchmakingDataFactory(ServerMatchmakingDataFactory serverMatchmakingDataFactory)
    {
        _serverMatchmakingDataFactory = serverMatchmakingDataFactory;
    }

    public void Authenticate(Action success, Action failure)
    {
        Logger.Log("Authenticate called on GameplayMatchHandlerClient");
        var data = new JsonObject();
        data["id"] = _sessionId.ToString();
        _client.Request("game.gameHandler.bindUnitySession", data, (handshakeData) => {
            if (success != null) success();
        }, (error, code, result) => {
            // The error, code and result are dropped; the caller only learns that binding failed.
            if (failure != null) failure();
        });
    }

    public void StartListening()
    {
        _client.Subscribe("game.gameHandler.createMatch", (data) => {
            var serverMatchmakingData = _serverMatchmakingDataFactory.CreateMatchmakingData(data);
            if (CreateMatch != null)
                CreateMatch(serverMatchmakingData);
        });
        // Bot-match pushes raise the same CreateMatch event as regular ones, so a listener cannot
        // tell them apart from the event alone, while friend pushes raise CreateFriendMatch.
        _client.Subscribe("game.gameHandler.createBotMatch", (data) => {
            var serverMatchmakingData = _serverMatchmakingDataFactory.CreateMatchmakingData(data);
            if (CreateMatch != null)
                CreateMatch(serverMatchmakingData);
        });
        _client.Subscribe("game.gameHandler.createFriendMatch", (data) => {
            var serverMatchmakingData = _serverMatchmakingDataFactory.CreateMatchmakingData(data);
            if (CreateFriendMatch != null)
                CreateFriendMatch(serverMatchmakingData);
        });
    }

    public void MatchCreated(string matchId, Action success, Action failure)
    {
        var data = new JsonObject();
        data["matchId"] = matchId;
        _client.Request("game.gameHandler.matchCreated", data, (resData) => {
            if (success != null) success();
        }, (error, code, result) => {
            if (failure != null) failure();
        });
    }

    public void MatchEnded(string matchId, string winnerId, string loserId, int winnerPoints, int loserPoints, string replay_url, List<string> forfeiterIds, Action<JsonObject> success, Action<string, string> failure)
    {
        BaseMatchEnded("game.gameHandler.matchEnded", matchId, winnerId, loserId, winnerPoints, loserPoints, replay_url, forfeiterIds, success, failure);
    }

    public void FriendMatchEnded(string matchId, string winnerId, string loserId, int winnerPoints, int loserPoints, string replay_url, List<string> forfeiterIds, Action<JsonObject> success, Action<string, string> failure)
    {
        BaseMatchEnded("game.gameHandler.friendMatchEnded", matchId, winnerId, loserId, winnerPoints, loserPoints, replay_url, forfeiterIds, success, failure);
    }

    /// <summary>
    /// Shared body of MatchEnded and FriendMatchEnded; only the route differs. The ids go under
    /// winnerPublicId and loserPublicId, and gameplayVersion records the running build's
    /// Application.version.
    /// </summary>
    void BaseMatchEnded(string route, string matchId, string winnerId, string loserId, int winnerPoints, int loserPoints, string replay_url, List<string> forfeiterIds, Action<JsonObject> success, Action<string, string> failure)
    {
        var data = new JsonObject();
        data["matchId"] = matchId;
        data["winnerPublicId"] = winnerId;
        data["loserPublicId"] = loserId;
        data["replayUrl"] = replay_url;
        data["winnerPoints"] = winnerPoints;
        data["loserPoints"] = loserPoints;
        data["gameplayVersion"] = Application.version;

        // A null list leaves forfeiterPublicIds out of the payload entirely, while an empty list
        // sends an empty array.
        if (forfeiterIds != null)
        {
            var jsonArray = new JsonArray();
            foreach (string forfeiterId in forfeiterIds)
            {
                jsonArray.Add(forfeiterId);
            }
            data["forfeiterPublicIds"] = jsonArray;
        }

        _client.Request(route, data, (resultData) => {
            if (success != null) success(resultData);
        }, (error, code, result) => {
            // Only the error and code are passed on; the result object from the failed request is
            // discarded.
            if (failure != null) failure(error, code);
        });
    }

    public void MatchCancelled(string matchId, Action success, Action failure)
    {
        var data = new JsonObject();
        data["matchId"] = matchId;
        _client.Request("game.gameHandler.matchCancelled", data, (resData) => {
            if (success != null) success();
        }, (error, code, result) => {
            if (failure != null) failure();
        });
    }
}
