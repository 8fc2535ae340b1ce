/*
 * Connects a single-player gameplay client and builds the match once the prepare message arrives.
 * Initialize sends the cached player's access token and any cheat data; on the connect callback it
 * creates MatchData from the matchmaking data plus the message's game ids and seed, builds and
 * shows the gameplay controller, and hands both to the success delegate. Connection errors reach
 * connectionError as the error code's text and its message.
 */
using System;
using BRIBEVEL;
using UI;
using UnityEngine;
using Random = System.Random;

public class SinglePlayerMatchInitializer
{
    private IMetagamePlayerCacheReadonly _playerCache;
    
    private MatchFactory _matchFactory;

    private SceneWireframe _wireframe;
    private IRuntimeConfigurator _runtimeConfiguration;

    public SinglePlayerMatchInitializer(IMetagamePlayerCacheReadonly playerCache, MatchFactory matchFactory, SceneWireframe wireframe, IRuntimeConfigurator runtimeConfiguration) {
        _playerCache = playerCache;
        _matchFactory = matchFactory;
        _wireframe = wireframe;
        _runtimeConfiguration = runtimeConfiguration;
    }

    public void Initialize (
        MatchmakingData matchmakingData,
        IGameplayClient client,
        Action exitAction,
        Action<MatchData, SceneViewController> success,
        Action<string, string> connectionError)
    {
        string accessToken = _playerCache.GetPlayer().AccessToken;

        client.Connect(accessToken,
                       new GameplayCheatsApplier(_runtimeConfiguration).ApplyCheats(accessToken, matchmakingData.MatchId, client),
                       async message => {
                           MatchData matchData = MatchDataFactory.CreateMatchData(matchmakingData, message.GameIds, message.Seed);

                           SceneViewController gameplayController = LoadGameplayOperation(matchData, client, message, exitAction);
                           success(matchData, gameplayController);
                       },
                       error => {
                           connectionError(error.Code.ToString(), error.Message);
                       });
    }

    private SceneViewController LoadGameplayOperation(MatchData matchData, IGameplayClient client, PrepareMatchMessage message, Action exitAction){
        // The lambda calls exitAction only when the match exits, not at creation.
        var gameplayController = _matchFactory.CreateSinglePlayerClientMatch(_playerCache.PublicId, matchData, client, _wireframe, () => exitAction());

        // The view is activated here, before the controller is handed to the success delegate.
        gameplayController.View().gameObject.SetActive(true);

        return gameplayController;
    }
}
