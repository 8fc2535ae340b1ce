/*
 * Requests a full game state resync for every player and spectator whenever StartRally, Serve or
 * RetryServe is added or removed, or OfficialReview, Intermission or EndGame is added, on an
 * entity that still has GameState.
 */
using System.Collections.Generic;
using Entitas;

public class GameStateWatcherSystem : ReactiveSystem<GameStateEntity>
{
    private readonly RemoteStateContext _remoteContext;
    private readonly IGroup<GameEntity> _playerGroup;
    private readonly IGroup<GameEntity> _spectatorGroup;

    public GameStateWatcherSystem(GameContext gameContext, RemoteStateContext remoteContext, GameStateContext gameStateContext) : base(gameStateContext)
    {
        _remoteContext = remoteContext;
        _playerGroup = gameContext.GetGroup(GameMatcher.Player);
        _spectatorGroup = gameContext.GetGroup(GameMatcher.Spectator);
    }

    protected override ICollector<GameStateEntity> GetTrigger(IContext<GameStateEntity> context)
    {
        return context.CreateCollector(
            GameStateMatcher.StartRally.AddedOrRemoved(),
            GameStateMatcher.Serve.AddedOrRemoved(),
            GameStateMatcher.OfficialReview.Added(),
            GameStateMatcher.Intermission.Added(),
            GameStateMatcher.RetryServe.AddedOrRemoved(),
            GameStateMatcher.EndGame.Added()
        );
    }

    /// <summary>
    /// Drops collected entities that no longer have GameState by the time the system runs.
    /// </summary>
    protected override bool Filter(GameStateEntity entity)
    {
        return entity.isGameState;
    }

    protected override void Execute(List<GameStateEntity> entities)
    {
        // The collector holds each changed entity once per batch, so several triggers on one
        // entity in a tick send a single round; two players and one spectator give three resync
        // entities.
        foreach (var gameStateEntity in entities)
        {
            foreach (var playerEntity in _playerGroup)
            {
                var ent = _remoteContext.CreateEntity();
                ent.AddResyncRecipient(playerEntity.player.Id);
                ent.isResyncGameState = true;
            }

            foreach (var spectator in _spectatorGroup)
            {
                var ent = _remoteContext.CreateEntity();
                ent.AddResyncRecipient(spectator.spectator.Id);
                ent.isResyncGameState = true;
            }
        }
    }
}
