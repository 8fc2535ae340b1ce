/*
 * Tags a server with ServeIdle, recording its clock tick, once it has no movement, serve or
 * stroke. The tag is removed when any of those starts, or when a rally starts or a serve is
 * retried. The recorded tick lets ServeBounceSystem time the idle bounce.
 */
using Entitas;

public class ServeBounceIdleSystem : IExecuteSystem
{
    readonly GameContext _gameContext;
    readonly IGroup<GameEntity> _idleServerGroup;
    readonly IGroup<GameEntity> _movingServerGroup;
    readonly IGroup<GameEntity> _serveIdleGroup;
    readonly IGroup<GameStateEntity> _startServeGroup;
    
    public ServeBounceIdleSystem (GameContext gameContext, GameStateContext gameStateContext)
    {
        _gameContext = gameContext;

        _idleServerGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.Position, GameMatcher.Clock, GameMatcher.Server)
            .NoneOf (GameMatcher.Movement, GameMatcher.Serving, GameMatcher.Stroking, GameMatcher.ServeIdle));
        _movingServerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Position, GameMatcher.ServeIdle)
            .AnyOf(GameMatcher.Movement,GameMatcher.Serving, GameMatcher.Stroking));
        _serveIdleGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.Position, GameMatcher.ServeIdle));
        _startServeGroup = gameStateContext.GetGroup (GameStateMatcher.AnyOf (GameStateMatcher.StartRally, GameStateMatcher.RetryServe));
    }

    public void Execute ()
    {
        foreach (GameEntity entity in _idleServerGroup.GetEntities ())
        {
            // ServeIdle is excluded from the idle group, so the tag is added once and its tick
            // stays at the moment idling began.
            entity.AddServeIdle (entity.clock.Tick);
        }

        foreach (GameEntity entity in _movingServerGroup.GetEntities ())
        {
            entity.RemoveServeIdle ();
        }

        // A StartRally or RetryServe entity clears every ServeIdle tag, restarting the idle timer
        // even if the server stays still; the next frame can tag it again with a fresh tick.
        foreach (var rally in _startServeGroup)
        {
            foreach (GameEntity entity in _serveIdleGroup.GetEntities())
            {
                entity.RemoveServeIdle();
            }
        }
    }
}
