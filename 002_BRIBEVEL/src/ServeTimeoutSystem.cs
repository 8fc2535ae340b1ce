/*
 * Resolves a serve whose timer has expired. The serving player, found by the id stored in Serve,
 * stops serving, and the game state receives either a Fault or a Point for the opposing team. The
 * Serve component, the Expired flag and all flight timeout entities are then cleared.
 */
using Entitas;
using UnityEngine;

public class ServeTimeoutSystem : IExecuteSystem
{
    readonly GameContext _gameContext;
    readonly IGroup<GameStateEntity> _expiredServeGroup;
    readonly IGroup<TimeoutEntity> _flightTimeoutGroup;

    public ServeTimeoutSystem(GameContext gameContext, GameStateContext gameStateContext, TimeoutContext timeoutContext)
    {
        _gameContext = gameContext;
        _expiredServeGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.Serve, GameStateMatcher.Expired));
        _flightTimeoutGroup = timeoutContext.GetGroup(TimeoutMatcher.AllOf(TimeoutMatcher.FlightTimeout));
    }

    public void Execute()
    {
        foreach (GameStateEntity gameStateEntity in _expiredServeGroup.GetEntities()) {
            GameEntity servingPlayerEntity = _gameContext.GetEntitiesWithPlayer(gameStateEntity.serve.ServerId).SingleEntity();
            servingPlayerEntity.isServing = false;

            // A server with no earlier tries (TimesTried 0) is given a fault; any later expiry
            // awards the point to the other team.
            if (servingPlayerEntity.server.TimesTried > 0) {
                gameStateEntity.AddPoint(servingPlayerEntity.team.GetOpponentTeam());
                // When any entity on the opposing team carries ScoreIncreaseSkip, the game state
                // is also flagged to skip the score increase.
                if (AnyoneInOtherTeamCantScore(servingPlayerEntity.team.GetOpponentTeam()))
                {
                    gameStateEntity.isScoreIncreaseSkip = true;
                }
            }
            else {
                gameStateEntity.isFault = true;
            }
            gameStateEntity.RemoveServe();
            gameStateEntity.isExpired = false;

            foreach(TimeoutEntity flightTimeoutEntity in _flightTimeoutGroup.GetEntities()) {
                // All flight timeout entities are destroyed. GetEntities snapshots the group, so
                // destroying entities while iterating is allowed.
                flightTimeoutEntity.Destroy();
            }
        }
    }

    bool AnyoneInOtherTeamCantScore(Team opponentTeam)
    {
        // The OR accumulates over every entity of the team. The result is true if any of them has
        // ScoreIncreaseSkip, and false if none do or the team has no entities.
        var entitiesWithTeam = _gameContext.GetEntitiesWithTeam(opponentTeam);
        var hasScored = false;

        foreach(GameEntity entity in entitiesWithTeam)
        {
            hasScored |= entity.isScoreIncreaseSkip;
        }

        return hasScored;
    }
}
