using SimpleJson;
using System;
using System.Collections.Generic;

public class LocalGameplayMatchHandlerClient : IGameplayMatchHandlerClient
{
    ServerMatchmakingDataFactory _gameplayMatchFactory;
    Action _successCallback;

    public event Action<ServerMatchmakingData> CreateMatch;
    public event Action<ServerMatchmakingData> CreateFriendMatch;

    public LocalGameplayMatchHandlerClient(ServerMatchmakingDataFactory gameplayMatchFactory)
    {
        _gameplayMatchFactory = gameplayMatchFactory;
    }

    public void ForceCreateMatch(JsonObject data, Action success)
    {
        // A second ForceCreateMatch before the callback fires replaces the pending one.
        _successCallback = success;
        var serverMatchmakingData = _gameplayMatchFactory.CreateMatchmakingData(data);
        if (CreateMatch != null)
            CreateMatch(serverMatchmakingData);
    }

    public void MatchCreated(string matchId, Action success, Action failure)
    {
        if (_successCallback != null)
        {
            _successCallback.Invoke();
            // Cleared after invoking, so the stored callback runs at most once, whichever report
            // comes first.
            _successCallback = null;
        }

        if(success != null)
            success();
    }

    public void MatchEnded(string matchId, string winnerId, string loserId, int winnerPoints, int loserPoints, string replay_url, List<string> forfeiterIds, Action<JsonObject> success, Action<string, string> failure)
    {
        if (_successCallback != null)
        {
            _successCallback.Invoke();
            _successCallback = null;
        }

        // The ended result is an empty JsonObject, so callers receive no reward data.
        var jsonObject = new JsonObject();
        if (success != null)
            success(jsonObject);
    }

    public void FriendMatchEnded(string matchId, string winnerId, string loserId, int winnerPoints, int loserPoints, string replay_url, List<string> forfeiterIds, Action<JsonObject> success, Action<string, string> failure)
    {
        if (_successCallback != null)
        {
            _successCallback.Invoke();
            _successCallback = null;
        }

        JsonObject jsonObject = new JsonObject();
        if (success != null)
            success(jsonObject);
    }

    /// <summary>
    /// Cancelling leaves any stored callback pending.
    /// </summary>
    public void MatchCancelled(string matchId, Action success, Action failure)
    {
        if (success != null)
            success();
    }
}
