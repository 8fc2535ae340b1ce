/*
 * Ends the life of expired timers in all three contexts. Entities flagged DestroyWhenExpired are
 * destroyed, and the rest only lose Expired, so Expired lasts from the FixedTimerSystem execution
 * that sets it until the next execution of this system. Because FixedTimerSystems adds this system
 * before FixedTimerSystem, any system that runs in between sees the flag once.
 */
using UnityEngine;
using Entitas;

public class FixedTimerCleanupSystem : IExecuteSystem
{
    private readonly IGroup<GameEntity> _gameExpiredGroup;
    private readonly IGroup<GameStateEntity> _gameStateExpiredGroup;
    private readonly IGroup<TimeoutEntity> _timeoutExpiredGroup;
    private readonly IGroup<GameEntity> _gameExpiredDontDestroyGroup;
    private readonly IGroup<GameStateEntity> _gameStateExpiredDontDestroyGroup;
    private readonly IGroup<TimeoutEntity> _timeoutExpiredDontDestroyGroup;

    public FixedTimerCleanupSystem(GameContext gameContext, GameStateContext gameStateContext, TimeoutContext timeoutContext)
    {
        _gameExpiredGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Expired,
            GameMatcher.DestroyWhenExpired));

        _gameStateExpiredGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(
            GameStateMatcher.Expired,
            GameStateMatcher.DestroyWhenExpired));

        _timeoutExpiredGroup = timeoutContext.GetGroup(TimeoutMatcher.AllOf(
            TimeoutMatcher.Expired,
            TimeoutMatcher.DestroyWhenExpired));

        // These groups exclude DestroyWhenExpired, so no entity is both destroyed and reset.
        _gameExpiredDontDestroyGroup = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.Expired)
            .NoneOf(GameMatcher.DestroyWhenExpired));

        _gameStateExpiredDontDestroyGroup = gameStateContext.GetGroup(GameStateMatcher
            .AllOf(GameStateMatcher.Expired)
            .NoneOf(GameStateMatcher.DestroyWhenExpired));

        _timeoutExpiredDontDestroyGroup = timeoutContext.GetGroup(TimeoutMatcher
            .AllOf(TimeoutMatcher.Expired)
            .NoneOf(TimeoutMatcher.DestroyWhenExpired));
    }

    public void Execute()
    {
        // Each loop walks a snapshot, because destroying an entity or clearing Expired removes it
        // from the group being iterated.
        foreach (var expiredEntity in _gameExpiredGroup.GetEntities())
            expiredEntity.Destroy();

        foreach (var expiredGameStateEntity in _gameStateExpiredGroup.GetEntities())
            expiredGameStateEntity.Destroy();

        foreach (var expiredTimeoutEntity in _timeoutExpiredGroup.GetEntities())
            expiredTimeoutEntity.Destroy();

        // Clearing Expired does not bring these entities back into the countdown, since
        // FixedTimerSystem removed their FixedTimer when it set the flag.
        foreach (var expiredEntity in _gameExpiredDontDestroyGroup.GetEntities())
            expiredEntity.isExpired = false;

        foreach (var expiredGameStateEntity in _gameStateExpiredDontDestroyGroup.GetEntities())
            expiredGameStateEntity.isExpired = false;

        foreach (var expiredTimeoutEntity in _timeoutExpiredDontDestroyGroup.GetEntities())
            expiredTimeoutEntity.isExpired = false;
    }
}
