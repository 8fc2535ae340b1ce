/*
 * Starts the serve clock for each game-state entity marked RetryServe or StartRally. It stores the
 * current server's player id and a duration in fixed ticks as a Serve component, and starts a
 * FixedTimer of the same length. ServeTimeoutSystem handles the entity once it also carries
 * Expired.
 */
using Entitas;
using UnityEngine;

public class ServeTimeoutCreateSystem : IExecuteSystem
{
    GameplayConfig _config;
    GameContext _gameContext;
    readonly IGroup<GameEntity> _botGroup;
    readonly IGroup<GameStateEntity> _serveGroup;
    readonly IGroup<GameEntity> _serverGroup;

    public ServeTimeoutCreateSystem(GameplayConfig config, GameContext gameContext, GameStateContext gameStateContext)
    {
        _config = config;
        _gameContext = gameContext;
        _botGroup = gameContext.GetGroup(GameMatcher.Bot);
        _serveGroup = gameStateContext.GetGroup(GameStateMatcher.AnyOf(GameStateMatcher.RetryServe, GameStateMatcher.StartRally));
        _serverGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.Server));
    }

    public void Execute()
    {
        foreach(GameStateEntity gameState in _serveGroup)
        {
            // GetSingleEntity expects exactly one entity that is both Player and Server.
            int serverId = _serverGroup.GetSingleEntity().player.Id;
            // Seconds become whole ticks, truncated by the cast. For example, a 10 s timeout with
            // a 0.02 s unscaled fixed step gives 500 ticks.
            int serveDuration = (int) (GetServeTimeout() / _gameContext.timeScale.unscaledFixedDeltaTime);

            gameState.AddServe(serverId, serveDuration);
            gameState.AddFixedTimer(serveDuration);
        }
    }

    float GetServeTimeout()
    {
        // If any bot is present, or the match is one against a bot (a replay's bot has no bot
        // entity), the bot-match serve timeout is used.
        if (_botGroup.count > 0 || _config.IsBotMatch) return _config.Parameters.BotMatchServeTimeout;
        return _config.Parameters.ServeTimeout;       
    }
}
